using System.Windows;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    internal static class VisualTreeUtils
    {
        /// <summary>
        /// Walks up the visual tree and returns the first element of the given type.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject obj) where T : class
        {
            // Checks obj itself first; returns null when obj is null or no ancestor is a T.
            while (obj != null)
            {
                if (obj is T)
                    return obj as T;

                obj = VisualTreeHelper.GetParent(obj);
            }

            return null;
        }
    }
}
