/*
 * A button for navigator groups with centred text, mirroring NavigatorButton's flag tracking and
 * decorator routing, but with no default image or height and without the Opaque style. Paint,
 * background paint and window messages go to the decorator's Before hook, and only when that
 * returns false do the base handler and After hook run; the mouse overrides update the hover and
 * press flags and invalidate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Basis.Windows.Forms.Navigator
{
	internal class NavigatorGroupButton:Button, Renderer.IDecorated
	{
		#region members

		Renderer.Decorator _Decorator = null;
		bool _Hovered, _Pressed, _Selected, _Checked;

		#endregion 

		#region constructors

		public NavigatorGroupButton()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer,true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			// Without Opaque, WinForms still calls OnPaintBackground before OnPaint, so the
			// decorator's background hooks take part here.
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			UpdateStyles();
			Initialize();
			_Decorator = Basis.Windows.Forms.Renderer.StyleManager.Decorate(this);		
		}

		#endregion 

		#region  properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public override string Text
		{
			get{return base.Text;}
			set{base.Text = value;}
		}

		internal bool Hovered {get{return _Hovered;}}

		internal bool Pressed { get {return _Pressed;} }
		
		internal bool Checked
		{
			get {return _Checked;}
			set {_Checked = value; Invalidate();}
		}

		/// <summary>
		/// Selected changes are not redrawn on their own; the caller must invalidate.
		/// </summary>
		internal bool Selected
		{
			get{return _Selected;}
			set{_Selected = value;}
		}

		#endregion 

		#region methods

		void Initialize()
		{
			TextAlign = ContentAlignment.MiddleCenter;
		}

		#endregion 

		protected override void OnPaint(PaintEventArgs e)
		{
			if(_Decorator!=null)
			{
				// True from BeforePaint skips the base paint and AfterPaint alike.
				if(!_Decorator.BeforePaint(e))
				{
					base.OnPaint(e);
					_Decorator.AfterPaint(e);
				}
			}
			else base.OnPaint(e);
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if(_Decorator!=null)
			{
				if(!_Decorator.BeforePaintBackground(pevent))
				{
					base.OnPaintBackground(pevent);
					_Decorator.AfterPaintBackground(pevent);
				}
			}
			else base.OnPaintBackground(pevent);
		}
		protected override void WndProc(ref Message m)
		{
			if(_Decorator!=null)
			{
				if(!_Decorator.BeforeWndProc(ref m))
				{
					base.WndProc(ref m);
					_Decorator.AfterWndProc(ref m);
				}
			}
			else base.WndProc(ref m);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			_Hovered = true;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			_Hovered = false;
			Invalidate();
		}

		/// <summary>
		/// Pressed stays true until OnMouseUp clears it, and each change invalidates so the next
		/// paint reflects it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			base.OnMouseDown (mevent);
			_Pressed = true;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp (mevent);
			_Pressed = false;
			Invalidate();		
		}

		#region IDecorated Members

		Renderer.Decorator Renderer.IDecorated.Decorator
		{
			get
			{
				return _Decorator;
			}
			set
			{
				_Decorator = value;
			}
		}

		/// <summary>
		/// Lets holders of the interface request a repaint without a reference to the control.
		/// </summary>
		void Renderer.IDecorated.Invalidate()
		{
			Invalidate();
		}

		#endregion 
	}
}
