/*
 * A button for the navigator that lays out its text and a default icon on the left and tracks
 * hover, press, checked and selected flags. The constructor sets user-paint styles, then asks
 * StyleManager for a decorator. Painting, background painting and window messages each go to the
 * decorator's Before hook first; only when that returns false do the base handler and the After
 * hook run. The mouse overrides change the flags and invalidate, so the next paint sees the new
 * state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Basis.Windows.Forms.Navigator
{
	[ToolboxItem(false)]	
	public class NavigatorButton:Button, Renderer.IDecorated
	{
		#region members

		/// <summary>
		/// Null sends painting and messages straight to Button. It is set by StyleManager.Decorate
		/// in the constructor or later through IDecorated.Decorator.
		/// </summary>
		Renderer.Decorator _Decorator = null;
		bool _Hovered, _Pressed, _Selected, _Checked;
		Image _DefaultImage;

		#endregion 

		#region constructors

		public NavigatorButton()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer,true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			// With Opaque, WinForms does not paint a background before OnPaint.
			// NavigatorGroupButton leaves this style off.
			SetStyle(ControlStyles.Opaque, true);
			UpdateStyles();
			Initialize();
			// Decorate runs after Initialize, so the decorator receives a button whose alignment,
			// image and height are already set.
			_Decorator = Basis.Windows.Forms.Renderer.StyleManager.Decorate(this);		
		}

		#endregion 

		#region  properties

		/// <summary>
		/// Text only forwards to Button; the attributes keep it visible in the property grid and
		/// serialized by the designer.
		/// </summary>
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
		/// Unlike Checked, setting Selected does not call Invalidate, so a caller that needs the
		/// change drawn must invalidate itself.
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
			TextAlign = ContentAlignment.MiddleLeft;
			ImageAlign = ContentAlignment.MiddleLeft;
			// ToBitmap creates a new Bitmap. Keeping it in _DefaultImage lets Dispose free it even
			// after Image is replaced.
			this.Image = _DefaultImage = SystemIcons.Information.ToBitmap();
			Height = 26;
		}

		/// <summary>
		/// Frees the default icon made in Initialize; an image set from outside stays its owner's.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && _DefaultImage != null)
				_DefaultImage.Dispose();
		}

		#endregion 

		protected override void OnPaint(PaintEventArgs e)
		{
			if(_Decorator!=null)
			{
				// A true result skips both the base paint and AfterPaint. False lets Button paint,
				// then runs AfterPaint with the same event args.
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
				// Window messages follow the same pattern, so a decorator returning true keeps the
				// message from Button entirely.
				if(!_Decorator.BeforeWndProc(ref m))
				{
					base.WndProc(ref m);
					_Decorator.AfterWndProc(ref m);
				}
			}
			else base.WndProc(ref m);
		}

		/// <summary>
		/// Base runs first so MouseEnter subscribers fire. Invalidate only queues a repaint, so the
		/// paint still reads the updated flag.
		/// </summary>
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

		/// <summary>
		/// The explicit implementation lets renderer code swap or clear the decorator through the
		/// interface without a public member on the button.
		/// </summary>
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

		void Renderer.IDecorated.Invalidate()
		{
			Invalidate();
		}

		#endregion 

		#region  hide properties

		/// <summary>
		/// These overrides only forward to Button. The attributes hide them from the property grid
		/// and code completion and stop the designer from serializing them.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override ContextMenu ContextMenu
		{
			get 
			{
				return base.ContextMenu; 
			}
			set 
			{
				base.ContextMenu = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get 
			{
				return base.ContextMenuStrip; 
			}
			set 
			{
				base.ContextMenuStrip = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color BackColor
		{
			get 
			{
				return base.BackColor; 
			}
			set 
			{
				base.BackColor = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get 
			{
				return base.ForeColor; 
			}
			set 
			{
				base.ForeColor = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override System.Drawing.Image BackgroundImage
		{
			get 
			{
				return base.BackgroundImage; 
			}
			set 
			{
				base.BackgroundImage = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override ImageLayout BackgroundImageLayout
		{
			get 
			{
				return base.BackgroundImageLayout; 
			}
			set 
			{
				base.BackgroundImageLayout = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool AutoSize
		{
			get 
			{
				return base.AutoSize; 
			}
			set 
			{
				base.AutoSize = value; 
			}
		}

		#endregion 
	}
}
