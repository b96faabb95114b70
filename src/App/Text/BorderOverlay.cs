/*
 * Draws a frame around a screen rectangle as four thin separate windows, one per side, in the
 * given colour. The constructor builds the four strips from the rectangle. ShowBorders activates
 * them, keeps them up for one second and then closes them. A static list shared by every instance
 * holds the strips currently open, so HideAll can close whatever is still showing.
 */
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
    class BorderOverlay
    {
        private const int _visibleEdgeWidth = 1; //The size of the border that should be visible of the background window

        private readonly BorderWindow[] _backgroundWindows; //An array of the four background windows (for top-, left-, bottom- and right-side highlighting)
        /// <summary>
        /// Each strip is one unit thick and sits just outside the rectangle, and the side strips
        /// run two units longer to fill the corners. For a rectangle at (10,20) sized 100×50 the
        /// strips are left (9,19,1,52), top (10,19,100,1), right (110,19,1,52) and bottom
        /// (10,70,100,1).
        /// </summary>
        internal BorderOverlay(System.Drawing.Color highlightingbordercolor, System.Windows.Rect boundingRectangle)

        {
            /* No padding around the element, the border will be on the element boundaries, not in the extremities of the matched rectangle. */
            var leftBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X - _visibleEdgeWidth, boundingRectangle.Y - _visibleEdgeWidth, _visibleEdgeWidth, boundingRectangle.Height + 2 * _visibleEdgeWidth));
            var topBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X, boundingRectangle.Y - _visibleEdgeWidth, boundingRectangle.Width, _visibleEdgeWidth));
            var rightBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X + boundingRectangle.Width, boundingRectangle.Y - _visibleEdgeWidth, _visibleEdgeWidth, boundingRectangle.Height + 2 * _visibleEdgeWidth));
            var bottomBackgroundWindow = new BorderWindow(highlightingbordercolor, new System.Windows.Rect(boundingRectangle.X, boundingRectangle.Y + boundingRectangle.Height, boundingRectangle.Width, _visibleEdgeWidth));
            _backgroundWindows = new BorderWindow[] { leftBackgroundWindow, topBackgroundWindow, rightBackgroundWindow, bottomBackgroundWindow };
        
        }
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
            _backgroundWindows.ToList().ForEach(BeginHighlighting);
            
            // Blocks the calling thread for one second, so the frame stays up that long and the
            // call returns only after the windows are closed.
            System.Threading.Thread.Sleep(1000);
            
            _backgroundWindows.ToList().ForEach(BeginClosing);
        }
        /// <summary>
        /// Closes every window still in the shared list, then empties the list so later calls start
        /// from nothing.
        /// </summary>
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
