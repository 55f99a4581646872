using System;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// Carries the text a user finished typing, e.g. a new preset name.
    /// </summary>
    public class TextEventArgs : EventArgs
    {
        public TextEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public delegate void TextFinishedEventHandler(object sender, TextEventArgs e);
}
