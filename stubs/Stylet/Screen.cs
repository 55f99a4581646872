// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace Stylet
{
    public interface IScreen : INotifyPropertyChanged
    {
        string DisplayName { get; set; }

        /// <summary>Whoever owns the screen: its conductor, or the window manager's window.</summary>
        object Parent { get; set; }

        UIElement View { get; }

        Task<bool> CanCloseAsync();

        /// <summary>Asks the owner to close this screen; dialogResult becomes the dialog's result.</summary>
        void RequestClose(bool? dialogResult = null);
    }

    /// <summary>Lifecycle calls made by conductors, the window manager and the view manager.</summary>
    internal interface IScreenState
    {
        void Activate();

        void Deactivate();

        void Close();

        void AttachView(UIElement view);
    }

    /// <summary>Something that can close a screen it owns (see Screen.RequestClose).</summary>
    internal interface IScreenOwner
    {
        void CloseItem(IScreen item, bool? dialogResult);
    }

    public class Screen : PropertyChangedBase, IScreen, IScreenState
    {
        private string displayName;

        public Screen()
        {
            displayName = GetType().FullName;
        }

        public string DisplayName
        {
            get { return displayName; }
            set
            {
                if (displayName == value)
                    return;
                displayName = value;
                NotifyOfPropertyChange();
            }
        }

        public object Parent { get; set; }

        public UIElement View { get; private set; }

        internal bool IsActive { get; private set; }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        protected virtual void OnClose()
        {
        }

        /// <summary>Called on each Loaded of the view.</summary>
        protected virtual void OnViewLoaded()
        {
        }

        public virtual Task<bool> CanCloseAsync()
        {
            return Task.FromResult(true);
        }

        public void RequestClose(bool? dialogResult = null)
        {
            // A screen nobody owns has nothing to close it.
            (Parent as IScreenOwner)?.CloseItem(this, dialogResult);
        }

        // Hooks for conductors, to pass the lifecycle on to their items.
        private protected virtual void ActivateItems()
        {
        }

        private protected virtual void DeactivateItems()
        {
        }

        private protected virtual void CloseItems()
        {
        }

        void IScreenState.Activate()
        {
            if (IsActive)
                return;
            IsActive = true;
            OnActivate();
            ActivateItems();
        }

        void IScreenState.Deactivate()
        {
            if (!IsActive)
                return;
            IsActive = false;
            DeactivateItems();
            OnDeactivate();
        }

        void IScreenState.Close()
        {
            ((IScreenState)this).Deactivate();
            CloseItems();
            OnClose();
        }

        void IScreenState.AttachView(UIElement view)
        {
            View = view;
            if (view is FrameworkElement element)
                element.Loaded += (sender, e) => OnViewLoaded();
        }
    }
}
