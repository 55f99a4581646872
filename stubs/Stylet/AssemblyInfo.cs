// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://github.com/canton7/Stylet", "Stylet.Xaml")]
