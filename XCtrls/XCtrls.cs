/*
 * A Windows Forms button that paints itself. The mouse handlers only set two private flags and
 * call Invalidate, so each change repaints the button. OnPaint reads State, which ranks a disabled
 * button above a pushed one and a pushed one above a hovered one, and uses it to pick an image
 * with fallbacks. It then paints in layers: background, outer and inner borders, image, text and
 * an optional focus rectangle, so each layer covers the ones before it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace XCtrls
{
    #region Declarations

    /// <summary>
    /// Inactive is the first member, so it is the default value.
    /// </summary>
    public enum BtnState
    {
        Inactive,
        Normal,
        MouseOver,
        Pushed
    }

    public enum BtnAngle
    {
        Normal,
        // The text turned a quarter clockwise, as on the oscilloscope's side tab.
        Rotate
    }

    #endregion

    /// <summary>
    /// A button that paints itself: background, outer and inner borders, the image of its state
    /// and its text, which TextAngle may turn a quarter.
    /// </summary>
    public class BitmapButton : Button
    {
        /// <summary>
        /// Set on mouse enter and cleared on leave. OnPaint reads it directly for the inner border
        /// colour, so the hover colour shows even when the button is disabled.
        /// </summary>
        private bool _mouseover;
        /// <summary>
        /// True only while the left button is held after pressing on this control. Any mouse-up
        /// clears it.
        /// </summary>
        private bool _pushed;

        public Color BorderColor { get; set; } = Color.Black;
        public Color InnerBorderColor { get; set; } = Color.Gray;
        public Color InnerBorderColor_Focus { get; set; } = Color.LightBlue;
        public Color InnerBorderColor_MouseOver { get; set; } = Color.Gold;
        public Color ImageBorderColor { get; set; } = Color.Black;
        public bool ImageBorderEnabled { get; set; }
        public bool ImageDropShadow { get; set; }
        public bool FocusRectangleEnabled { get; set; }
        public bool OffsetPressedContent { get; set; }
        public bool StretchImage { get; set; }
        public bool TextDropShadow { get; set; }
        public BtnAngle TextAngle { get; set; }
        public Image ImageNormal { get; set; }
        public Image ImageFocused { get; set; }
        public Image ImageInactive { get; set; }
        public Image ImageMouseOver { get; set; }
        public Image ImagePressed { get; set; }

        /// <summary>
        /// Disabled wins over every other case, so a disabled button under the pointer still
        /// reports Inactive. Pushed wins over hover.
        /// </summary>
        private BtnState State
        {
            get
            {
                if (!Enabled)
                    return BtnState.Inactive;
                if (_pushed)
                    return BtnState.Pushed;
                if (_mouseover)
                    return BtnState.MouseOver;
                return BtnState.Normal;
            }
        }

        /// <summary>
        /// Tries the pressed or hover image first, then the focused image, then the inactive image,
        /// then ImageNormal, then the base Button.Image. It can return null. For example, a focused
        /// button that is pushed and has no ImagePressed gets ImageFocused.
        /// </summary>
        private Image StateImage(BtnState state)
        {
            Image image = null;
            if (state == BtnState.Pushed)
                image = ImagePressed;
            else if (state == BtnState.MouseOver)
                image = ImageMouseOver;
            if (image == null && Focused)
                image = ImageFocused;
            if (image == null && state == BtnState.Inactive)
                image = ImageInactive;
            if (image == null)
                image = ImageNormal;
            return image ?? Image;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _mouseover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _mouseover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pushed look. A press with any other button sets the
            // flag to false.
            _pushed = e.Button == MouseButtons.Left;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pushed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            BtnState state = State;
            // Image and text move a pixel down and right while pushed.
            int offset = (OffsetPressedContent && state == BtnState.Pushed) ? 1 : 0;

            using (SolidBrush back = new SolidBrush(BackColor))
                g.FillRectangle(back, ClientRectangle);
            using (Pen outer = new Pen(BorderColor))
                g.DrawRectangle(outer, 0, 0, Width - 1, Height - 1);
            // Hover takes precedence over focus.
            Color inner = _mouseover ? InnerBorderColor_MouseOver : (Focused ? InnerBorderColor_Focus : InnerBorderColor);
            using (Pen pen = new Pen(inner))
                g.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);

            Image image = StateImage(state);
            if (image != null)
            {
                // When the image is centred, a 32x32 image on a 100x40 button lands at (34, 4). An
                // image larger than the button gets negative coordinates and is clipped.
                Rectangle place = StretchImage ? new Rectangle(2, 2, Width - 4, Height - 4)
                    : new Rectangle((Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
                place.Offset(offset, offset);
                // The translucent shadow is painted first, 2 px down and right, so the image
                // covers most of it.
                if (ImageDropShadow)
                    using (SolidBrush shadow = new SolidBrush(Color.FromArgb(96, Color.Black)))
                        g.FillRectangle(shadow, place.X + 2, place.Y + 2, place.Width, place.Height);
                g.DrawImage(image, place);
                if (ImageBorderEnabled)
                    using (Pen frame = new Pen(ImageBorderColor))
                        g.DrawRectangle(frame, place);
            }

            // ContentAlignment holds one bit per place: left 0x111, centre 0x222, right 0x444, and
            // top below 0x10, middle below 0x100, bottom above.
            int align = (int)TextAlign;
            StringFormat format = new StringFormat();
            // MiddleRight (0x40) matches neither the left nor the centre mask, so it gives Far.
            // Being at least 0x10 and below 0x100, it gives a vertical Center.
            format.Alignment = (align & 0x111) != 0 ? StringAlignment.Near : ((align & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far);
            format.LineAlignment = align < 0x10 ? StringAlignment.Near : (align < 0x100 ? StringAlignment.Center : StringAlignment.Far);
            RectangleF textplace = new RectangleF(2 + offset, 2 + offset, Width - 4, Height - 4);
            // Saving the state here lets Restore undo the rotation before the focus rectangle is
            // drawn.
            GraphicsState saved = g.Save();
            if (TextAngle == BtnAngle.Rotate)
            {
                // Turned a quarter clockwise, the text runs down the button.
                g.TranslateTransform(Width, 0);
                // After the translate and the rotate, a point (x, y) lands at (Width - y, x). The
                // layout rectangle therefore swaps width and height, and it subtracts the offset
                // from y, because a smaller y moves the text right on screen.
                g.RotateTransform(90);
                textplace = new RectangleF(2 + offset, 2 - offset, Height - 4, Width - 4);
            }
            // The shadow is drawn one pixel down and right in the current, possibly rotated,
            // frame, before the real text.
            if (TextDropShadow)
                using (SolidBrush shadow = new SolidBrush(Color.FromArgb(96, Color.Black)))
                    g.DrawString(Text, Font, shadow, new RectangleF(textplace.X + 1, textplace.Y + 1, textplace.Width, textplace.Height), format);
            using (SolidBrush text = new SolidBrush(ForeColor))
                g.DrawString(Text, Font, text, textplace, format);
            g.Restore(saved);
            format.Dispose();

            // The focus rectangle is drawn in unrotated coordinates, inset 3 px, just inside the
            // inner border.
            if (FocusRectangleEnabled && Focused)
                ControlPaint.DrawFocusRectangle(g, new Rectangle(3, 3, Width - 6, Height - 6));
        }
    }




}
