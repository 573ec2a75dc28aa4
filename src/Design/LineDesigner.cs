/*
 * Designer for a line control that can only be stretched horizontally. It adds a baseline snap
 * line taken at the bottom-left text position, so the line aligns with the bottom of neighbouring
 * text.
 */
using System.Windows.Forms.Design;
using Basis.Windows.Forms.Utilities;
using System.Windows.Forms.Design.Behavior;

namespace Basis.Windows.Forms.Design
{
	class LineDesigner : ControlDesigner
	{
    public LineDesigner()
    {
      AutoResizeHandles = true;
    }

    /// <summary>
    /// Forces left and right sizing on and top and bottom sizing off, whatever the base allows.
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

        // The snap line is added only when the base list is an ArrayList. Otherwise the base value
        // is returned unchanged, which may be null.
        int textBaseline = DesignerUtils.GetTextBaseline(this.Control, System.Drawing.ContentAlignment.BottomLeft);

        if (snapLines != null)
        {
          snapLines.Add(new SnapLine(SnapLineType.Baseline, textBaseline, SnapLinePriority.Medium));
        }
        return snapLines;
      }
    }

  }
}
