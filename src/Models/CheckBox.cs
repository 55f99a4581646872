/*
 * Holds an enabled flag and a checked flag, and raises PropertyChanged with the property's name
 * only when a setter actually changes a value.
 */
using System.ComponentModel;
namespace nordeTia.DynamikLight.Models
{
    public class CheckBox : INotifyPropertyChanged
    {
        private bool isEnabled;
        private bool isChecked;

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Assigning the current value returns early, so no event fires; IsChecked follows
                // the same rule.
                if (isEnabled == value) return;
                isEnabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsEnabled)));
            }
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Reading the delegate into a local first keeps a handler removed on another thread
            // between the check and the call from causing a null reference.
            var handler = PropertyChanged;
            handler?.Invoke(this, eventArgs);
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
