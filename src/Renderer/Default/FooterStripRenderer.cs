using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Draws a DocumentStrip: a top-down gradient with a ControlDark line along the top edge and a
	/// highlight behind hot, pressed or checked buttons.
	/// </summary>
	internal class FooterStripRenderer : ToolStripRenderer
	{
		private readonly DocumentStrip _Strip;

		public FooterStripRenderer(DocumentStrip strip)
		{
			_Strip = strip;
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			Rectangle r = _Strip.ClientRectangle;
			if (r.Width == 0 || r.Height == 0)
				return;
			using (LinearGradientBrush brush = new LinearGradientBrush(r, ProfessionalColors.StatusStripGradientBegin, ProfessionalColors.StatusStripGradientEnd, 90f))
				e.Graphics.FillRectangle(brush, r);
			using (Pen pen = new Pen(SystemColors.ControlDark))
				e.Graphics.DrawLine(pen, 0, 0, r.Width, 0);
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			RenderButtonHighlight(e);
		}

		/// <summary>
		/// Fills a hot, pressed or checked button with the professional highlight and frames it.
		/// </summary>
		internal static void RenderButtonHighlight(ToolStripItemRenderEventArgs e)
		{
			ToolStripButton button = e.Item as ToolStripButton;
			if (button == null || !(button.Selected || button.Pressed || button.Checked))
				return;
			Rectangle r = new Rectangle(Point.Empty, e.Item.Size);
			using (SolidBrush brush = new SolidBrush(button.Pressed ? ProfessionalColors.ButtonPressedHighlight : ProfessionalColors.ButtonCheckedHighlight))
				e.Graphics.FillRectangle(brush, r);
			using (Pen pen = new Pen(ProfessionalColors.ButtonSelectedHighlightBorder))
				e.Graphics.DrawRectangle(pen, 0, 0, r.Width - 1, r.Height - 1);
		}
	}
}
