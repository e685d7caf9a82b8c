/*
 * An owner-drawn list box in which each entry carries its own text, colours and font style.
 * OnDrawItem looks up the item at the index being painted, hands the painting to that item's
 * DrawItem along with the list's font, and then adds a focus rectangle when ShowFocusRectangle is
 * set. A mouse press first selects the row under the pointer and only then runs the base handling.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace SharpBoy
{
	public class ExtListBox : ListBox
	{
		bool _showfocusrect;

		public ExtListBox() : base()
		{
			InitializeComponent();
		}

		[Description("If this setting is \"true\", the focus rectangle will be drawn around a selected item")]
		[DefaultValue(false)]
		[Category("Appearance")]

		public bool ShowFocusRectangle
		{
			get
			{
				return(_showfocusrect);
			}
			set
			{
				_showfocusrect = value;
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// A list box with no items can still ask for a paint with index -1, so both checks
			// keep the lookup below in range.
			if (this.Items.Count > 0 && e.Index != -1)
			{
				// Every entry in Items must be an ExtListBoxItem, because any other object makes
				// this cast throw.
				ExtListBoxItem LBItem = (ExtListBoxItem)this.Items[e.Index];
				LBItem.DrawItem(e, this.Font);

				if (_showfocusrect)
				{
					e.DrawFocusRectangle();
				}
			}
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.Items.Count > 0)
			{
				// IndexFromPoint gives -1 for a click below the last row, which clears the
				// selection. With no items, neither this nor the base handling runs.
				this.SelectedIndex = this.IndexFromPoint(e.Location);
				base.OnMouseDown (e);
			}
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Size = new System.Drawing.Size(10, 10);
			this.DoubleBuffered = true;
			this.ResumeLayout(false);
		}
	}

	internal class ExtListBoxItem
	{
		/// <summary>
		/// Held for callers only, because DrawItem never reads it.
		/// </summary>
		private int _id;
        private string _text;
        private Color _forecolor;
        private Color _backcolor;
        private FontStyle _fontstyle;

		public int ID
		{
			get{ return(_id);}
			set{_id=value;}
		}

		public ExtListBoxItem(int id, string text)
		{
			this._id = id;
			this._text = text;
			this._forecolor = SystemColors.WindowText;
			this._backcolor = SystemColors.Window;
			this._fontstyle = FontStyle.Regular;
		}
		/// <summary>
		/// Each shorter constructor fills in what it lacks with the system window text colour, the
		/// window background colour and a regular style.
		/// </summary>
		public ExtListBoxItem(int id, string text, Color forecolor)
		{
			this._id = id;
			this._text = text;
			this._forecolor = forecolor;
			this._backcolor = SystemColors.Window;
			this._fontstyle = FontStyle.Regular;
		}
		public ExtListBoxItem(int id, string text, Color forecolor, Color backcolor)
		{
			this._id = id;
			this._text = text;
			this._forecolor = forecolor;
			this._backcolor = backcolor;
			this._fontstyle = FontStyle.Regular;
		}
		public ExtListBoxItem(int id, string text, Color forecolor, Color backcolor, FontStyle fontstyle)
		{
			this._id = id;
			this._text = text;
			this._forecolor = forecolor;
			this._backcolor = backcolor;
			this._fontstyle = fontstyle;
		}
		
		public string Text
		{
			get{ return(_text);}
			set{_text=value;}
		}
		public Color ForeColor
		{
			get{return(_forecolor);}
			set{_forecolor=value;}
		}
		public Color BackColor
		{
			get{return(_backcolor);}
			set{_backcolor=value;}
		}
		public FontStyle FontStyle
		{
			get{return(_fontstyle);}
			set{_fontstyle=value;}
		}

		public void DrawItem(DrawItemEventArgs e, Font font)
		{
			// A new font is derived per draw so each item can use its own style, and is released
			// after it. Selected rows use system highlight colours and ignore the item's colours.
			using (Font LBIFont = new Font(font, this.FontStyle))
			using (SolidBrush Back = new SolidBrush(this.BackColor), Fore = new SolidBrush(this.ForeColor))
			{
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight , e.Bounds);
					e.Graphics.DrawString(this.Text, LBIFont, SystemBrushes.Window , e.Bounds.X , e.Bounds.Y );
				}
				else
				{
					e.Graphics.FillRectangle(Back, e.Bounds);
					e.Graphics.DrawString(this.Text, LBIFont, Fore, e.Bounds.X, e.Bounds.Y);
				}
			}
		}
	}
}
