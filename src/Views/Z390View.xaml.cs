/*
 * Code-behind for the main window, which derives from CWindow. Its constructor only loads the XAML
 * markup, and the window defines no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using nordeTia.DynamikLight.Controls;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels;
using Stylet;
using Stylet.Xaml;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// Z390View.xaml 的交互逻辑
    /// </summary>
    public partial class Z390View : CWindow
    {
        public Z390View()
        {
            InitializeComponent();
        }
    }
}
