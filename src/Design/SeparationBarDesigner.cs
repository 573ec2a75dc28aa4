/*
 * Designer for a separation bar that can only be widened or narrowed. It adds a baseline snap line
 * at the control's middle-left text position, so the bar lines up with the vertical centre of
 * neighbouring text.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Basis.Windows.Forms.Utilities;
                            
namespace Basis.Windows.Forms.Design
{
	class SeparationBarDesigner : ControlDesigner
	{
    public SeparationBarDesigner()
    {
      AutoResizeHandles = true;
    }

    /// <summary>
    /// Top and bottom sizing are cleared after AllSizeable is added, so only horizontal grips
    /// remain.
    /// </summary>
    public override SelectionRules SelectionRules
    {
      get
      {
        SelectionRules rules = base.SelectionRules;

        // allow only horizontal stretching
        rules = (rules | SelectionRules.AllSizeable) & ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);

        return rules;
      }
    }

    public override System.Collections.IList SnapLines
    {
      get
      {
        System.Collections.ArrayList snapLines = base.SnapLines as System.Collections.ArrayList;

        // The snap line is appended only if the base snap lines come back as an ArrayList.
        int textBaseline = DesignerUtils.GetTextBaseline(this.Control, System.Drawing.ContentAlignment.MiddleLeft);

        if (snapLines != null)
        {
          snapLines.Add(new SnapLine(SnapLineType.Baseline, textBaseline, SnapLinePriority.Medium));
        }
        return snapLines;
      }
    }
  }
}
