using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Drawing;
using System.Security;

namespace App.Text
{
    /// <summary>
    /// Draws a one-pixel frame from four thin windows placed just outside an element's rectangle.
    /// </summary>
    class BorderOverlay
    {
        private const int _visibleEdgeWidth = 1; //The size of the border that should be visible of the background window

        private readonly BorderWindow[] _backgroundWindows; //An array of the four background windows (for top-, left-, bottom- and right-side highlighting)
        internal BorderOverlay(System.Drawing.Color highlightingbordercolor, System.Windows.Rect boundingRectangle)

        {
            /* No padding around the element, the border will be on the element boundaries, not in the extremities of the matched rectangle. */
            var topBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X-1, boundingRectangle.Y-1, 1, boundingRectangle.Height+2));
            // For a rectangle (10, 20, 100, 50), the windows are (9, 19, 1, 52), (10, 19, 100, 1),
            // (110, 19, 1, 52) and (10, 70, 100, 1).
            var leftBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X, boundingRectangle.Y-1, boundingRectangle.Width, 1));
            var rightBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X + boundingRectangle.Width, boundingRectangle.Y-1 , 1, boundingRectangle.Height+2));
            var bottomBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X, boundingRectangle.Y + boundingRectangle.Height, boundingRectangle.Width, 1));
            // Show and close both walk this array, so the four windows are handled in this order.
            _backgroundWindows = new BorderWindow[] { topBackgroundWindow, leftBackgroundWindow, rightBackgroundWindow, bottomBackgroundWindow };
        
        }
        /// <summary>
        /// HideAll closes only the windows held in this list.
        /// </summary>
        private static List<BorderWindow> _highlightingBackgroundWindows = new List<BorderWindow>();

        private static void BeginHighlighting(BorderWindow ch)
        {
           ch.Activate();
           _highlightingBackgroundWindows.Add(ch);
            
        }
        private static void BeginClosing(BorderWindow ch)
        {
            ch.Close();
            _highlightingBackgroundWindows.Remove(ch);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        internal virtual void ShowBorders()
        {
            // All four windows are activated before the wait, so the frame appears as a whole.
            List<BorderWindow> allWindows = _backgroundWindows.ToList();
            Action<BorderWindow> action = new Action<BorderWindow>(BeginHighlighting);
            allWindows.ForEach(action);
            
            // This blocks the calling thread for the full second the frame stays visible.
            System.Threading.Thread.Sleep(1000);
            
            List<BorderWindow> allWindows1 = _backgroundWindows.ToList();
            Action<BorderWindow> action1 = new Action<BorderWindow>(BeginClosing);
            // Each window is closed after the wait, so one overlay is visible for about one
            // second.
            allWindows1.ForEach(action1);
        }
        public static void HideAll()
        {
            foreach (var c in _highlightingBackgroundWindows)
            {
                c.Close();
            }
            _highlightingBackgroundWindows.Clear();
        }
    }
}
