/*
 * Paints an EmbedButton in the blue style: BeforePaint draws a glossy background over the whole
 * client area, a one-pixel line down the left edge, then the image and the text if present. Colors
 * come from the inherited color table and depend on the button's Enabled, IsPressed and IsHovered
 * state. The background and the text use client-rectangle paint arguments, so they cover the whole
 * button whatever area was invalidated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Basis.Windows.Forms.Renderer.Blue
{
	internal class EmbedButtonDecorator : Decorator
	{
		/// <summary>
		/// Set by the constructor and read by every paint step for size, state, image and text.
		/// </summary>
		EmbedButton _Control;
		public EmbedButtonDecorator(Control control, BaseColorTable colorTable) :
			base(control, colorTable)
		{
			// The control must be an EmbedButton; for any other control the cast gives null and
			// the next line throws NullReferenceException.
			this._Control = control as EmbedButton;
			_Control.FlatStyle = FlatStyle.Standard;
		}
		/// <summary>
		/// The image and text are drawn after the background so they appear on top of it. The
		/// method returns true once painting is done.
		/// </summary>
		public override bool BeforePaint(PaintEventArgs e)
		{
			// Using ClientRectangle instead of e.ClipRectangle makes the gradients and the ellipse
			// use the whole button's size, even when only part of it was invalidated.
			PaintEventArgs clientArgs = new PaintEventArgs(e.Graphics, _Control.ClientRectangle);
			//Paint Am ButtonBackground         
			PaintCommandBackground(clientArgs, _Control.Enabled, _Control.IsPressed, _Control.IsHovered);
			using (Pen pen = new Pen(this.ColorTable.ActiveWindowFrameBorder))
				e.Graphics.DrawLine(pen, 0, 0, 0, _Control.Height);

			//Paint Button
			if (_Control.Image != null)
				DrawImage(e);

			if (!String.IsNullOrEmpty(_Control.Text))
				DrawText(clientArgs);

			return true;
		}

		#region Painting Methods
		/// <summary>
		/// Paints background cover for buttons and menuItems.
		/// </summary>
		/// <param name="e">PaintEventArgs object for graphics</param>
		/// <param name="enabled">Describes whether element is enabled</param>
		/// <param name="pressed">Describes whether element is pressed</param>
		/// <param name="hovered">Describes whether element is hovered</param>
		private void PaintCommandBackground(PaintEventArgs e, bool enabled, bool pressed, bool hovered)
		{
			//Choose appropriate colors
			Color darkColor = ColorTable.EditorButtonGradientDark;
			Color highlightColor = Color.FromArgb(255, 255, 255, 255);

			// Pressed wins over hovered. A disabled button keeps the default dark color whatever
			// its pressed or hovered state, and gets the grey overlay at the end. The highlight is
			// opaque white in every case.
			if (enabled)
			{
				if (!pressed && hovered)
				{
					darkColor = ColorTable.EditorButtonActiveGradientDark;
					highlightColor = Color.FromArgb(255, 255, 255, 255);
				}
				else if (pressed)
				{
					darkColor = ColorTable.EditorButtonPressedGradientDark;
					highlightColor = Color.FromArgb(255, 255, 255, 255);
				}
			}


			Rectangle rect = e.ClipRectangle;
			// Both colors keep their own alpha, so these are the same colors as darkColor and
			// highlightColor.
			Color darkGradientColor = Color.FromArgb(darkColor.A, darkColor);
			Color lightGradientColor = Color.FromArgb(highlightColor.A, highlightColor);

			//Create brush
			using (LinearGradientBrush gradientBackgroundBrush = new LinearGradientBrush(rect,
				   darkGradientColor, lightGradientColor, LinearGradientMode.Vertical))
			{

				//Create brush blenind
				Blend gradientBackgroundBrushBlend = new Blend(4);
				// Blend factors are the share of the end (white) color. The top 45% fades from 70%
				// to 40% white, steps to the pure dark color at 45%, then lightens to 20% at the
				// bottom. On a 20-pixel button the step falls at row 9.
				gradientBackgroundBrushBlend.Positions[0] = 0.0F;
				gradientBackgroundBrushBlend.Factors[0] = 0.7F;
				gradientBackgroundBrushBlend.Positions[1] = 0.45F;
				gradientBackgroundBrushBlend.Factors[1] = 0.4F;
				gradientBackgroundBrushBlend.Positions[2] = 0.45F;
				gradientBackgroundBrushBlend.Factors[2] = 0.0F;
				gradientBackgroundBrushBlend.Positions[3] = 1.0F;
				gradientBackgroundBrushBlend.Factors[3] = 0.2F;

				gradientBackgroundBrush.Blend = gradientBackgroundBrushBlend;

				//Draw gradient bar background      
				e.Graphics.FillRectangle(gradientBackgroundBrush, rect);
			}

			//Create pen
			using (Pen outsideBorderPen = new Pen(Color.FromArgb((int)(highlightColor.A * 0.35), highlightColor)))
			{
				//Draw outside highlight border
				e.Graphics.DrawPolygon(outsideBorderPen, GetPointsFromRectangle(rect));
			}
			using (GraphicsPath ellipsePath = new GraphicsPath())
			{
				ellipsePath.AddEllipse(rect);

				//Create brush for ellipse
				using (PathGradientBrush ovalPointBackgroundBrush = new PathGradientBrush(ellipsePath))
				{
					//Create color blend
					ovalPointBackgroundBrush.CenterColor = Color.FromArgb((int)(highlightColor.A * 0.35 * 1.0), highlightColor);
					// For a path brush, position 0 is the ellipse edge and 1 is its centre, so the
					// white glow is transparent at the edge, 80% strength halfway in, and full at
					// the centre. Filling the rectangle with this brush colors only pixels inside
					// the ellipse.
					ovalPointBackgroundBrush.SurroundColors = new Color[] { Color.FromArgb(0, 255, 255, 255) };

					Blend semiEllipseBackgroundblend = new Blend(3);
					semiEllipseBackgroundblend.Positions[0] = 0.0F;
					semiEllipseBackgroundblend.Factors[0] = 0.0F;
					semiEllipseBackgroundblend.Positions[1] = 0.5F;
					semiEllipseBackgroundblend.Factors[1] = 0.8F;
					semiEllipseBackgroundblend.Positions[2] = 1.0F;
					semiEllipseBackgroundblend.Factors[2] = 1.0F;

					ovalPointBackgroundBrush.Blend = semiEllipseBackgroundblend;

					//Draw filling top ellipse part         
					e.Graphics.FillRectangle(ovalPointBackgroundBrush, rect);
				}
			}

			if (!enabled)
			{
				using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(50, ColorTable.SystemButtonPushed)))
				{
					e.Graphics.FillRectangle(shadowBrush, rect);
				}
			}
		}


		private void DrawImage(PaintEventArgs e)
		{
			// The image is always drawn scaled to 16x16. For a 21x22 button, horzCenter is (21 + 1
			// - 16) / 2 = 3 and vertCenter is (22 - 16) / 2 = 3.
			int imageSize = 16;
			int horzCenter = (_Control.Width + 1 - imageSize) / 2;
			int vertCenter = (_Control.Height - imageSize) / 2;
			Rectangle rect = new Rectangle(horzCenter, vertCenter, 16, 16);
			// The rectangle keeps its centred starting value if ImageAlign matches no case.
			// Positions come from the control's Width and Height, not from the paint clip.
			switch (_Control.ImageAlign)
			{
				case ContentAlignment.BottomCenter:
					rect = new Rectangle(horzCenter, _Control.Height - imageSize, 16, 16);
					break;
				case ContentAlignment.BottomLeft:
					rect = new Rectangle(0, _Control.Height - imageSize, 16, 16);
					break;
				case ContentAlignment.BottomRight:
					rect = new Rectangle(_Control.Width - imageSize, _Control.Height - imageSize, 16, 16);
					break;
				case ContentAlignment.MiddleCenter:
					rect = new Rectangle(horzCenter, vertCenter, 16, 16);
					break;
				case ContentAlignment.MiddleLeft:
					rect = new Rectangle(0, vertCenter, 16, 16);
					break;
				case ContentAlignment.MiddleRight:
					rect = new Rectangle(_Control.Width - imageSize, vertCenter, 16, 16);
					break;
				case ContentAlignment.TopCenter:
					rect = new Rectangle(horzCenter, 0, 16, 16);
					break;
				case ContentAlignment.TopLeft:
					rect = new Rectangle(0, 0, 16, 16);
					break;
				case ContentAlignment.TopRight:
					rect = new Rectangle(_Control.Width - imageSize, 0, 16, 16);
					break;
			}
			e.Graphics.DrawImage(_Control.Image, rect);
		}

		private void DrawText(PaintEventArgs e)
		{
			// The text area starts one pixel right and is one pixel narrower, so text stays off
			// the one-pixel line BeforePaint draws at x 0.
			Rectangle rect = new Rectangle(e.ClipRectangle.X + 1, e.ClipRectangle.Y, e.ClipRectangle.Width -1, e.ClipRectangle.Height);
			TextFormatFlags flags;
			// The same alignment-to-flags mapping as the base DrawText, but read from this
			// button's TextAlign and RightToLeft.
			ContentAlignment textAlign = GetAdjustedTextAlignment(_Control.TextAlign);
			if (textAlign == ContentAlignment.TopLeft)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.MiddleLeft)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.BottomLeft)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Bottom | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Bottom | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.TopCenter)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.MiddleCenter)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.BottomCenter)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.TopRight)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
			}
			else if (textAlign == ContentAlignment.MiddleRight)
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
			}
			else
			{
				if (_Control.RightToLeft == RightToLeft.Yes)
					flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.RightToLeft | TextFormatFlags.WordEllipsis;
				else
					flags = TextFormatFlags.Bottom | TextFormatFlags.Right | TextFormatFlags.WordEllipsis;
			}

			// The color comes from the table's editor colors instead of a color passed in.
			TextRenderer.DrawText(e.Graphics, _Control.Text, _Control.Font, rect, _Control.Enabled ? this.ColorTable.EditorForeColor : this.ColorTable.EditorForeColorDisabled, flags);
		}
		#endregion

	}
}
