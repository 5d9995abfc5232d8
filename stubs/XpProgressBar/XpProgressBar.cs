// Stand-in for Framework.Controls.XpProgressBar (drawn progress bar, not served): a control that
// draws a bar from PositionMin to PositionMax with its Text inside; only the members the program sets.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Framework.Controls
{
    public class XpProgressBar : Control
    {
        private int position;
        private int positionMin;
        private int positionMax = 100;
        private Color colorBackGround = SystemColors.Window;
        private Color colorBarBorder = SystemColors.Highlight;
        private Color colorBarCenter = SystemColors.Highlight;
        private Color colorText = SystemColors.ControlText;

        public XpProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public int Position { get { return position; } set { position = value; Invalidate(); } }

        public int PositionMin { get { return positionMin; } set { positionMin = value; Invalidate(); } }

        public int PositionMax { get { return positionMax; } set { positionMax = value; Invalidate(); } }

        public Color ColorBackGround { get { return colorBackGround; } set { colorBackGround = value; Invalidate(); } }

        public Color ColorBarBorder { get { return colorBarBorder; } set { colorBarBorder = value; Invalidate(); } }

        public Color ColorBarCenter { get { return colorBarCenter; } set { colorBarCenter = value; Invalidate(); } }

        public Color ColorText { get { return colorText; } set { colorText = value; Invalidate(); } }

        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (SolidBrush back = new SolidBrush(colorBackGround))
            {
                e.Graphics.FillRectangle(back, ClientRectangle);
            }

            // Anteil des Balkens, auf PositionMin..PositionMax begrenzt
            int range = positionMax - positionMin;
            int pos = Math.Max(positionMin, Math.Min(positionMax, position)) - positionMin;
            int barWidth = range > 0 ? (int)((long)(Width - 2) * pos / range) : 0;
            if (barWidth > 0 && Height > 2)
            {
                Rectangle bar = new Rectangle(1, 1, barWidth, Height - 2);
                using (LinearGradientBrush brush = new LinearGradientBrush(bar, colorBarBorder, colorBarBorder, LinearGradientMode.Vertical))
                {
                    ColorBlend blend = new ColorBlend();
                    blend.Colors = new Color[] { colorBarBorder, colorBarCenter, colorBarBorder };
                    blend.Positions = new float[] { 0f, 0.5f, 1f };
                    brush.InterpolationColors = blend;
                    e.Graphics.FillRectangle(brush, bar);
                }
            }

            using (Pen border = new Pen(colorBarBorder))
            {
                e.Graphics.DrawRectangle(border, rect);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, colorText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
