using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// Translucent copy of a dragged entry, drawn over the list box.
    /// </summary>
    public class DragDropAdorner : Adorner
    {
        #region Fields

        //Brush to be used for filling the adorner.
        Brush brush;

        //Size of the adorner.
        Size size;
        #endregion Fields
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Element where the Adorner should be added.</param>
        /// <param name="size">Size of the adorner.</param>
        /// <param name="brush">Brush to be used for filling the adorner.</param>
        public DragDropAdorner(UIElement parent, Size size, Brush brush)
        : base(parent)
        {
            //Disable the hit test visibility of the adorner. This makes the Drag&Drop effect smoother.
            this.IsHitTestVisible = false;
            this.size = size;
            this.brush = brush;
        }

        #endregion Constructor
        #region Methods
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            Win32.POINT point = new Win32.POINT();

            // If the cursor position cannot be read, nothing is drawn for this pass.
            if (Win32.GetCursorPos(ref point))
            {
                Point dataPointClient = PointFromScreen(new Point(point.X, point.Y));
                // The preview keeps its left edge at x 0 and is centred vertically on the cursor:
                // a 20-high item with the cursor at y 100 spans y 90 to 110.
                Rect rect = new Rect(0, dataPointClient.Y - (this.size.Height / 2), this.size.Width, this.size.Height);
                drawingContext.PushOpacity(0.8);
                drawingContext.DrawRectangle(brush, new Pen(Brushes.Transparent, 0), rect);
            }
        }
        #endregion
    }
}
