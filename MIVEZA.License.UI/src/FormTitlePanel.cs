/*
 * A white panel docked to the top of its parent. On every paint it draws a one-pixel ControlDark
 * line along its bottom edge. When DrawLinearBackground is set, it also fills a vertical
 * ControlLightLight-to-ControlLight gradient above that line. The flag is read only during
 * painting, so a change shows at the next repaint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MIVEZA.License.UI
{
#pragma warning disable S2214, S110
    [System.Diagnostics.DebuggerStepThrough()]
    public sealed class FormTitlePanel : Panel
    {
        public FormTitlePanel()
        {
            BackColor = Color.White;
            Dock = DockStyle.Top;
            DrawLinearBackground = false;
        }

        /// <summary>
        /// Hidden from the designer's property grid, so it can only be set in code; it is false
        /// from the constructor.
        /// </summary>
        [Browsable(false)] public bool DrawLinearBackground { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (SolidBrush brush = new SolidBrush(SystemColors.ControlDark))
            {
                int mX1 = 0;
                // The line sits on the last visible row: with a client height of 40 it runs along
                // y = 39 from x = 0 to the full width.
                int mY1 = ClientSize.Height - 1;
                int mX2 = ClientSize.Width;
                int mY2 = mY1;
                using (Pen pen = new Pen(brush, 1))
                {
                    Point mLineStart = new Point(mX1, mY1);
                    Point mLineEnd = new Point(mX2, mY2);
                    e.Graphics.DrawLine(pen, mLineStart, mLineEnd);
                }
            }

            if (DrawLinearBackground)
            {
                // The rectangle stops one row short of the bottom, so the fill painted after the
                // line leaves it visible; with height 40 it covers rows 0 to 38.
                Rectangle rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - 1);
                using (LinearGradientBrush brush2 = new LinearGradientBrush(rect, SystemColors.ControlLightLight, SystemColors.ControlLight, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush2, rect);
                    brush2.Dispose();
                }
            }
        }
    }
}
