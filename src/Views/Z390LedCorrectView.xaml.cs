/*
 * Code-behind for the LED correction window, which derives from CWindow. Its constructor only
 * loads the XAML markup, and the window adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using nordeTia.DynamikLight.Controls;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels;
using Stylet;

namespace nordeTia.DynamikLight.Views
{
    public partial class Z390LedCorrectView : CWindow
    {
        public Z390LedCorrectView()
        {
            InitializeComponent();
        }
    }
}
