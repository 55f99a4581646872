// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System.Collections;
using System.Collections.Specialized;
using System.Linq;

namespace Stylet
{
    public static class Conductor<T> where T : class
    {
        public static class Collection
        {
            /// <summary>Holds many items, of which one at a time is active.</summary>
            public class OneActive : Screen, IScreenOwner
            {
                private T activeItem;

                public OneActive()
                {
                    Items.CollectionChanged += OnItemsChanged;
                }

                public BindableCollection<T> Items { get; } = new BindableCollection<T>();

                /// <summary>Setting it adds the item if missing, deactivates the old one and activates the new one when the conductor is active.</summary>
                public T ActiveItem
                {
                    get { return activeItem; }
                    set
                    {
                        if (ReferenceEquals(activeItem, value))
                            return;
                        if (value != null && !Items.Contains(value))
                            Items.Add(value);
                        (activeItem as IScreenState)?.Deactivate();
                        activeItem = value;
                        if (IsActive)
                            (activeItem as IScreenState)?.Activate();
                        NotifyOfPropertyChange();
                    }
                }

                private protected override void ActivateItems()
                {
                    (activeItem as IScreenState)?.Activate();
                }

                private protected override void DeactivateItems()
                {
                    (activeItem as IScreenState)?.Deactivate();
                }

                private protected override void CloseItems()
                {
                    foreach (T item in Items.ToList())
                        (item as IScreenState)?.Close();
                }

                async void IScreenOwner.CloseItem(IScreen screen, bool? dialogResult)
                {
                    if (!(screen is T item) || !Items.Contains(item))
                        return;
                    if (!await screen.CanCloseAsync())
                        return;
                    if (ReferenceEquals(item, activeItem))
                    {
                        int index = Items.IndexOf(item);
                        ActiveItem = Items.Count > 1 ? Items[index == 0 ? 1 : index - 1] : null;
                    }
                    (item as IScreenState)?.Close();
                    Items.Remove(item);
                    screen.Parent = null;
                }

                /// <summary>
                /// Only added items are handled here. Stylet also closes items removed from Items
                /// and picks a new ActiveItem when the active one is removed; this stub does
                /// neither.
                /// </summary>
                private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
                {
                    IList added = e.Action == NotifyCollectionChangedAction.Reset ? Items : e.NewItems;
                    if (added == null)
                        return;
                    foreach (object item in added)
                    {
                        if (item is IScreen screen)
                            screen.Parent = this;
                    }
                }
            }
        }
    }
}
