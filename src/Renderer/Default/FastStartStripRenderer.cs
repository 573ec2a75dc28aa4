/*
 * Paints the FastStartStrip given to the constructor, not the strip in the event arguments: a
 * horizontal professional gradient, one ControlDark line for each side set in BorderSides, and the
 * footer strip's button highlight, shared through FooterStripRenderer.RenderButtonHighlight.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Draws a FastStartStrip: a gradient across the bar, ControlDark lines on its BorderSides and
	/// the footer's highlight behind hot, pressed or checked buttons.
	/// </summary>
	internal class FastStartStripRenderer : ToolStripRenderer
	{
		private readonly FastStartStrip _Strip;

		public FastStartStripRenderer(FastStartStrip strip)
		{
			_Strip = strip;
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			Rectangle r = _Strip.ClientRectangle;
			// A LinearGradientBrush cannot be built on a rectangle with zero width or height, so a
			// collapsed strip skips the background.
			if (r.Width == 0 || r.Height == 0)
				return;
			// Angle 0 runs the colours from left to right.
			using (LinearGradientBrush brush = new LinearGradientBrush(r, ProfessionalColors.ToolStripGradientBegin, ProfessionalColors.ToolStripGradientEnd, 0f))
				e.Graphics.FillRectangle(brush, r);
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			Border3DSide sides = _Strip.BorderSides;
			using (Pen pen = new Pen(SystemColors.ControlDark))
			{
				if ((sides & Border3DSide.Left) == Border3DSide.Left)
					e.Graphics.DrawLine(pen, 0, 0, 0, _Strip.Height);
				// The right and bottom lines sit at Width - 1 and Height - 1, the last pixel
				// column and row inside the strip.
				if ((sides & Border3DSide.Right) == Border3DSide.Right)
					e.Graphics.DrawLine(pen, _Strip.Width - 1, 0, _Strip.Width - 1, _Strip.Height);
				if ((sides & Border3DSide.Top) == Border3DSide.Top)
					e.Graphics.DrawLine(pen, 0, 0, _Strip.Width, 0);
				if ((sides & Border3DSide.Bottom) == Border3DSide.Bottom)
					e.Graphics.DrawLine(pen, 0, _Strip.Height - 1, _Strip.Width, _Strip.Height - 1);
			}
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			FooterStripRenderer.RenderButtonHighlight(e);
		}
	}
}
