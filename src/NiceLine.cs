/*
 * Draws a separator line with an etched look that a caption can break. Each appearance setter
 * stores its value and invalidates, so OnPaint rebuilds the whole picture from the current
 * properties. OnPaint takes the line's vertical offset from LineVerticalAlign and works out a gap
 * from TxtXBegin to TxtXEnd using the caption width, margin and padding. It then draws the line on
 * both sides of that gap and paints the caption over a filled background. OnResize, which a font
 * change also calls, fixes the control's thickness to fit the font height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

/** @file
  A CoolText-like custom control 
*/

namespace SharpBoy
{
    public enum LineVerticalAlign { Top, Middle, Bottom }
    public enum CaptionOrizontalAlign { Left, Center, Right }
    public enum LineOrientation { Horizontal, Vertical }

    [DefaultProperty("Caption")]
    [ToolboxBitmap(typeof(GroupBox))]
    public class NiceLine : UserControl
    {
        private System.ComponentModel.Container components;
        private string _Caption = ""; // Default to no text caption
        private int _CaptionMarginSpace = 16; // Default caption margin width of 16
        private int _CaptionPadding = 2; // Default padding for caption of 2
        private LineVerticalAlign _LineVerticalAlign = LineVerticalAlign.Middle;
        /// <summary>
        /// When no value is given this is Left, the enum's first member, which matches its
        /// DefaultValue attribute.
        /// </summary>
        private CaptionOrizontalAlign _CaptionOrizontalAlign;
        /// <summary>
        /// When no value is given this is Horizontal, the enum's first member, which matches its
        /// DefaultValue attribute.
        /// </summary>
        LineOrientation _LineOrientation;
        
        public NiceLine()
        {
            InitializeComponent();
        }

        [Description("The caption text displayed on the line. If the caption is \"\" (the default) the line is not broken")]
        [DefaultValue("")]
        [Category("Appearance")]
        public string Caption {
            get {
                return _Caption;
            }

            set { 
                _Caption = value;
                this.Invalidate();
            }
        }

        [Description("The distance in pixels form the control margin to caption text")]
        [DefaultValue(16)]
        [Category("Appearance")]
        public int CaptionMarginSpace {
            get {
                return _CaptionMarginSpace;
            }

            set { 
                _CaptionMarginSpace = value;
                this.Invalidate();
            }
        }

        [DefaultValue(2)]
        [Category("Appearance")]
        [Description("The space in pixels around text caption")]
        public int CaptionPadding {
            get {
                return _CaptionPadding;
            }

            set { 
                _CaptionPadding = value;
                this.Invalidate();
            }
        }

        [Description("The vertical alignment of the line within the space of the control")]
        [Category("Appearance")]
        [DefaultValue(LineVerticalAlign.Middle)]
        public LineVerticalAlign LineVerticalAlign {
            get {
                return _LineVerticalAlign;
            }

            set { 
                _LineVerticalAlign = value;
                this.Invalidate();
            }
        }

