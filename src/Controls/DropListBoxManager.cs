using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// List box Drag&amp;Drop
    /// </summary>
    public class DropListBoxManager<T> where T : class
    {
        #region Fields

        //Adorner to use during the drag&drop.
        AdornerLayer mAdornerLayer;

        #endregion Fields
        #region Properties
        /// <summary>
        /// Listbox which will support Drag&amp;Drop.
        /// </summary>
        ListBox listBox;
        /// <summary>
        /// Handlers are detached from the previous list box before attaching to the new one, so
        /// replacing it never leaves an old list box reordering items. Setting the same instance
        /// again never subscribes twice.
        /// </summary>
        private ListBox ListBox
        {
            get { return listBox; }
            set
            {
                if (listBox != null)
                {
                    listBox.PreviewMouseMove -= OnPreviewMouseMove;
                    listBox.Drop -= OnDrop;
                    listBox.QueryContinueDrag -= OnQueryContinueDrag;
                    listBox.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
                    listBox.DragOver -= OnDragOver;
                }

                listBox = value;

                if (listBox != null)
                {
                    listBox.PreviewMouseMove += OnPreviewMouseMove;
                    listBox.Drop += OnDrop;
                    listBox.QueryContinueDrag += OnQueryContinueDrag;
                    listBox.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                    listBox.DragOver += OnDragOver;
                }
            }
        }
        #endregion Properties
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listBox">List box to support Drag&amp;Drop.</param>
        public DropListBoxManager(ListBox listBox)
        {
            ListBox = listBox;
        }
        #endregion Constructor
        #region Eventhandler
        /// <summary>
        /// Moves focus to the entry under the cursor while dragging, so the entry a drop would swap
        /// with is the focused one.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            Point currentPoint = e.GetPosition(listBox);

            HitTestResult hit = VisualTreeHelper.HitTest(listBox, currentPoint);

            if (hit == null)
                return;

            ListBoxItem item = VisualTreeUtils.FindVisualParent<ListBoxItem>(hit.VisualHit);

            if (item == null)
                return;

            item.Focus();
        }
        private void OnDragLeave(object sender, DragEventArgs e)
        {
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Method implementing the actual drop.
        /// </summary>
        protected void OnDrop(object sender, DragEventArgs e)
        {
            //Retrieve the mouse position releated to the current object.
            Point currentPoint = e.GetPosition(listBox);

            //From this mouse position, retrieve if any object is under the cursor.
            HitTestResult hit = VisualTreeHelper.HitTest(listBox, currentPoint);

            //Cannot find such an object => leave.
            if (hit == null)
                return;

            //We've got something, so let's check if it is a ListBoxItem.
            ListBoxItem source = e.Data.GetData(typeof(ListBoxItem)) as ListBoxItem;

            //The hitted object is not a ListBoxItem => leave and do nothing.
            if (source == null)
                return;

            // The drop target is the entry whose visual contains the hit point. Dropping on empty
            // space or on the dragged entry itself changes nothing.
            ListBoxItem target = VisualTreeUtils.FindVisualParent<ListBoxItem>(hit.VisualHit);

            if (target == null)
                return;

            if (target == source)
                return;

            // Reordering writes to the bound collection, so ItemsSource must be an
            // ObservableCollection<T>; any other source throws here.
            ObservableCollection<T> sourceItemsSource = listBox.ItemsSource as ObservableCollection<T>;

            if (sourceItemsSource == null)
                throw new Exception("DropListBox must have its ItemsSource set to an ObservableCollection<T>.");

            T sourceItem = source.Content as T;
            T targetItem = target.Content as T;

            // Both positions are read before either write. After the first write the collection
            // holds sourceItem twice, so a later IndexOf would find the wrong slot.
            int sourceIndex = listBox.Items.IndexOf(sourceItem);
            int targetIndex = listBox.Items.IndexOf(targetItem);

            // An entry dragged from another list box has no slot here to trade with.
            if (sourceIndex < 0)
                return;

            // The two entries trade places rather than the dragged one being inserted: dropping
            // index 0 onto index 3 of [A, B, C, D] gives [D, B, C, A].
            sourceItemsSource[targetIndex] = sourceItem;
            sourceItemsSource[sourceIndex] = targetItem;
        }

        /// <summary>
        /// Starts the drag&amp;drop of item, if it needs to.
        /// </summary>
        protected void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            //Checks if the left button is pressed (should be the only way to drag&drop an item).
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //Retrieve mouse position releated to the list box.
                Point currentPoint = e.GetPosition(listBox);

                //Get the item under the cursor.
                HitTestResult hit = VisualTreeHelper.HitTest(listBox, currentPoint);

                //No item found, leave.
                if (hit == null)
                    return;

                //We've got something, so let's check if it is a ListBoxItem.
                ListBoxItem item = VisualTreeUtils.FindVisualParent<ListBoxItem>(hit.VisualHit);

                //If the item is not a ListBoxItem, leave.
                if (item == null || item.Content != listBox.SelectedItem)
                    return;

                //Create the adorner which will replace the cursor during the drag&drop operation.
                DragDropAdorner adorner = new DragDropAdorner(listBox, item.RenderSize, new VisualBrush(item));

                //Get the AdornerLayer
                mAdornerLayer = AdornerLayer.GetAdornerLayer(listBox);

                //Add the adorner to the AdornerLayer.
                mAdornerLayer.Add(adorner);

                //Create DataObject that will move with the drag&drop operation.
                DataObject obj = new DataObject(item);

                //Start the drag&drop
                DragDrop.DoDragDrop(listBox, obj, DragDropEffects.Move);

                //The drag&drop is finished, let's remove the adorner from the AdornerLayer.
                mAdornerLayer.Remove(adorner);
                // The field holds a layer only while DoDragDrop is running; it returns when the
                // drag ends.
                mAdornerLayer = null;
            }
        }

        /// <summary>
        /// The method is called during the Drag&amp;Drop operation
        /// </summary>
        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Raised only during DoDragDrop, when mAdornerLayer is set. Redrawing the layer lets
            // the preview follow the cursor.
            mAdornerLayer.Update();
        }

        protected void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion Eventhandler
    }
}
