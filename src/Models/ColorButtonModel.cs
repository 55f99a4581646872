/*
 * Holds the bindable state of one color button: whether it is checked, its color and whether it is
 * shown, with each change announced through Stylet's PropertyChangedBase.
 */
using Stylet;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Models
{

   public class ColorButtonModel : PropertyChangedBase
    {

        private bool _isChecked;
        private Color _color;
        private bool _isShow;


        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                // Setting the same value again returns early, so bound views get no notification;
                // Color and IsShow follow the same rule.
                if (_isChecked == value)
                {
                    return;
                }

                _isChecked = value;
                NotifyOfPropertyChange(() => IsChecked);
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }

            set
            {
                if (_color == value)
                {
                    return;
                }

                _color = value;
                NotifyOfPropertyChange(() => Color);
            }
        }


        public bool IsShow
        {
            get
            {
                return _isShow;
            }

            set
            {
                if (_isShow == value)
                {
                    return;
                }

                _isShow = value;
                NotifyOfPropertyChange(() => IsShow);
            }
        }

    }
}
