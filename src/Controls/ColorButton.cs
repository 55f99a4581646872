/*
 * Lets several toggle buttons act as one color picker group. Each button registers itself, under a
 * weak reference, in a static registry keyed by its group name, and moves to a new list whenever
 * that name changes. When an unchecked button is clicked without Ctrl, it unchecks every other
 * live button in its group before the base toggle checks it. A Ctrl-click skips that step, so
 * several buttons can stay checked. Setting Color repaints the button's background.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    public class ColorButton : ToggleButton
    {
        #region Grouping
        /// <summary>
        /// Shared by all instances. Weak references keep the registry from holding buttons alive,
        /// so dead entries are pruned by the finalizer.
        /// </summary>
        public static Dictionary<string, List<System.WeakReference>> ColorGroupsButtons { get; private set; } = new Dictionary<string, List<System.WeakReference>>();
        #endregion

        #region DependencyPropertys

        #region Color
        /// <summary>
        /// Identifies the Color dependency property
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(ColorButton),
                new PropertyMetadata(Colors.White, ColorPropertyChangedCallback)
            );
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        private static void ColorPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorButton button = d as ColorButton;
            if (button != null)
            {
                // Runs only on a change, so the White default is never painted until Color is
                // assigned.
                button.Background = new SolidColorBrush((Color)e.NewValue);
            }
        }
        #endregion

        #region The GroupName property
        /// <summary>
        /// Identifies the GroupName dependency property
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            "GroupName", typeof(string), typeof(ColorButton),
                new PropertyMetadata("", GroupNamePropertyChangedCallback)
            );
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        private static void GroupNamePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorButton button = d as ColorButton;
            if (button != null)
            {
                //remove(override)
                if (ColorGroupsButtons.ContainsKey((string)e.OldValue))
                {
                    // Drops this button from its previous group so that a rename moves it rather
                    // than leaving it in two lists.
                    ColorGroupsButtons[(string)e.OldValue].RemoveAll(x => x.Target == button);
                }
                //add
                if (ColorGroupsButtons.ContainsKey((string)e.NewValue))
                {
                    ColorGroupsButtons[(string)e.NewValue].Add(new System.WeakReference(button));
                }
                else
                {
                    // The list for a group name is created by the first button that joins it.
                    ColorGroupsButtons.Add((string)e.NewValue, new List<System.WeakReference>() { new System.WeakReference(button) });
                }
            }
        }
        ~ColorButton()
        {
            // Pruning is posted to the dispatcher instead of done in the finalizer itself. Any
            // exception from it is swallowed.
            this.Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    if (ColorGroupsButtons.ContainsKey(GroupName))
                    {
                        ColorGroupsButtons[GroupName].RemoveAll(x => !x.IsAlive);
                    }
                }
                catch (System.Exception) {}
            });
        }
        #endregion

        #endregion

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Example: X and Y in group "A" are checked. A plain click on unchecked Z unchecks X
            // and Y, then the base toggle checks Z. A Ctrl-click leaves X and Y checked.
            if (IsChecked == false && !(Keyboard.IsKeyDown(Key.LeftCtrl) | Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                if (ColorGroupsButtons.ContainsKey(GroupName))
                {
                    foreach (System.WeakReference weakReference in ColorGroupsButtons[GroupName])
                    {
                        if (weakReference != null && weakReference.IsAlive && weakReference.Target != this)
                        {
                            (weakReference.Target as ColorButton).IsChecked = false;
                        }
                    }
                }
            }
            // Called last so that the toggle of this button happens after the others are cleared.
            base.OnPreviewMouseLeftButtonUp(e);
        }
    }
}
