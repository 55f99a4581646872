// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System.Collections.Generic;
using System.Windows;

namespace Stylet
{
    public interface IMessageBoxViewModel
    {
        void Setup(string messageBoxText, string caption = null, MessageBoxButton buttons = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None,
            MessageBoxResult cancelResult = MessageBoxResult.None, IDictionary<MessageBoxResult, string> buttonLabels = null,
            FlowDirection? flowDirection = null, TextAlignment? textAlignment = null);

        MessageBoxResult ClickedButton { get; }
    }
}
