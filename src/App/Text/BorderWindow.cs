using System.Drawing;
using System.Windows.Forms;

namespace App.Text
{
    /// <summary>
    /// One edge of a BorderOverlay frame: a borderless, topmost window filled with the frame colour.
    /// </summary>
    class BorderWindow : Form
    {
        internal BorderWindow(System.Drawing.Color color, System.Windows.Rect bounds)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = color;
            Bounds = new Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the window and paints it at once, because the caller runs no message loop.
        /// </summary>
        internal new void Activate()
        {
            Show();
            Refresh();
        }
    }
}
