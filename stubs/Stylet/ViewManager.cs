// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace Stylet
{
    public interface IViewManager
    {
        /// <summary>Returns the model's view, creating and binding one when the model has none that is free.</summary>
        UIElement CreateAndBindViewForModelIfNecessary(object model);
    }

    public class ViewManager : IViewManager
    {
        public ViewManager()
        {
        }

        public virtual UIElement CreateAndBindViewForModelIfNecessary(object model)
        {
            if (model is IScreen screen && screen.View != null && !IsInUse(screen.View))
                return screen.View;

            UIElement view = CreateViewForModel(model);
            BindViewToModel(view, model);
            return view;
        }

        /// <summary>"ViewModel" becomes "View" where followed by "s.", "." or the end of the name.</summary>
        protected virtual string ViewTypeNameForModelTypeName(string modelTypeName)
        {
            return Regex.Replace(modelTypeName, @"ViewModel(?=s\.|\.|$)", "View");
        }

        /// <summary>Looks in the model's assembly first, then in the other loaded assemblies.</summary>
        protected virtual Type ViewTypeForModelType(Type modelType)
        {
            string viewTypeName = ViewTypeNameForModelTypeName(modelType.FullName);
            Type viewType = modelType.Assembly.GetType(viewTypeName)
                ?? AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a != modelType.Assembly)
                    .Select(a => a.GetType(viewTypeName))
                    .FirstOrDefault(t => t != null);

            if (viewType == null)
                throw new InvalidOperationException($"No view found for {modelType.FullName}: looked for a type named {viewTypeName}.");
            if (!typeof(UIElement).IsAssignableFrom(viewType) || viewType.IsAbstract)
                throw new InvalidOperationException($"The view {viewTypeName} for {modelType.FullName} must be a concrete UIElement.");
            return viewType;
        }

        protected virtual UIElement CreateViewForModel(object model)
        {
            Type viewType = ViewTypeForModelType(model.GetType());
            if (viewType.GetConstructor(Type.EmptyTypes) == null)
                throw new InvalidOperationException($"The view {viewType.FullName} needs a public parameterless constructor.");

            var view = (UIElement)Activator.CreateInstance(viewType);

            // Views without the call in their constructor rely on this; the generated method loads only once.
            MethodInfo initializeComponent = viewType.GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            initializeComponent?.Invoke(view, BindingFlags.DoNotWrapExceptions, null, null, null);
            return view;
        }

        protected virtual void BindViewToModel(UIElement view, object model)
        {
            // ActionTarget first, so actions raised while the bindings start find their target.
            Xaml.View.SetActionTarget(view, model);
            if (view is FrameworkElement element)
                element.DataContext = model;
            (model as IScreenState)?.AttachView(view);
        }

        private static bool IsInUse(UIElement view)
        {
            if (view is FrameworkElement element && element.Parent != null)
                return true;
            return VisualTreeHelper.GetParent(view) != null;
        }
    }
}
