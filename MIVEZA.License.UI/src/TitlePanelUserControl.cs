/*
 * Paints a panel's client area with a vertical orange gradient, lighter at the top, and draws a
 * near-white one-pixel border just inside its edges.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MIVEZA.License.UI
{
    internal class TitlePanelUserControl : Panel
    {
        public TitlePanelUserControl()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            using (LinearGradientBrush bg = new LinearGradientBrush(
            r,
            Color.FromArgb(255, 176, 70),
            Color.FromArgb(255, 126, 0),
            LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(bg, r);
            }

            // Inset by 1 and shrunk by 3 because DrawRectangle's outline covers width+1 pixels, so
            // the border runs from pixel 1 to Width-2 on each axis.
            r = new Rectangle(1, 1, ClientSize.Width - 3, ClientSize.Height - 3);
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(250, 250, 250)), r);
        }
    }
}
