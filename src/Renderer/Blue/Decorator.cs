/*
 * Paints the blue look for a control: the constructor picks its font, the glyph methods draw 16x16
 * arrow, close and drop-down bitmaps, and the paint methods fill backgrounds and borders for each
 * PaintType state. All drawing takes its colors from the one BaseColorTable given at construction.
 * PaintGradientBack and PaintGradientBorder both pick colors from the state and then draw on the
 * graphics of the PaintEventArgs they receive; they draw no text. Subclasses read the same table
 * through ColorTable and reuse DrawText's alignment-to-flags mapping.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Basis.Windows.Forms.Renderer.Blue
{
	/// <summary>
	/// Summary description for Decorator.
	/// </summary>
	internal class Decorator: Basis.Windows.Forms.Renderer.Decorator
	{
		#region Internal Variables
		/// <summary>
		/// Color source for every glyph and paint method here; it is set once in the constructor
		/// and never replaced.
		/// </summary>
		private BaseColorTable _ColorTable;
		#endregion

		#region Constructor
		public Decorator(Control control, BaseColorTable colorTable) :
			base(control)
		{
			_ColorTable = colorTable;
			// A Font asked for a family that is not installed comes back with a different family,
			// so comparing Name shows whether Segoe UI was really found; if not, the control falls
			// back to Tahoma at the same 8.25 point size.
			control.Font = new Font("Segoe UI", 8.25F);
			if (control.Font.Name != "Segoe UI")
				control.Font = new Font("Tahoma", 8.25F);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gives subclasses read access to the table passed to the constructor.
		/// </summary>
		protected BaseColorTable ColorTable
		{
			get
			{
				return _ColorTable;
			}
		}
		#endregion

		#region Glyph Management
		public override Image GetExpandGlyph(ExpandButtonGlyphTypes type)
		{
			// Each call builds a new bitmap that the caller owns.
			Bitmap bitmap = new Bitmap(16, 16);
			using (Pen pen = new Pen(_ColorTable.ActiveWindowFrameBorder, 0.1f))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Each chevron is drawn as two one-pixel passes side by side, so its arms are two
				// pixels thick; the first chevron spans rows 5 to 8 and points down.
				g.DrawLine(pen, 5, 5, 8, 8);
				g.DrawLine(pen, 6, 5, 8, 7);
				g.DrawLine(pen, 10, 5, 9, 6);
				g.DrawLine(pen, 11, 5, 9, 7);

				// The second chevron is the same shape moved down four pixels, to rows 9 to 12.
				g.DrawLine(pen, 5, 9, 8, 12);
				g.DrawLine(pen, 6, 9, 8, 11);
				g.DrawLine(pen, 10, 9, 9, 10);
				g.DrawLine(pen, 11, 9, 9, 11);

				// The glyph is drawn pointing down, so Down needs no change; Up flips it
				// vertically, Left turns it 90 degrees clockwise, and Right does the same and then
				// mirrors it horizontally.
				switch (type)
				{
					case ExpandButtonGlyphTypes.Up:
						bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
						break;
					case ExpandButtonGlyphTypes.Left:
						bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
						break;
					case ExpandButtonGlyphTypes.Right:
						bitmap.RotateFlip(RotateFlipType.Rotate90FlipX);
						break;
					case ExpandButtonGlyphTypes.Down:
					default:
						break;
				}
			}
			return bitmap;
		}

		/// <summary>
		/// Each call builds a new 16x16 bitmap with an anti-aliased two-pixel X from (5,5) to
		/// (12,12).
		/// </summary>
		public override Image GetCloseGlyph()
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen pen = new Pen(_ColorTable.ActiveWindowFrameBorder, 2f))
				{
					g.DrawLine(pen, 5, 5, 12, 12);
					g.DrawLine(pen, 5, 12, 12, 5);
				}
			}
			return bitmap;
		}

		private Image[] _DropDownGlyphs;
		/// <summary>
		/// The images are built once on first call and cached for the life of the decorator, so
		/// later color table changes do not affect them. The array has three slots but only Normal
		/// and NormalWithUnvisible are filled; the result is indexed directly by the enum value.
		/// </summary>
		public override Image GetDropDownGlyph(DropDownGlyps glyph)
		{
			// The same Image objects are handed out on every later call, so a caller that disposes
			// one breaks later calls; an enum value of 3 or more throws IndexOutOfRangeException.
			if (_DropDownGlyphs == null)
			{
				_DropDownGlyphs = new Image[3];
				Point point = new Point(8, 8);
				// With the centre at (8,8) the triangle is (5,8), (12,8), (8,12), a downward arrow
				// in the lower half of the bitmap.
				Point[] polygon = new Point[]
					{
						new Point(point.X - 3, point.Y),
						new Point(point.X + 4, point.Y),
						new Point(point.X, point.Y + 4),
					};

				//No Frame
				Bitmap bitmap = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					using (SolidBrush brush = new SolidBrush(_ColorTable.ActiveWindowFrameBorder))
					{
						g.FillPolygon(brush, polygon);
					}
				}
				_DropDownGlyphs[(int)DropDownGlyps.Normal] = bitmap;

				//Frame
				bitmap = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					using (Pen pen = new Pen(_ColorTable.ActiveWindowFrameBorder))
					{
						// The framed variant adds a two-pixel bar on rows 4 and 5, from x 5 to 11,
						// above the same triangle.
						g.DrawLine(pen, point.X - 3, point.Y - 3, point.X + 3, point.Y - 3);
						g.DrawLine(pen, point.X - 3, point.Y - 4, point.X + 3, point.Y - 4);
					}
					using (SolidBrush brush = new SolidBrush(_ColorTable.ActiveWindowFrameBorder))
					{
						g.FillPolygon(brush, polygon);
					}
				}
				_DropDownGlyphs[(int)DropDownGlyps.NormalWithUnvisible] = bitmap;
			}
			return _DropDownGlyphs[(int)glyph];
		}
		#endregion

		#region Paint
		/// <summary>
		/// The four colors make two bands: the brush blends the first pair from the top to
		/// paintRatio, then the second pair from paintRatio to the end. With angle 90, paintRatio
		/// 0.4 and a 20-pixel-high clip, rows 0 to 8 fade from topColorBegin to topColorEnd, the
		/// color jumps to bottomColorBegin at row 8 and fades to bottomColorEnd at row 20.
		/// </summary>
		private void PaintGradient(PaintEventArgs e, Color topColorBegin, Color topColorEnd, Color bottomColorBegin, Color bottomColorEnd, float angle, float paintRatio)
		{
			Color[] color = new Color[] { topColorBegin, topColorEnd, bottomColorBegin, bottomColorEnd };
			// The caller's rendering settings are saved so they can be put back after the fill.
			InterpolationMode previousInterpolationMode = e.Graphics.InterpolationMode;
			CompositingQuality previousCompositingQuality = e.Graphics.CompositingQuality;
			SmoothingMode previousSmoothingMode = e.Graphics.SmoothingMode;
			System.Drawing.Text.TextRenderingHint previousTextRenderingHint = e.Graphics.TextRenderingHint;

			// The fill area starts one pixel left of the clip and is one pixel wider, so its right
			// edge stays where the clip's right edge is.
			Rectangle clipRectangle = new Rectangle(e.ClipRectangle.Left - 1,
				e.ClipRectangle.Top,
				e.ClipRectangle.Width + 1,
				e.ClipRectangle.Height);

			Graphics graphics = e.Graphics;

			// LinearGradientBrush cannot be built from a rectangle with zero width or height. This
			// return comes before any setting is changed, so there is nothing to restore.
			if (e.ClipRectangle.Width == 0 || e.ClipRectangle.Height == 0)
				return;

			graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			ColorBlend blend = new ColorBlend();
			blend.Colors = color;
			// Listing paintRatio twice gives a hard step there instead of a smooth blend between
			// the two bands.
			blend.Positions = new float[] { 0, paintRatio, paintRatio, 1 };
			using (LinearGradientBrush brGrad = new LinearGradientBrush(
				clipRectangle,
				topColorBegin,
				bottomColorEnd,
				angle))
			{
				brGrad.InterpolationColors = blend;
				graphics.FillRectangle(brGrad, clipRectangle);
			}
			graphics.InterpolationMode = previousInterpolationMode;
			graphics.CompositingQuality = previousCompositingQuality;
			graphics.SmoothingMode = previousSmoothingMode;
			graphics.TextRenderingHint = previousTextRenderingHint;
		}

		/// <summary>
		/// PaintGradientBack
		/// </summary>
		public void PaintGradientBack(PaintEventArgs e, PaintType paintType)
		{
			// The Normal colors are the defaults, and Disabled also keeps them; only the states in
			// the switch replace them.
			Color ButtonGradientBegin = _ColorTable.ButtonGradientBegin;
			Color ButtonGradientMiddleBegin = _ColorTable.ButtonGradientMiddleBegin;
			Color ButtonGradientMiddleEnd = _ColorTable.ButtonGradientMiddleEnd;
			Color ButtonGradientEnd = _ColorTable.ButtonGradientEnd;

			if (e.ClipRectangle.IsEmpty)
				return;

			switch (paintType)
			{
				case PaintType.MouseOver:
					ButtonGradientBegin = _ColorTable.ButtonHoverBegin;
					ButtonGradientMiddleBegin = _ColorTable.ButtonHoverMiddleBegin;
					ButtonGradientMiddleEnd = _ColorTable.ButtonHoverMiddleEnd;
					ButtonGradientEnd = _ColorTable.ButtonHoverEnd;
					break;
				case PaintType.Selected:
					ButtonGradientBegin = _ColorTable.ButtonSelectedGradientBegin;
					ButtonGradientMiddleBegin = _ColorTable.ButtonSelectedGradientMiddleBegin;
					ButtonGradientMiddleEnd = _ColorTable.ButtonSelectedGradientMiddleEnd;
					ButtonGradientEnd = _ColorTable.ButtonSelectedGradientEnd;
					break;
				case PaintType.MouseOverSelected:
					ButtonGradientBegin = _ColorTable.ButtonHoverSelectedBegin;
					ButtonGradientMiddleBegin = _ColorTable.ButtonHoverSelectedMiddleBegin;
					ButtonGradientMiddleEnd = _ColorTable.ButtonHoverSelectedMiddleEnd;
					ButtonGradientEnd = _ColorTable.ButtonHoverSelectedBegin;
					break;
				case PaintType.Pressed:
					ButtonGradientBegin = _ColorTable.ButtonPressedGradientBegin;
					ButtonGradientMiddleBegin = _ColorTable.ButtonPressedGradientMiddleBegin;
					ButtonGradientMiddleEnd = _ColorTable.ButtonPressedGradientMiddleEnd;
					ButtonGradientEnd = _ColorTable.ButtonPressedGradientEnd;
					break;
			}

			// A 90-degree angle runs the gradient top to bottom, and 0.4 places the step between
			// the two bands at 40% of the height.
			PaintGradient(e,
				ButtonGradientBegin,
				ButtonGradientMiddleBegin,
				ButtonGradientMiddleEnd,
				ButtonGradientEnd,
				90,
				0.4f);

			// Pressed adds a two-pixel shadow along the top, fading from GrayText at alpha 100 to
			// transparent. It also adds two vertical highlight lines whose blend goes from
			// transparent to white and back, so they fade out at both ends.
			if (paintType == PaintType.Pressed)
			{
				Rectangle rectangle = new Rectangle(e.ClipRectangle.Location, new Size(e.ClipRectangle.Width, 2));
				using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(100, SystemColors.GrayText), Color.FromArgb(0, 0, 0, 0), 90))
				{
					e.Graphics.FillRectangle(brush, rectangle);
				}

				using (LinearGradientBrush brush = new LinearGradientBrush(e.ClipRectangle,
					Color.FromArgb(255, 255, 255),
					Color.FromArgb(0, 255, 255, 255),
					90f))
				{
					var blend = new ColorBlend();
					blend.Colors = new Color[]
					{
						Color.FromArgb(0,0,0,0),
						Color.FromArgb(255,255,255,255),
						Color.FromArgb(0,0,0,0),
					};
					blend.Positions = new Single[]
					{
						0f,0.5f,1,
					};
					brush.InterpolationColors = blend;
					using (Pen p = new Pen(brush, 0.1F))
					{
						// These lines sit at x 0 and Width - 1 and run from y 4 to Height - 4,
						// measured in the clip rectangle's size.
						e.Graphics.DrawLine(p,
							0,
							4,
							0,
							e.ClipRectangle.Height - 4);
						e.Graphics.DrawLine(p,
							e.ClipRectangle.Width - 1,
							4,
							e.ClipRectangle.Width - 1,
							e.ClipRectangle.Height - 4);
					}
				}
			}

			//Paint GrayShadow Over
			if (paintType == PaintType.Disabled)
			{
				// The disabled overlay is drawn last, so it dims the gradient already painted at
				// alpha 50.
				using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(50, _ColorTable.SystemButtonPushed)))
				{
					e.Graphics.FillRectangle(shadowBrush, e.ClipRectangle);
				}
			}
		}

		public void PaintGradientBorder(PaintEventArgs e, PaintType paintType)
		{
			// As in PaintGradientBack, Normal and Disabled keep these default border colors.
			Color ButtonBorderBegin = _ColorTable.ButtonBorder;
			Color ButtonBorderEnd = _ColorTable.ButtonBorderEnd;

			if (e.ClipRectangle.IsEmpty)
				return;

			switch (paintType)
			{
				case PaintType.MouseOver:
					ButtonBorderBegin = _ColorTable.ButtonHoverBorder;
					ButtonBorderEnd = _ColorTable.ButtonHoverBorderEnd;
					break;
				case PaintType.Selected:
					ButtonBorderBegin = _ColorTable.ButtonSelectedBorder;
					ButtonBorderEnd = _ColorTable.ButtonSelectedBorderEnd;
					break;
				case PaintType.MouseOverSelected:
					ButtonBorderBegin = _ColorTable.ButtonHoverSelectedBorder;
					ButtonBorderEnd = _ColorTable.ButtonHoverSelectedBorderEnd;
					break;
				case PaintType.Pressed:
					ButtonBorderBegin = _ColorTable.ButtonPressedBorder;
					ButtonBorderEnd = _ColorTable.ButtonPressedBorderEnd;
					break;
			}

			//Get a copy of current clip, and set a new clip
			Region region = e.Graphics.Clip;
			// Excluding the rectangle inset by one pixel leaves only a one-pixel ring open. The
			// full-size gradient fill therefore paints just the border, for example the ring
			// around (1,1,22,20) in a 24x22 clip.
			Rectangle rectangle = new Rectangle(e.ClipRectangle.Left,
				e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height);
			Rectangle exRect = new Rectangle(e.ClipRectangle.Left + 1,
				e.ClipRectangle.Top + 1,
				e.ClipRectangle.Width - 2,
				e.ClipRectangle.Height - 2);
			// Exclude the middle of the new clip. set the DrawingClip
			e.Graphics.ExcludeClip(exRect);
			using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, ButtonBorderBegin, ButtonBorderEnd, 90F))
			{
				e.Graphics.FillRectangle(brush, rectangle);
			}

			//Restore DrawingClip
			e.Graphics.Clip = region;

			// Only Normal and Selected skip the highlight, so Disabled also gets it here.
			switch (paintType)
			{
				case PaintType.Normal:
				case PaintType.Selected:
					//No Extra for now
					break;
				default:
					//Highlight
					using (LinearGradientBrush brush = new LinearGradientBrush(e.ClipRectangle,
						Color.FromArgb(255, 255, 255),
						Color.FromArgb(0, 255, 255, 255),
						90f))
					{
						var blend = new ColorBlend();
						blend.Colors = new Color[]
						{
							Color.FromArgb(0,0,0,0),
							Color.FromArgb(255,255,255,255),
							Color.FromArgb(0,0,0,0),
						};
						blend.Positions = new Single[]{ 0f, 0.5f, 1};
						brush.InterpolationColors = blend;
						using (Pen p = new Pen(brush, 0.1F))
						{
							// For a 24x22 clip at the origin the two faded lines fall at x 1 and x
							// 22, from y 4 to 18, just inside the border ring.
							e.Graphics.DrawLine(p,
								e.ClipRectangle.Left + 1,
								e.ClipRectangle.Top + 4,
								e.ClipRectangle.Left + 1,
								e.ClipRectangle.Height - 4);
							e.Graphics.DrawLine(p,
								e.ClipRectangle.Width - 2,
								e.ClipRectangle.Top + 4,
								e.ClipRectangle.Width - 2,
								e.ClipRectangle.Height - 4);
						}
					}
					break;
			}

		}
		#endregion

		protected override void DrawText(Graphics g, Rectangle rectangle, System.Drawing.ContentAlignment alignment, Color foreColor)
		{
			TextFormatFlags flags;
			// Left and Top need no flag of their own because they are the zero defaults of
			// TextFormatFlags. Every branch adds WordEllipsis, and adds RightToLeft when the
			// control's RightToLeft is Yes.
			ContentAlignment textAlign = GetAdjustedTextAlignment(alignment);
			if (textAlign == ContentAlignment.TopLeft)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.MiddleLeft)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.BottomLeft)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Bottom | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Bottom | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.TopCenter)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.MiddleCenter)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.BottomCenter)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.TopRight)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.MiddleRight)
			{
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
			}
			else
			{
				// Reached for BottomRight and for any value not matched above.
				if (Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
			}

			// A disabled control uses the table's disabled editor color instead of foreColor.
			TextRenderer.DrawText(g, Control.Text, Control.Font, rectangle, Control.Enabled ? foreColor : this.ColorTable.EditorForeColorDisabled, flags);
		}

		#region Internal Enums
		/// <summary>
		/// Normal is the default in both paint methods. Disabled changes only the overlay in
		/// PaintGradientBack and the highlight in PaintGradientBorder.
		/// </summary>
		public enum PaintType
		{
			Normal,
			MouseOver,
			Selected,
			Pressed,
			MouseOverSelected,
			Disabled,
		}
		#endregion
	}
}
