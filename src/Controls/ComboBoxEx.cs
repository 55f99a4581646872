/*
 * Extends ComboBox so that finishing an edit in its editable text box, by losing focus or pressing
 * Return, turns editing off and raises TextFinished with the trimmed text. OnApplyTemplate fetches
 * the template's text box and hooks its events.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace nordeTia.DynamikLight.Controls
{

    public class ComboBoxEx : ComboBox
    {
        private const string TextBoxPart = "PART_EditableTextBox";

        private TextBox textBox;

        public event TextFinishedEventHandler TextFinished;

        public ComboBoxEx()
        {
        }
        protected virtual void RemoveEventHandlers()
        {
            if (textBox != null)
            {
                textBox.LostFocus -= TexBoxLostFocus;
                textBox.KeyDown -= TexBoxKeyDown;
            }
        }

        protected virtual void AddEventHandlers()
        {
            if (textBox != null)
            {
                textBox.LostFocus += TexBoxLostFocus;
                textBox.KeyDown += TexBoxKeyDown;
                // Focuses the text box as soon as the template is applied, so an edit can start
                // without a click.
                textBox.Focus();
            }
        }

        void TexBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Editing is switched off before TextFinished runs, so handlers see a non-editable
            // box.
            IsEditable = false;
            if (TextFinished != null && textBox != null)
            {
                TextFinished(this, new TextEventArgs(textBox.Text.Trim()));
            }
        }
        void TexBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Clearing the focused element in the scope makes the text box lose focus, which
                // sends Return through TexBoxLostFocus.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), null);
            }
        }

        protected virtual void GetTemplateChildren()
        {
            textBox = GetTemplateChild(TextBoxPart) as TextBox;
        }

        public override void OnApplyTemplate()
        {
            RemoveEventHandlers();
            base.OnApplyTemplate();
            GetTemplateChildren();
            AddEventHandlers();
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Mouse moves are marked handled after base handling.
            e.Handled = true;
        }

    }
}
