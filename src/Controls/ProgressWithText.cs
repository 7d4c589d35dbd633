/*
 * Paints its own bar and caption in OnPaint. Each property setter stores its value and calls
 * Invalidate, so the change appears on the next paint. With RightToLeft set to Yes, the fill grows
 * from the right and the caption is right-aligned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace progressBar
{
    /// <summary>
    /// A progress bar of BarHeight pixels at the top of the control, with the Information text
    /// under it while ShowInformation is true.
    /// </summary>
    public class ProgressWithText : UserControl
    {
        private int _Value;
        private int _BarHeight = 10;
        private string _Information = "";
        private bool _ShowInformation = true;

        public ProgressWithText()
        {
            // Painting to an off-screen buffer keeps the frequent repaints from flickering.
            DoubleBuffered = true;
        }

        /// <summary>
        /// The progress, from 0 to 100.
        /// </summary>
        public int Value
        {
            get { return _Value; }
            // Out-of-range values are clamped rather than rejected: 150 becomes 100 and -5 becomes
            // 0.
            set { _Value = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        public int BarHeight
        {
            get { return _BarHeight; }
            set { _BarHeight = value; Invalidate(); }
        }

        public string Information
        {
            get { return _Information; }
            set { _Information = value ?? ""; Invalidate(); }
        }

        public bool ShowInformation
        {
            get { return _ShowInformation; }
            set { _ShowInformation = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A BarHeight taller than the control is cut to the control's height.
            int barHeight = Math.Min(BarHeight, ClientSize.Height);
            // One pixel less each way, because DrawRectangle's outline covers width plus one
            // pixels.
            Rectangle bar = new Rectangle(0, 0, ClientSize.Width - 1, barHeight - 1);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, bar);
            // Integer math: at 200 pixels wide, bar.Width is 199, so Value 50 fills 199*50/100 =
            // 99 pixels; in right-to-left the fill then starts at X = 199 - 99 = 100.
            Rectangle done = new Rectangle(0, 0, bar.Width * Value / 100, barHeight - 1);
            if (RightToLeft == RightToLeft.Yes)
                done.X = bar.Width - done.Width;
            e.Graphics.FillRectangle(SystemBrushes.Highlight, done);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, bar);

            if (ShowInformation)
            {
                // The caption starts 4 pixels below the bar and takes the rest of the height.
                Rectangle text = new Rectangle(0, barHeight + 4, ClientSize.Width, ClientSize.Height - barHeight - 4);
                TextFormatFlags flags = RightToLeft == RightToLeft.Yes ? TextFormatFlags.Right | TextFormatFlags.RightToLeft : TextFormatFlags.Left;
                TextRenderer.DrawText(e.Graphics, Information, Font, text, ForeColor, flags);
            }
        }
    }
}
