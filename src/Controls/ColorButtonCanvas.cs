/*
 * Lets the user drag a rubber-band rectangle over the canvas to check every visible ColorButton
 * whose centre lies inside it. A left press records the start point in canvas and screen
 * coordinates, caches the screen centre of each ColorButton found anywhere below the canvas, and
 * unchecks the visible ones. Each move with the button held clamps the end point to the canvas,
 * retests the buttons against the screen-space rectangle and redraws. Release resets the points
 * and empties the cache. Selection is tested in screen coordinates, while the outline is drawn in
 * canvas coordinates.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    public class ColorButtonCanvas : Canvas
    {
        private double X1 { get; set; }
        private double Y1 { get; set; }
        private double X2 { get; set; }
        private double Y2 { get; set; }
        private double ScreenX1 { get; set; }
        private double ScreenY1 { get; set; }
        private double ScreenX2 { get; set; }
        private double ScreenY2 { get; set; }
        /// <summary>
        /// Maps each ColorButton to its centre in screen coordinates. It is filled on press and
        /// emptied on release, so it is empty between drags.
        /// </summary>
        public Dictionary<ColorButton, System.Windows.Point> AllColorButtonPoints { get; set; } = new Dictionary<ColorButton, System.Windows.Point>();


        public ColorButtonCanvas()
        {
            // A non-null background with alpha 1 makes the empty areas of the canvas hit-testable,
            // so presses between buttons still reach these handlers.
            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x01, 0x00, 0x00, 0x00));
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            ((UIElement)e.Source).CaptureMouse();
            System.Windows.Point point = e.GetPosition(this);
            System.Windows.Point screenPoint = this.PointToScreen(point);
            ScreenX1 = screenPoint.X;
            ScreenY1 = screenPoint.Y;
            X1 = point.X;
            Y1 = point.Y;
            AllColorButtonPoints.Clear();
            // Walks the whole visual tree below the canvas, so buttons nested in panels are
            // included. Centres are taken once per press, so a button that moves during a drag is
            // tested at its old position.
            foreach (var item in GetAllChildObjects<ColorButton>(this))
            {
                System.Windows.Point center = item.PointToScreen(new System.Windows.Point(item.ActualWidth / 2,
                                                                   item.ActualHeight / 2));
                AllColorButtonPoints.Add(item, center);
            }
            // Starts each drag from an empty selection among the visible buttons. Hidden buttons
            // keep their state.
            ClearSelection(this);
        }
        private void ClearSelection(FrameworkElement frameworkElement)
        {
            foreach (var item in AllColorButtonPoints.Keys)
            {
                if (item.Visibility != Visibility.Visible) continue;
                if ((item != null))
                {
                    item.IsChecked = false;
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            ((UIElement)e.Source).ReleaseMouseCapture();
            X1 = 0;
            X2 = 0;
            Y1 = 0;
            Y2 = 0;
            this.InvalidateVisual();
            AllColorButtonPoints.Clear();
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point point = e.GetPosition(this);
                X2 = point.X;
                Y2 = point.Y;
                // Clamping keeps the end point on the canvas. On a 200-wide canvas, a pointer at
                // X=250 gives X2=200 and a pointer at X=-15 gives 0.
                if (X2 > this.ActualWidth)
                    X2 = this.ActualWidth;
                if (X2 < 0)
                    X2 = 0;
                if (Y2 > this.ActualHeight)
                    Y2 = this.ActualHeight;
                if (Y2 < 0)
                    Y2 = 0;

                // Converted to screen space so it can be compared with the cached centres, which
                // were also taken with PointToScreen.
                System.Windows.Point screenPoint = this.PointToScreen(new System.Windows.Point(X2,Y2));
                ScreenX2 = screenPoint.X;
                ScreenY2 = screenPoint.Y;
                RectChanged();
                this.InvalidateVisual();
            }
            // Marked handled whether or not a drag is in progress.
            e.Handled = true;
        }

        public string Key { get; set; }

        private void RectChanged()
        {
            SelectButtonsInRect(this);
        }
        private void SelectButtonsInRect(FrameworkElement frameworkElement)
        {
            foreach (var item in AllColorButtonPoints)
            {
                var button = item.Key;
                if (button.Visibility != Visibility.Visible) continue;
                var center = item.Value;
                double buttomCenterX = center.X;
                double buttonCenterY = center.Y;
                double minX, maxX, minY, maxY;

                // Normalises the corners so dragging up or left also works. A start of (300,100)
                // and an end of (120,40) give an X range of 120..300 and a Y range of 40..100.
                if (ScreenX1 > ScreenX2)
                {
                    minX = ScreenX2;
                    maxX = ScreenX1;
                }
                else
                {
                    minX = ScreenX1;
                    maxX = ScreenX2;
                }
                if (ScreenY1 > ScreenY2)
                {
                    minY = ScreenY2;
                    maxY = ScreenY1;
                }
                else
                {
                    minY = ScreenY1;
                    maxY = ScreenY2;
                }
                // The comparisons are strict, so a centre lying exactly on an edge stays
                // unchecked, and so does every button while the drag has zero width or height.
                // Each visible button is set both ways, so it drops out as soon as the rectangle
                // no longer covers it.
                if (buttomCenterX > minX && buttomCenterX < maxX && buttonCenterY > minY && buttonCenterY < maxY)
                {
                    button.IsChecked = true;
                }
                else
                {
                    button.IsChecked = false;
                }
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // Drawn only while the button is held. The release handler zeroes the coordinates and
            // invalidates, which removes the outline.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                double minX = 0, minY = 0, height = 0, width = 0;
                if (X1 > X2)
                {
                    minX = X2;
                }
                else { minX = X1; }
                if (Y1 > Y2)
                {
                    minY = Y2;
                }
                else { minY = Y1; }
                // Width and height come from absolute differences. With X1=50 and X2=20, the
                // rectangle starts at 20 and is 30 wide.
                width = Math.Abs(X2 - X1);
                height = Math.Abs(Y2 - Y1);
                dc.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.White, 1), new Rect(minX, minY, width, height));
            }
        }
        /// <summary>
        /// Depth-first recursive walk that continues beneath each match. Matches nested inside
        /// another match are therefore returned too, each parent before its descendants.
        /// </summary>
        public List<T> GetAllChildObjects<T>(System.Windows.DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetAllChildObjects<T>(child));
            }
            return childList;
        }
    }
}
