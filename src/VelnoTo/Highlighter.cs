/*
 * Frames a UI Automation element on screen with a red BorderOverlay drawn around the element's
 * current bounding rectangle.
 */
using Interop.UIAutomationCore;
using System;
using System.Drawing;
using System.Security;
using System.Windows;
using App.Text;

namespace VelnoTo
{
    public class Highlighter
    {
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static void Highlight(IUIAutomationElement element)
        {
            try
            {
                // Elements from a different process are skipped only when a process is set in
                // RecorderState and recording is off. With CurrentProcessId at -1, or while
                // recording, any element is framed.
                if(RecorderState.CurrentProcessId != element.CurrentProcessId)
                {
                    if (RecorderState.CurrentProcessId != -1 && RecorderState.IsRecording == false)
                        return;
                }
                
                // The property comes back as an array of four doubles: left, top, width and
                // height.
                dynamic r = element.GetCurrentPropertyValue(30001);
                double[] d = r;
                Rect rect = new Rect();
                rect.X = d[0];
                rect.Y = d[1];
                rect.Width = d[2];
                rect.Height = d[3];
                // An element without a bounding rectangle, which UI Automation reports as all
                // zeros, gets no frame.
                if (rect != new Rect())
                    new BorderOverlay(System.Drawing.Color.Red, rect).ShowBorders();
            }
            catch (Exception)
            {

            }
        }
    }

}
