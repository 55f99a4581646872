using nordeTia.DynamikLight.Controls;
using nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels;
using System.Windows;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    /// <summary>
    /// Dialog of SequenceViewModel: the device order, reordered by dragging. The list box's
    /// ItemsSource is SequenceViewModel.SequenceViewItemModels, an ObservableCollection, which the
    /// drag-and-drop manager changes in place.
    /// </summary>
    public partial class SequenceView : Window
    {
        private readonly DropListBoxManager<SequenceViewItemModel> dropListBoxManager;

        public SequenceView()
        {
            InitializeComponent();
            dropListBoxManager = new DropListBoxManager<SequenceViewItemModel>(lbx_Sequence);
        }
    }
}
