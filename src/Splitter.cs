/*
 * A Windows Forms splitter whose painting, background painting and window messages can be routed
 * through a decorator that the style manager attaches at construction. In each hook, a true result
 * from the decorator's Before call skips both the base handling and the After call. Without a
 * decorator, the base behaviour runs unchanged. The decorator can be replaced or cleared through
 * IDecorated.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;

namespace Basis.Windows.Forms
{
    // Splitter

    [ToolboxBitmap(typeof(System.Windows.Forms.Splitter))]
    [ToolboxItem(true)]
    public class Splitter : System.Windows.Forms.Splitter, IDecorated
  {
    private Basis.Windows.Forms.Renderer.Decorator _Decorator;
    private Border3DSide _BorderSides;

    public Splitter()
    {
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

      SetStyle(ControlStyles.ResizeRedraw, true);
      // UserPaint with AllPaintingInWmPaint sends background and foreground drawing through the
      // overridden paint hooks.
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);

      UpdateStyles();

      Initialize();

      _Decorator = StyleManager.Decorate(this);
    }

    private void Initialize()
    {
      // Zero is Border3DSide with no sides set.
      _BorderSides = 0;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (_Decorator != null)
      {
        // A true result means the decorator handled painting itself.
        if (!_Decorator.BeforePaint(e))
        {
          base.OnPaint(e);
          _Decorator.AfterPaint(e);
        }
      }
      else
      {
        base.OnPaint(e);
      }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (_Decorator != null)
      {
        if (!_Decorator.BeforePaintBackground(e))
        {
          base.OnPaintBackground(e);
          _Decorator.AfterPaintBackground(e);
        }
      }
      else
      {
        base.OnPaintBackground(e);
      }
    }

    protected override void WndProc(ref Message m)
    {
      if (_Decorator != null)
      {
        if (!_Decorator.BeforeWndProc(ref m))
        {
          base.WndProc(ref m);
          _Decorator.AfterWndProc(ref m);
        }
      }
      else
      {
        base.WndProc(ref m);
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      Invalidate();
    }

    public Border3DSide BorderSides
    {
      get { return _BorderSides; }
      // Setting this does not invalidate, so a change shows at the next repaint.
      set { _BorderSides = value; }
    }

    Decorator IDecorated.Decorator
    {
      get { return _Decorator; }
      set { _Decorator = value; }
    }

    void IDecorated.Invalidate()
    {
      Invalidate();
    }
  }
}
