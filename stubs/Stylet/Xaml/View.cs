// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Stylet.Xaml
{
    public static class View
    {
        /// <summary>Used by the Model property; the Bootstrapper sets it from the container.</summary>
        internal static IViewManager ViewManager { get; set; }

        /// <summary>The object whose methods {s:Action} calls. Inherited down the element tree.</summary>
        public static readonly DependencyProperty ActionTargetProperty = DependencyProperty.RegisterAttached(
            "ActionTarget", typeof(object), typeof(View),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnActionTargetChanged));

        public static object GetActionTarget(DependencyObject obj)
        {
            return obj.GetValue(ActionTargetProperty);
        }

        public static void SetActionTarget(DependencyObject obj, object value)
        {
            obj.SetValue(ActionTargetProperty, value);
        }

        /// <summary>On a ContentControl: its Content becomes the view the ViewManager makes and binds for this model.</summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject obj)
        {
            return obj.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject obj, object value)
        {
            obj.SetValue(ModelProperty, value);
        }

        private static void OnActionTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Also called for inherited changes, so commands below the element that set it hear of them.
            ActionExtension.OnActionTargetChanged(d, e.NewValue);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentControl host))
                throw new InvalidOperationException($"s:View.Model can only be set on a ContentControl, not on a {d.GetType().FullName}.");
            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }
            if (ViewManager == null)
                throw new InvalidOperationException("s:View.Model needs the view manager, which the Bootstrapper sets up on start-up.");

            UIElement view = ViewManager.CreateAndBindViewForModelIfNecessary(e.NewValue);
            if (view is Window)
                throw new InvalidOperationException($"The view for {e.NewValue.GetType().FullName} is a Window ({view.GetType().FullName}); s:View.Model can only host a non-Window view.");
            host.Content = view;
        }
    }
}
