/*
 * Builds a WPF-style message box as a Stylet screen and shows it through the window manager.
 * ShowMessageBoxEx creates the view model, calls Setup to fill in text, caption, icon and the
 * button list, shows it as a modal dialog, and returns ClickedButton once it closes. Setup reads
 * static tables that map a button set to results, results to labels, and images to system icons
 * and sounds, and every instance shares those tables. OnViewLoaded plays the sound once the view
 * exists, and ButtonClicked records the result and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels
{
    public class MessageBoxViewModel : Screen, IMessageBoxViewModel
    {
        /// <summary>
        /// Fills the shared tables once, before the type is first used. The properties have public
        /// setters, so replacing or editing a table changes every message box created afterwards.
        /// </summary>
        static MessageBoxViewModel()
        {
            ButtonLabels = new Dictionary<MessageBoxResult, string>
            {
                { MessageBoxResult.OK, "OK" },
                { MessageBoxResult.Cancel, "Cancel" },
                { MessageBoxResult.Yes, "Yes" },
                { MessageBoxResult.No, "No" }
            };
            // Lists the results for each button set in display order. Setup walks this array, so
            // its first entry becomes the fallback default button and its last the fallback cancel
            // button: YesNoCancel gives Yes as the default and Cancel as the cancel button.
            ButtonToResults = new Dictionary<MessageBoxButton, MessageBoxResult[]>
            {
                { MessageBoxButton.OK, new[] { MessageBoxResult.OK }},
                { MessageBoxButton.OKCancel, new[] { MessageBoxResult.OK, MessageBoxResult.Cancel }},
                { MessageBoxButton.YesNo, new[] { MessageBoxResult.Yes, MessageBoxResult.No }},
                { MessageBoxButton.YesNoCancel, new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel }}
            };

            #region Wincows MessageBox Icon Mappings
            // MessageBoxImage.Error, Stop, Warning and Information share values with Hand,
            // Exclamation and Asterisk, so these five keys cover every member of the enum. None
            // maps to null, meaning no icon.
            IconMapping = new Dictionary<MessageBoxImage, Icon>
            {
                { MessageBoxImage.None, null },
                { MessageBoxImage.Hand, SystemIcons.Error },
                { MessageBoxImage.Question, SystemIcons.Question },
                { MessageBoxImage.Exclamation, SystemIcons.Exclamation },
                { MessageBoxImage.Asterisk, SystemIcons.Information }
            };
            #endregion

            #region Windows MessageBox Sound Mappings
            // Uses the same keys as the icon table. None maps to null, so OnViewLoaded plays
            // nothing for it.
            SoundMapping = new Dictionary<MessageBoxImage, SystemSound>
            {
                { MessageBoxImage.None, null },
                { MessageBoxImage.Hand, SystemSounds.Hand },
                { MessageBoxImage.Question, SystemSounds.Question },
                { MessageBoxImage.Exclamation, SystemSounds.Exclamation },
                { MessageBoxImage.Asterisk, SystemSounds.Asterisk }
            };
            #endregion

            DefaultFlowDirection = FlowDirection.LeftToRight;
            DefaultTextAlignment = TextAlignment.Left;
        }
        public static IDictionary<MessageBoxResult, string> ButtonLabels { get; set; }
        public static IDictionary<MessageBoxButton, MessageBoxResult[]> ButtonToResults { get; set; }
        public static IDictionary<MessageBoxImage, Icon> IconMapping { get; set; }
        public static IDictionary<MessageBoxImage, SystemSound> SoundMapping { get; set; }
        public static FlowDirection DefaultFlowDirection { get; set; }
        public static TextAlignment DefaultTextAlignment { get; set; }
        /// <summary>
        /// Must run before the view is shown, because the button collection and both special
        /// buttons are only built here. A button set with no entry in ButtonToResults throws
        /// KeyNotFoundException from the lookup below.
        /// </summary>
        public void Setup(string messageBoxText, string caption = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxResult cancelResult = MessageBoxResult.None, IDictionary<MessageBoxResult, string> buttonLabels = null, FlowDirection? flowDirection = null, TextAlignment? textAlignment = null)
        {
            this.Text = messageBoxText;
            this.DisplayName = caption;
            this.Icon = icon;

            var buttonList = new BindableCollection<LabelledValue<MessageBoxResult>>();
            this.ButtonList = buttonList;

            // For each result in the chosen set, a caller-supplied label wins over the shared one.
            // With YesNo and buttonLabels {Yes: "Save"}, the buttons read Save and No.
            foreach (var button in ButtonToResults[buttons])
            {
                string label;

                if (buttonLabels == null || !buttonLabels.TryGetValue(button, out label))
                    label = ButtonLabels[button];

                var buttonObject = new LabelledValue<MessageBoxResult>(label, button);

                buttonList.Add(buttonObject);

                // A result given as both default and cancel is both.
                if (button == defaultResult)
                    this.DefaultButton = buttonObject;
                if (button == cancelResult)
                    this.CancelButton = buttonObject;
            }

            // When defaultResult names no button that was shown, the only accepted value is None,
            // which falls back to the first button. For example, the OK set with defaultResult Yes
            // throws ArgumentException.
            if (this.DefaultButton == null)
            {
                if (defaultResult == MessageBoxResult.None && this.ButtonList.Any())
                    this.DefaultButton = buttonList[0];
                else
                    throw new ArgumentException("DefaultButton set to a button which doesn't appear in Buttons");
            }

            // Follows the same rule for the cancel button, but None falls back to the last button.
            // OKCancel with cancelResult None makes Cancel the cancel button, and YesNo with
            // cancelResult Cancel throws.
            if (this.CancelButton == null)
            {
                if (cancelResult == MessageBoxResult.None && this.ButtonList.Any())
                    this.CancelButton = buttonList.Last();
                else
                    throw new ArgumentException("CancelButton set to a button which doesn't appear in Buttons");
            }

            this.FlowDirection = flowDirection ?? DefaultFlowDirection;
            this.TextAlignment = textAlignment ?? DefaultTextAlignment;
        }

        private IObservableCollection<LabelledValue<MessageBoxResult>> buttonList;
        /// <summary>
        /// Setup assigns the collection before adding its items, so the additions reach the view
        /// through the collection's own change events.
        /// </summary>
        public IObservableCollection<LabelledValue<MessageBoxResult>> ButtonList
        {
            get { return this.buttonList; }
            protected set
            {
                if (Object.Equals(this.buttonList, value))
                    return;
                this.buttonList = value;
                this.OnPropertyChanged("ButtonList");
            }
        }

        private LabelledValue<MessageBoxResult> defaultButton;
        public LabelledValue<MessageBoxResult> DefaultButton
        {
            get { return this.defaultButton; }
            protected set
            {
                if (Object.Equals(this.defaultButton, value))
                    return;
                this.defaultButton = value;
                this.OnPropertyChanged("DefaultButton");
            }
        }

        private LabelledValue<MessageBoxResult> cancelButton;
        public LabelledValue<MessageBoxResult> CancelButton
        {
            get { return this.cancelButton; }
            protected set
            {
                if (Object.Equals(this.cancelButton, value))
                    return;
                this.cancelButton = value;
                this.OnPropertyChanged("CancelButton");
            }
        }

        private string text;
        /// <summary>
        /// The ordinal comparison skips notifications when the text is unchanged. TextIsMultiline
        /// is raised along with Text because it is computed from it.
        /// </summary>
        public virtual string Text
        {
            get { return this.text; }
            protected set
            {
                if (string.Equals(this.text, value, StringComparison.Ordinal))
                    return;
                this.text = value;
                this.OnPropertyChanged("TextIsMultiline");
                this.OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// True for any text that contains a line feed, including Windows "\r\n" breaks.
        /// </summary>
        public virtual bool TextIsMultiline
        {
            get { return this.Text.Contains("\n"); }
        }

        private MessageBoxImage icon;
        /// <summary>
        /// Setting the image also raises ImageIcon, which has no field of its own and is looked up
        /// from this value.
        /// </summary>
        public virtual MessageBoxImage Icon
        {
            get { return this.icon; }
            protected set
            {
                if (this.icon == value)
                    return;
                this.icon = value;
                this.OnPropertyChanged("ImageIcon");
                this.OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Resolved through the shared IconMapping on every read, so replacing that table after
        /// Setup changes what a later read returns. It is null for MessageBoxImage.None.
        /// </summary>
        public virtual Icon ImageIcon
        {
            get { return IconMapping[this.Icon]; }
        }

        private FlowDirection flowDirection;
        public virtual FlowDirection FlowDirection
        {
            get { return this.flowDirection; }
            protected set
            {
                if (this.flowDirection == value)
                    return;
                this.flowDirection = value;
                this.OnPropertyChanged("FlowDirection");
            }
        }

        private TextAlignment textAlignment;
        public virtual TextAlignment TextAlignment
        {
            get { return this.textAlignment; }
            protected set
            {
                if (this.textAlignment == value)
                    return;
                this.textAlignment = value;
                this.OnPropertyChanged("TextAlignment");
            }
        }

        private MessageBoxResult clickedButton;
        /// <summary>
        /// Stays at MessageBoxResult.None, the enum's default, until ButtonClicked runs. A dialog
        /// that closes without ButtonClicked being called therefore reports None.
        /// </summary>
        public virtual MessageBoxResult ClickedButton
        {
            get { return this.clickedButton; }
            protected set
            {
                if (this.clickedButton == value)
                    return;
                this.clickedButton = value;
                this.OnPropertyChanged("ClickedButton");
            }
        }

        /// <summary>
        /// Runs once the view has loaded, after Setup. TryGetValue and the null check keep None
        /// silent, along with any image missing from a replaced table.
        /// </summary>
        protected override void OnViewLoaded()
        {
            SoundMapping.TryGetValue(this.Icon, out var sound);
            sound?.Play();
        }

        /// <summary>
        /// Records the result before RequestClose(true), so the caller of ShowDialog can read it
        /// once the dialog returns.
        /// </summary>
        public void ButtonClicked(MessageBoxResult button)
        {
            this.ClickedButton = button;
            this.RequestClose(true);
        }
    }

    public static class WindowManagerEx
    {
        /// <summary>
        /// Show a MessageBox-like dialog
        /// </summary>
        /// <param name="windowManager">The window manager to use</param>
        /// <param name="messageBoxText">Text to show</param>
        /// <param name="caption">Title-bar text</param>
        /// <param name="buttons">Buttons to show</param>
        /// <param name="icon">Icon to show</param>
        /// <param name="defaultResult">Result to use if the user hits the enter key</param>
        /// <param name="cancelResult">Result to use if the user hits the escape key/clciks the X button</param>
        /// <param name="buttonLabels">Labels to use for buttons</param>
        /// <param name="flowDirection">Text flow-direction to use</param>
        /// <param name="textAlignment">Text align to use</param>
        /// <returns>The button that was clicked by the user</returns>
        public static MessageBoxResult ShowMessageBoxEx(this IWindowManager windowManager, string messageBoxText, string caption = "", MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxResult cancelResult = MessageBoxResult.None, IDictionary<MessageBoxResult, string> buttonLabels = null, FlowDirection? flowDirection = null, TextAlignment? textAlignment = null)
        {
            // The caption defaults to an empty string here but to null in Setup; either way it
            // becomes DisplayName.
            var viewModel = new MessageBoxViewModel();
            viewModel.Setup(messageBoxText, caption, buttons, icon, defaultResult, cancelResult, buttonLabels, flowDirection, textAlignment);

            // ShowDialog blocks until the dialog closes, so ClickedButton is final when it is
            // read.
            windowManager.ShowDialog(viewModel);
            return viewModel.ClickedButton;
        }
    }
}
