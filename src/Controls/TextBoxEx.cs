/*
 * Extends the text box so that focus can be requested through a bindable Focused flag. It raises
 * TextFinished when focus leaves, and pressing Enter clears focus, which ends editing the same
 * way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace nordeTia.DynamikLight.Controls
{
    public class TextBoxEx : TextBox
    {
        #region Focused property

        public static readonly DependencyProperty FocusedProperty
          = DependencyProperty.Register("Focused",
              typeof(bool),
              typeof(TextBoxEx),
              new FrameworkPropertyMetadata(false, PropertyChangedCallback));

        public bool Focused
        {
            get { return (bool)GetValue(FocusedProperty); }
            set { SetValue(FocusedProperty, value); }
        }

        static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                TextBoxEx textbox = d as TextBoxEx;
                // The Focus call is deferred to a later dispatcher turn. Setting the flag to false
                // does nothing.
                textbox.Dispatcher.BeginInvoke(new Action(() => { textbox.Focus(); }));
            }
        }

        #endregion

        public event EventHandler TextFinished;

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Resetting the flag makes a later true assignment a real change, so the callback
            // fires again.
            Focused = false;
            base.OnLostFocus(e);

            if (TextFinished != null)
            {
                // Raised on every focus loss, whether it comes from Enter or from clicking
                // elsewhere.
                TextFinished(this, new EventArgs());
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Remove focus on text field and cause LostFocus event
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), null);
            }

            base.OnKeyDown(e);
        }
    }
}
