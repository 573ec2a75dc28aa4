/*
 * Themes a split container: the constructor gives it the tool strip middle colour unless its back
 * colour was set explicitly, and builds three pens from the system glyph colours. The AfterPaint
 * hook draws a grip of five small bumps across the middle of the splitter bar. Dispose clears the
 * themed back colour again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	internal class SplitContainerDecorator : Decorator
	{
		private SplitContainer _Control;

		private int _BumpCount;
		private Pen _DarkDarkPen;
		private Pen _LightLightPen;
		private Pen _LightPen;

		public SplitContainerDecorator(Control control, BaseColorTable colorTable) : base(control, colorTable)
		{
			// Provider only passes SplitContainer instances; with any other control _Control is
			// null and the next line throws.
			_Control = control as SplitContainer;

                if (_Control.IsBackColorSet==false)
                {
                    _Control.InternalBackColor = colorTable.ToolStripGradientMiddle;
                }

                _BumpCount = 5;
                _DarkDarkPen = new Pen(new SolidBrush(ColorTable.SystemGlyph1), 2);
                _LightLightPen = new Pen(new SolidBrush(ColorTable.SystemGlyph2), 2);
                _LightPen = new Pen(new SolidBrush(ColorTable.SystemGlyphHighlight), 1);
		}

		public override void Dispose()
		{
			// A theme colour set above goes back to the default, so the next style starts clean.
			if (!_Control.IsBackColorSet)
				_Control.InternalBackColor = Color.Empty;
		}

		public override void AfterPaint(PaintEventArgs e)
		{
			OnPaint(e);
		}

		private void OnPaint(PaintEventArgs e)
		{
			if (_Control.Orientation == Orientation.Horizontal)
			{
				// Horizontal grip: centred on the control's width, starting 10 pixels left of the
				// middle, and sits on the vertical middle of the splitter rectangle.
				int pos = _Control.Width/2 - (_BumpCount * 2);
				int y = _Control.SplitterRectangle.Top + (_Control.SplitterRectangle.Height / 2);
				// Width 200: pos starts at 90 and the five bumps begin at 90, 94, 98, 102 and 106,
				// each 4 pixels after the last.
				for (int i=0; i<_BumpCount; i++)
				{
					e.Graphics.DrawLine(_DarkDarkPen, pos, y, pos+2, y);
					e.Graphics.DrawLine(_LightLightPen, pos+1, y+1, pos+3, y+1);
					// Start and end are the same point, so this marks a single highlight pixel,
					// drawn last so it sits on top of the light stroke.
					e.Graphics.DrawLine(_LightPen, pos+1, y+1, pos+1, y+1);
					pos += 4;
				}
			}
			else
			{
				int pos = _Control.SplitterRectangle.Left + (_Control.SplitterRectangle.Width / 2);
				// Height 300: top starts at 140 and the bumps step down by 4 to 156.
				int top = _Control.Height/ 2 - (_BumpCount * 2);
				for (int i=0; i<_BumpCount; i++)
				{
					e.Graphics.DrawLine(_DarkDarkPen, pos, top, pos, top+2);
					e.Graphics.DrawLine(_LightLightPen, pos+1, top+1, pos+1, top+3);
					e.Graphics.DrawLine(_LightPen, pos+1, top+1, pos+1, top+1);
					top += 4;
				}
			}
		}

	}
}