        [Description("Tell where the text caption is aligned in the control")]
        [DefaultValue(CaptionOrizontalAlign.Left)]
        [Category("Appearance")]
        public CaptionOrizontalAlign CaptionOrizontalAlign {
            get {
                return _CaptionOrizontalAlign;
            }

            set { 
                _CaptionOrizontalAlign = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(LineOrientation.Horizontal)]
        [Description("")]

        public LineOrientation LineOrientation { 
            get
            {
                return _LineOrientation;
            }
            set
            {
                _LineOrientation = value;
                this.Invalidate();
            }
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Setting Size here causes a resize that goes through OnResize, so a horizontal line ends
        /// up with a height of the font height plus two.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "NiceLine";
            this.Size = new System.Drawing.Size(100, Font.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int TmpYIntOffset, TxtWidth, TxtXBegin, TxtXEnd; // Temporary variable for offset (vertical align) for the line
            switch (this.LineVerticalAlign)
            {
                case LineVerticalAlign.Top:
                    TmpYIntOffset = 0;
                    break;
                case LineVerticalAlign.Middle:
                    // The decimal division keeps the half before Ceiling rounds it up. A height of
                    // 15 gives 8 - 1 = 7 and a height of 14 gives 7 - 1 = 6.
                    TmpYIntOffset = Convert.ToInt32(Math.Ceiling((decimal)this.Size.Height / 2)) - 1;
                    break;
                case LineVerticalAlign.Bottom:
                    // The light row is drawn one pixel below the offset, so it lands on row Height
                    // - 1, the last visible row.
                    TmpYIntOffset = this.Size.Height - 2;
                    break;
                default:
                    TmpYIntOffset = 0;
                    break;
            }

            // The width limit is the space left between the two margins, so a long caption is
            // measured as wrapped to fit inside it.
            SizeF TXTSize = e.Graphics.MeasureString(this.Caption, this.Font, this.Width - (CaptionMarginSpace * 2), StringFormat.GenericDefault);
            TxtWidth = System.Convert.ToInt32(TXTSize.Width); // Convert to convenient int
            // With no caption, begin and end are equal. The gap then has zero width and the line
            // looks unbroken.
            if (this.Caption == "" )
            {
				TxtXBegin = this.CaptionMarginSpace;
                TxtXEnd = this.CaptionMarginSpace;
			}
            else
            {
                switch (this.CaptionOrizontalAlign)
                {
                    case CaptionOrizontalAlign.Left:
                        TxtXBegin = this.CaptionMarginSpace;
                        // For example, with margin 16, padding 2 and a 50-pixel text, the gap runs
                        // from 16 to 16 + 4 + 50 = 70.
                        TxtXEnd = this.CaptionMarginSpace + (CaptionPadding * 2) + TxtWidth; // Add caption margin space plus the caption text width
                        break;
                    case CaptionOrizontalAlign.Center:
                        // For example, with a width of 100, a 40-pixel text and padding 2, the gap
                        // runs from 30 - 2 = 28 to 30 + 40 + 2 = 72.
                        TxtXBegin = ((this.Width - TxtWidth) / 2) - CaptionPadding;
                        TxtXEnd = ((this.Width - TxtWidth) / 2) + TxtWidth +  CaptionPadding;
                        break;
                    case CaptionOrizontalAlign.Right:
                        // For example, with a width of 200, margin 16, padding 2 and a 50-pixel
                        // text, the gap runs from 200 - 16 - 4 - 50 = 130 to 184.
                        TxtXBegin = this.Width - this.CaptionMarginSpace - (CaptionPadding * 2) - TxtWidth;
                        TxtXEnd = this.Width - CaptionMarginSpace;
                        break;
                    default:
                        TxtXBegin = this.CaptionMarginSpace;
                        TxtXEnd = this.CaptionMarginSpace;
                        break;
                }
            }
            if (_LineOrientation == LineOrientation.Horizontal)
            {
                // The dark pen draws a one-pixel tick down at the left edge and then the upper row
                // as far as the start of the gap.
                e.Graphics.DrawLines(SystemPens.ControlDark, new Point[] { 
                                                                                        new Point(0, TmpYIntOffset + 1), 
                                                                                        new Point(0, TmpYIntOffset), 
                                                                                        new Point(TxtXBegin, TmpYIntOffset) } 
                ); // Left | Top
                e.Graphics.DrawLines(SystemPens.ControlDark, 
                                                        new Point[] { new Point(TxtXEnd, TmpYIntOffset), new Point(this.Width, TmpYIntOffset) }
                ); // Right | Top
                // The light rows run one pixel below the dark ones, and this pairing gives the
                // etched look.
                e.Graphics.DrawLines(SystemPens.ControlLightLight,
                                                        new Point[] { new Point(0, TmpYIntOffset + 1), new Point(TxtXBegin, TmpYIntOffset + 1) } 
                ); //  Left| Bottom
                e.Graphics.DrawLines(SystemPens.ControlLightLight,
                                                        new Point[] { 
                                                            new Point(TxtXEnd, TmpYIntOffset + 1), 
                                                            new Point(this.Width, TmpYIntOffset + 1), 
                                                            new Point(this.Width, TmpYIntOffset) } 
                ); // Right | Bottom
            }
            else if (_LineOrientation == LineOrientation.Vertical)
            {
                // The vertical style ignores the vertical offset. It draws a two-pixel hatched pen
                // at x = TxtXBegin / 2, so with no caption and a margin of 16 the line sits at x =
                // 8.
                HatchBrush Brush = new HatchBrush(HatchStyle.Vertical, SystemColors.ControlLightLight, SystemColors.ControlDark);
                Pen pen = new Pen(Brush, 2);
                e.Graphics.DrawLine(pen, TxtXBegin / 2, 0, TxtXBegin / 2, ClientRectangle.Height);
                pen.Dispose();
                Brush.Dispose();
            }

            // Draw the text caption
            if (this.Caption == "" )
            {
				// With no caption, the line drawn above is the whole picture.
				return; 
			}
            else
            {
                // The brushes and the vertical format are released after the caption is drawn.
                using (SolidBrush Back = new SolidBrush(BackColor), Fore = new SolidBrush(this.ForeColor))
                using (StringFormat Vertical = new StringFormat(StringFormatFlags.DirectionVertical))
                switch (_LineOrientation)
                {
                    case LineOrientation.Horizontal:
                        // The caption always starts at y = 1 and is padded past TxtXBegin, and its
                        // filled background hides any line underneath.
                        e.Graphics.FillRectangle(Back, TxtXBegin + CaptionPadding, 1, e.Graphics.MeasureString(Caption, Font).Width, e.Graphics.MeasureString(Caption, Font).Height);
                        e.Graphics.DrawString(this.Caption, this.Font, Fore, TxtXBegin + CaptionPadding, 1);
                        break;
                    case LineOrientation.Vertical:
                        // Width and height swap places here, and TxtXBegin becomes a y position.
                        // The DirectionVertical format runs the text from top to bottom.
                        e.Graphics.FillRectangle(Back, 0, TxtXBegin + CaptionPadding, e.Graphics.MeasureString(Caption, Font).Height, e.Graphics.MeasureString(Caption, Font).Width);
                        e.Graphics.DrawString(this.Caption, this.Font, Fore, 0, TxtXBegin + CaptionPadding, Vertical);
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            switch (_LineOrientation)
            {
                case LineOrientation.Horizontal:
                    // The thickness is forced on every resize, so only the length can change: the
                    // height is the font height plus two here, and the width is the font height
                    // plus four for vertical. Setting it again with the same value raises no
                    // further resize.
                    this.Height = Font.Height + 2;
                    break;
                case LineOrientation.Vertical:
                    this.Width = Font.Height + 4;
                    break;
                default:
                    break;
            }

            this.Invalidate();
        }
        protected override void OnFontChanged(EventArgs e)
        {
            // The fixed thickness follows the new Font.Height before the base class raises
            // FontChanged.
            OnResize(e);
            base.OnFontChanged(e);
        }
    }
}
