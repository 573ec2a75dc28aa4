/*
 * A caption strip for the navigator: a ToolStrip with a right-aligned button that toggles Expanded
 * and raises ExpandedChanged. The button's arrow glyph follows both Expanded and Alignment, and
 * SetExpandedImage recomputes it whenever either one or the decorator changes. Painting and
 * message handling pass through the style decorator: if a Before* call returns true the base
 * handling and the After* call are skipped, otherwise both run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;
namespace Basis.Windows.Forms.Navigator
{
	class NavigatorCaption : ToolStrip, IDecorated 
	{
  	#region Declarations
  		
    private ToolStripButton _ExpandButton;
    private HorizontalAlignment _Alignment;
    private bool _Expanded;

    private Decorator _Decorator;
    private Image _Image;

    public event EventHandler ExpandedChanged;

    #endregion

    #region Construction
    /// <summary>
    /// The decorator must be set before Initialize, because Initialize asks it for the first expand
    /// glyph.
    /// </summary>
    public NavigatorCaption()
    {
      _Decorator = StyleManager.Decorate(this);

      Initialize();
    }



    #endregion
    /// <summary>
    /// Starts left-aligned and expanded, which matches the Left glyph chosen here. Overflow Never
    /// keeps the button on the strip even when the caption is narrow.
    /// </summary>
    private void Initialize()
    {
      _Alignment = HorizontalAlignment.Left;
      _Expanded = true;

      _ExpandButton = new ToolStripButton();
      _ExpandButton.Image = _Decorator.GetExpandGlyph(Expanded ? ExpandButtonGlyphTypes.Left : ExpandButtonGlyphTypes.Right);
      _ExpandButton.Alignment = ToolStripItemAlignment.Right;
      _ExpandButton.Overflow = ToolStripItemOverflow.Never;
      _ExpandButton.Click += new EventHandler(ExpandButton_Click);

      Items.Add(_ExpandButton);
    }

    /// <summary>
    /// With left alignment an expanded caption shows the Left glyph and a collapsed one the Right
    /// glyph. Right alignment mirrors this.
    /// </summary>
    private void SetExpandedImage()
    {
      if (Alignment == HorizontalAlignment.Right)
      {
        _ExpandButton.Image = Expanded ? _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Right) : _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Left);
      }
      else
      {
        _ExpandButton.Image = Expanded ? _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Left) : _Decorator.GetExpandGlyph(ExpandButtonGlyphTypes.Right);
      }
    }

    private void ExpandButton_Click(object sender, EventArgs e)
		{
			Expanded = !Expanded;
      SetExpandedImage();
		}


    #region Properties
    public bool ShowCollapseButton
    {
      get
      {
        return _ExpandButton.Visible;
      }
      set
      {
        _ExpandButton.Visible = value;
      }
    }

    public Image Image
    {
      get
      {
        return _Image;
      }
      set
      {
        _Image = value;
      }
    }

    /// <summary>
    /// The glyph is recomputed only when the value actually changes.
    /// </summary>
    public HorizontalAlignment Alignment
    {
      get
      {
        return _Alignment;
      }
      set
      {
        if (_Alignment != value)
        {
          _Alignment = value;
          SetExpandedImage();
        }
      }
    }

    /// <summary>
    /// These attributes make Text visible in the property grid and serialized by the designer.
    /// Setting it repaints only when the text differs.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        if (base.Text != value)
        {
          base.Text = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Assigning the current value does nothing: no glyph update and no event.
    /// </summary>
    public bool Expanded
    {
      get
      {
        return _Expanded;
      }
      set
      {
        if (value != _Expanded)
        {
          _Expanded = value;
          SetExpandedImage();
          OnExpandedChanged(EventArgs.Empty);
        }
      }
    }
    #endregion

    #region Events

    protected virtual void OnExpandedChanged(EventArgs e)
    {
      if (ExpandedChanged != null)
        ExpandedChanged(this, e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (_Decorator != null)
      {
        if (!_Decorator.BeforePaint(e))
        {
          base.OnPaint (e);
          _Decorator.AfterPaint(e);
        }
      }
      else
        base.OnPaint (e);
    }

    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
      if (_Decorator != null)
      {
        if (!_Decorator.BeforePaintBackground(pevent))
        {
          base.OnPaintBackground (pevent);
          _Decorator.AfterPaintBackground(pevent);
        }
      }
      else
        base.OnPaintBackground (pevent);
    }

    protected override void WndProc(ref Message m)
    {
      if (_Decorator != null)
      {
        if (!_Decorator.BeforeWndProc(ref m))
        {
          base.WndProc (ref m);
          _Decorator.AfterWndProc(ref m);
        }
      }
      else
        base.WndProc (ref m);
    }
    #endregion   
#region IDecorated Members

		/// <summary>
		/// A newly assigned decorator may supply different glyphs, so the expand image is rebuilt
		/// from it.
		/// </summary>
		Decorator IDecorated.Decorator
		{
			get
			{
				return _Decorator;
			}
			set
			{
        _Decorator = value;
        SetExpandedImage();
			}
		}

		void IDecorated.Invalidate()
		{
			Invalidate();
		}

		#endregion
	}
}
