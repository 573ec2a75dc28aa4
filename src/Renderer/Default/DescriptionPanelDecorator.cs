using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Paints the description banner: window background, the text on the left, the icon on the
	/// right and a line along the bottom edge.
	/// </summary>
	internal class DescriptionPanelDecorator : Decorator
	{
		private readonly DescriptionPanel _Control;

		public DescriptionPanelDecorator(Control control)
			: base(control)
		{
			_Control = control as DescriptionPanel;
		}

		public override bool BeforePaintBackground(PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Window);
			using (Pen pen = new Pen(SystemColors.ControlDark))
				e.Graphics.DrawLine(pen, 0, _Control.Height - 1, _Control.Width, _Control.Height - 1);
			Paint(e.Graphics, _Control, SystemColors.WindowText);
			return true;
		}

		/// <summary>
		/// Draws the icon at 32x32 in the right of the panel, vertically centred, and the text in
		/// the space left of it.
		/// </summary>
		internal static void Paint(Graphics g, DescriptionPanel panel, Color foreColor)
		{
			int right = panel.Width;
			if (panel.Icon != null)
			{
				right -= 44;
				g.DrawIcon(panel.Icon, new Rectangle(right + 6, (panel.Height - 32) / 2, 32, 32));
			}
			TextRenderer.DrawText(g, panel.Text, panel.Font, new Rectangle(10, 0, right - 10, panel.Height - 1), foreColor,
				TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}
}
