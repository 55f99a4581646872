using Stylet;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// The program's view manager: finds each view model's view by name (ViewModels -> Views,
    /// ...ViewModel -> ...View), as the Stylet view manager does.
    /// </summary>
    public class _ViewManager : ViewManager
    {
    }
}
