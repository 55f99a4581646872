/*
 * Toggle button that shows its Color as its background. An optional GroupName makes buttons act as
 * a radio group unless Ctrl is held. Groups live in a static dictionary shared by all instances,
 * keyed by name and holding weak references so that membership does not keep buttons alive.
 * Clicking an unchecked button unchecks the rest of its group, and OnUnchecked checks the clicked
 * button again when no other member is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    internal class ToggleButtonEx : ToggleButton
    {
        /// <summary>
        /// Shared by all instances. Entries whose buttons have been collected are pruned later by
        /// the finalizer on the button's dispatcher.
        /// </summary>
        protected static Dictionary<string, List<WeakReference>> ButtonGroups { get; private set; } = new Dictionary<string, List<WeakReference>>();

        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(ToggleButtonEx), new PropertyMetadata(Colors.White, ColorPropertyChangedCallback));
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        private static void ColorPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ToggleButtonEx toggleButton)
            {
                toggleButton.Background = new SolidColorBrush((Color)e.NewValue);
            }
        }

        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(ToggleButtonEx), new PropertyMetadata("", GroupNamePropertyChangedCallback));
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        private static void GroupNamePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ToggleButtonEx button)
            {
                // Moves the button from its old group to its new one. The first member of a group
                // creates that group's list.
                if (ButtonGroups.ContainsKey(e.OldValue as string))
                    ButtonGroups[e.OldValue as string].RemoveAll(x => x.Target == button);
                if (ButtonGroups.ContainsKey(e.NewValue as string))
                    ButtonGroups[e.NewValue as string].Add(new WeakReference(button));
                else
                    ButtonGroups.Add(e.NewValue as string, new List<WeakReference> { new WeakReference(button) });
            }
        }

        static ToggleButtonEx()
        {

        }

        public ToggleButtonEx()
        {

        }

        /// <summary>
        /// Finalizers run on the finalizer thread, so the pruning is posted to the dispatcher. It
        /// removes every entry in the group whose target has been collected, not only this
        /// button's.
        /// </summary>
        ~ToggleButtonEx()
        {
            Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    if (ButtonGroups.ContainsKey(GroupName))
                        ButtonGroups[GroupName].RemoveAll(x => !x.IsAlive);
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// Shared by all buttons. It records the most recent click so OnUnchecked can tell the
        /// user's own click apart from an uncheck made on behalf of another button.
        /// </summary>
        private static WeakReference LastClickedButton;

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            LastClickedButton = new WeakReference(this);
            // Holding Ctrl lets a click add to the selection without clearing the others. The loop
            // runs in the preview, before the click toggles this button on.
            if (IsChecked == false && !(Keyboard.IsKeyDown(Key.LeftCtrl) | Keyboard.IsKeyDown(Key.RightCtrl)) && ButtonGroups.ContainsKey(GroupName))
            {
                foreach (var w in ButtonGroups[GroupName])
                {
                    if (((w != null) && (w.IsAlive == true)) && (w.Target != this))
                    {
                        (w.Target as ToggleButtonEx).IsChecked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Only reacts when this button was the last one clicked and is in a group. Unchecks
        /// caused by clicking a different button pass through unchanged.
        /// </summary>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            if (LastClickedButton != null)
                if (LastClickedButton.Target == this && ButtonGroups.ContainsKey(GroupName))
                {
                    bool hasOther = false;
                    foreach (var w in ButtonGroups[GroupName])
                    {
                        if (((w != null) && (w.IsAlive == true)) && (w.Target != this))
                        {
                            if ((w.Target as ToggleButtonEx).IsChecked == true)
                            {
                                hasOther = true;
                                break;
                            }
                        }
                    }
                    // If another member is checked, the uncheck stands. Otherwise the button is
                    // checked again, so clicking the only checked button in a group leaves it
                    // checked.
                    IsChecked = !hasOther;
                }
            base.OnUnchecked(e);
        }
    }
}
