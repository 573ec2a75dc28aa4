using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer
{
	/// <summary>
	/// A base decorator from which all control specific decorators inherit.
	/// </summary>
	class Decorator : IDisposable
	{
		// private member variables
		private Control _Control;
		/// <summary>
		/// Cache for the drop-down glyphs, built on the first request and indexed by the
		/// DropDownGlyps value. Later calls hand back the same Image instances, so callers must not
		/// dispose them.
		/// </summary>
		private Image[] _DropDownGlyphs;



		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="control">A control being decorated.</param>
		public Decorator(Control control)
		{
			_Control = control;
			// Replaces any designer-set font with the default system font family at 8.25 points,
			// so every decorated control starts from the same size. Subclasses that derive a font,
			// such as a bold one, build it from this font.
			_Control.Font = new Font(SystemFonts.DefaultFont.Name, 8.25f);
		}



		/// <summary>
		/// Intercepts _Controll message processing in order to add additional processing for _Control message.
		/// </summary>
		/// <param name="m">A Windows Message being processed.</param>
		/// <returns>true if further processing is unnecessary; otherwise, false.</returns>
		public virtual bool BeforeWndProc(ref Message m)
		{
			// Returning false lets the control continue its normal message processing, because the
			// base decorator adds nothing.
			return false;
		}

		/// <summary>
		/// Intercpts _Controll message processing in order to add additional processing for _Control message.
		/// </summary>
		/// <param name="m"></param>
		public virtual void AfterWndProc(ref Message m)
		{ }

		/// <summary>
		/// Intercepts _Controll painting in order to add additional processing for _Control message.
		/// </summary>
		/// <param name="e"></param>
		/// <returns>true if further painting is unnecessary; otherwise, false.</returns>
		public virtual bool BeforePaint(PaintEventArgs e)
		{
			// Returning false lets the control's own painting run, because the base decorator
			// draws nothing.
			return false;
		}

		/// <summary>
		/// Intercepts _Controll painting in order to add additional processing for _Control message.
		/// </summary>
		/// <param name="e"></param>
		public virtual void AfterPaint(PaintEventArgs e)
		{ }

		/// <summary>
		/// Intercepts _Controll background painting in order to add additional processing for _Control message.
		/// </summary>
		/// <param name="e"></param>
		/// <returns>true if further background painting is unnecessary; otherwise, false.</returns>
		public virtual bool BeforePaintBackground(PaintEventArgs e)
		{
			// Returning false keeps the control's own background painting.
			return false;
		}

		/// <summary>
		/// Intercepts _Controll background painting in order to add additional processing for _Control message.
		/// </summary>
		/// <param name="e"></param>
		public virtual void AfterPaintBackground(PaintEventArgs e)
		{ }

		/// <summary>
		/// Refreshes the decoration.
		/// </summary>
		public virtual void Refresh()
		{ }



		/// <summary>
		/// Gets an expand glyph.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public virtual Image GetExpandGlyph(ExpandButtonGlyphTypes type)
		{
			// A 16x17 bitmap holding two stacked chevrons that point down, on rows 5 to 8 and 10
			// to 13. Each chevron narrows from two 3-pixel strokes at x 5-7 and 10-12 to a 2-pixel
			// tip at x 8-9.
			Bitmap glyph = new Bitmap(16, 17);
			using (Pen pen = new Pen(Color.FromArgb(255, 0, 0, 0)))
			using (Graphics g = Graphics.FromImage(glyph))
			{
				g.DrawLine(pen, 5, 5, 7, 5);
				g.DrawLine(pen, 10, 5, 12, 5);
				g.DrawLine(pen, 6, 6, 8, 6);
				g.DrawLine(pen, 9, 6, 11, 6);
				g.DrawLine(pen, 7, 7, 10, 7);
				g.DrawLine(pen, 8, 8, 9, 8);
				g.DrawLine(pen, 5, 10, 7, 10);
				g.DrawLine(pen, 10, 10, 12, 10);
				g.DrawLine(pen, 6, 11, 8, 11);
				g.DrawLine(pen, 9, 11, 11, 11);
				g.DrawLine(pen, 7, 12, 10, 12);
				g.DrawLine(pen, 8, 13, 9, 13);

				// Down, and any value not listed, keeps the drawn orientation. Rotate180FlipX is a
				// vertical flip, so Up points the chevrons upward. The left and right rotations
				// swap the size to 17x16.
				switch (type)
				{
					case ExpandButtonGlyphTypes.Up:
						glyph.RotateFlip(RotateFlipType.Rotate180FlipX);
						break;
					case ExpandButtonGlyphTypes.Left:
						glyph.RotateFlip(RotateFlipType.Rotate90FlipNone);
						break;
					case ExpandButtonGlyphTypes.Right:
						glyph.RotateFlip(RotateFlipType.Rotate90FlipX);
						break;
				}
			}
			return glyph;
		}

		/// <summary>
		/// Gets a close glyph.
		/// </summary>
		/// <returns></returns>
		public virtual Image GetCloseGlyph()
		{
			// Draw a glyph with 2 pixel line width.
			Bitmap glyph = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(glyph))
			{
				// Anti-aliasing smooths the diagonal 2-pixel strokes of the cross.
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen pen = new Pen(Color.FromArgb(255, 0, 0, 0), 2f))
				{
					// The cross runs from (5,5) to (12,12) and from (5,12) to (12,5), centred in
					// the 16x16 bitmap.
					g.DrawLine(pen, 5, 5, 12, 12);
					g.DrawLine(pen, 5, 12, 12, 5);
				}
			}
			return glyph;
		}

		/// <summary>
		/// Gets a combo box's drop-down button.
		/// </summary>
		/// <param name="glyph"></param>
		/// <returns></returns>
		public virtual Image GetDropDownGlyph(DropDownGlyps glyph)
		{
			// Built once per decorator instance, so every request after the first costs only an
			// array lookup.
			if (_DropDownGlyphs == null)
			{
				_DropDownGlyphs = new Image[3];
				// With the centre at (8,8), the arrow is (4,8), (13,8), (8,13): a downward
				// triangle whose base lies on row 8.
				Point center = new Point(8, 8);
				Point[] arrowPoints = new Point[] {
					new Point(center.X - 4, center.Y),
					new Point(center.X + 5, center.Y),
					new Point(center.X, center.Y + 5)
				};

				// Simple triangle facing down
				Bitmap triangle = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(triangle))
				{
					g.FillPolygon(Brushes.Black, arrowPoints);
				}
				_DropDownGlyphs[(int)DropDownGlyps.Normal] = triangle;


				// A triangle above a line, both facing down
				Bitmap triangleLine = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(triangleLine))
				{
					// Two lines at rows 5 and 4, spanning x 4 to 12, form a 2-pixel bar just above
					// the triangle's base.
					g.DrawLine(Pens.Black, center.X - 4, center.Y - 3, center.X + 4, center.Y - 3);
					g.DrawLine(Pens.Black, center.X - 4, center.Y - 4, center.X + 4, center.Y - 4);
					g.FillPolygon(Brushes.Black, arrowPoints);
				}
				_DropDownGlyphs[(int)DropDownGlyps.NormalWithUnvisible] = triangleLine;
			}
			// Return array item.
			return _DropDownGlyphs[(int)glyph];
		}

		/// <summary>
		/// Gets a points representing _Control rectangle.
		/// </summary>
		/// <param name="rectangle"></param>
		/// <returns></returns>
		protected Point[] GetPointsFromRectangle(Rectangle rectangle)
		{
			// Tries as hard as possible to use all pixels with in the region.
			return new Point[] {
				new Point(rectangle.X + 1, rectangle.Y),
				new Point(rectangle.Right - 2, rectangle.Y),

				new Point(rectangle.Right - 1, rectangle.Y + 1),
				new Point(rectangle.Right - 1, rectangle.Bottom - 2),

				new Point(rectangle.Right - 2, rectangle.Bottom - 1),
				new Point(rectangle.X + 1, rectangle.Bottom - 1),

				new Point(rectangle.X, rectangle.Bottom - 2),
				new Point(rectangle.X, rectangle.Y + 1)
			};
		}

		/// <summary>
		/// Gets a point in _Control.
		/// </summary>
		/// <param name="screenPoint"></param>
		/// <returns></returns>
		protected Point PointToWindow(Point screenPoint)
		{
			// Subtracts the control's Location, which is relative to its parent. The result is
			// client-relative only when the point is in that same parent coordinate space.
			return new Point(screenPoint.X - _Control.Location.X, screenPoint.Y - _Control.Location.Y);
		}

		/// <summary>
		/// Alpha blends source and destination colors.
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dest"></param>
		/// <param name="alpha"></param>
		/// <returns></returns>
		protected Color GetAlphaBlendedColor(Color src, Color dest, int alpha)
		{
			// Alpha = [0-255], Red = [0-255], Green = [0-255], Blue = [0-255]
			int red = (src.R * alpha + (255 - alpha) * dest.R) / 255;
			// Weighted mix per channel: alpha 255 gives src and alpha 0 gives dest. For example,
			// src 200, dest 100 and alpha 128 give (25600 + 12700) / 255 = 150, truncated by
			// integer division.
			int green = (src.G * alpha + (255 - alpha) * dest.G) / 255;
			int blue = (src.B * alpha + (255 - alpha) * dest.B) / 255;

			// The alpha channel is blended with the same weighting as the colour channels.
			return Color.FromArgb((src.A * alpha + (255 - alpha) * dest.A) / 255, red, green, blue);
		}

		/// <summary>
		/// Gets the alignment adjustment with respect to _Control's right to left property.
		/// </summary>
		/// <param name="textAlignment"></param>
		/// <returns></returns>
		protected virtual ContentAlignment GetAdjustedTextAlignment(ContentAlignment textAlignment)
		{
			ContentAlignment adjusted;
			// Only RightToLeft.No keeps the alignment as given. Both Yes and Inherit mirror left
			// and right, while the centre alignments always stay unchanged.
			if (_Control.RightToLeft == RightToLeft.No)
				adjusted = textAlignment;
			// Exchange the left and right alignments
			else if (textAlignment == ContentAlignment.BottomRight)
				adjusted = ContentAlignment.BottomLeft;
			else if (textAlignment == ContentAlignment.MiddleRight)
				adjusted = ContentAlignment.MiddleLeft;
			else if (textAlignment == ContentAlignment.TopRight)
				adjusted = ContentAlignment.TopLeft;
			else if (textAlignment == ContentAlignment.BottomLeft)
				adjusted = ContentAlignment.BottomRight;
			else if (textAlignment == ContentAlignment.MiddleLeft)
				adjusted = ContentAlignment.MiddleRight;
			else if (textAlignment == ContentAlignment.TopLeft)
				adjusted = ContentAlignment.TopRight;
			else
				adjusted = textAlignment;
			return adjusted;
		}

		/// <summary>
		/// Gets a value indicating whether visual style rendering is enabled.
		/// </summary>
		protected bool IsVisualStylesEnabled
		{
			// Both conditions are required: the OS must support visual styles and the application
			// must have them enabled.
			get { return System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported &&
							Application.RenderWithVisualStyles; }
		}

		/// <summary>
		/// Draws text in a grahic.
		/// </summary>
		/// <param name="g">The GraphicsObject to draw into.</param>
		/// <param name="rectangle">The bounding rectangle.</param>
		/// <param name="alignment">The text alignment.</param>
		/// <param name="foreColor">The text fore color.</param>
		protected virtual void DrawText(Graphics g, Rectangle rectangle, ContentAlignment alignment, Color foreColor)
		{
			// Determines text alignment with respect to _Control's right to left property.
			ContentAlignment textAlign = GetAdjustedTextAlignment(alignment);

			// Converts content alignment to text format flags.
			TextFormatFlags flags;
			// The alignment has already been mirrored. The RightToLeft flag is added only for
			// RightToLeft.Yes, and a disabled control is always drawn in GrayText whatever
			// foreColor is.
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
                // Covers BottomRight and any value not matched above.
                if (Control.RightToLeft == RightToLeft.Yes)
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
                else
                    flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
            }
            // Draws text.
            System.Windows.Forms.TextRenderer.DrawText(
				g,
				Control.Text,
				Control.Font,
				rectangle,
				Control.Enabled ? foreColor : SystemColors.GrayText,
				flags);
		}

		/// <summary>
		/// Gets _Control of the decoration.
		/// </summary>
		protected Control Control
		{
			get { return _Control; }
		}

        /// <summary>
        /// Releases the decoration.
        /// </summary>
        public virtual void Dispose()
        { }
	}
}
