/*
 * Builds a zoom toolbar from a trackbar, a fixed-width percentage label and two buttons for the
 * whole-page and page-width modes. Each user action on these items sets ZoomSetting and then
 * raises ZoomValueChanged, so subscribers read the mode and, for Custom, ZoomValue. Writing
 * ZoomValue from code updates the label and trackbar without raising the event. Painting and
 * window messages go through a Decorator from StyleManager, which can take over or add to the
 * default ToolStrip handling.
 */
using System;
using Basis.Windows.Forms.Renderer;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;
using Basis.Windows.Forms.DocumentFooter;
using System.ComponentModel;

namespace Basis.Windows.Forms
{
	[ToolboxItem(true)]
	public class DocumentStrip : ToolStrip, IDecorated
	{
		/// <summary>
		/// Raised after a click on either page button, a trackbar value change or a thumb release;
		/// it carries no data, so handlers read ZoomSetting and ZoomValue.
		/// </summary>
		public event EventHandler ZoomValueChanged;
		#region Fields (7) 

		/// <summary>
		/// Set in the constructor and replaceable through IDecorated; when null, painting and
		/// messages use plain ToolStrip behavior.
		/// </summary>
		private Decorator _Decorator;
		/// <summary>
		/// Filled from base.LayoutEngine on the first read unless a value was pushed in first
		/// through the internal Engine setter.
		/// </summary>
		private LayoutEngine _Engine;
		private ToolStripTrackBar _TrackBar;
        private ToolStripBacklessButton _Button;
		private ToolStripButton _Wholepage;
		private ToolStripButton _PageWidth;
        /// <summary>
        /// Mirrored in the checked state of the two page buttons by the ZoomSetting setter.
        /// </summary>
        private ZoomSettings _ZoomSetting;
        #endregion Fields 

		#region Constructors (1) 

		public DocumentStrip()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			UpdateStyles();
			// The decorator is assigned before Initialize creates the items, so paint and message
			// hooks are in place for everything added afterwards.
			this._Decorator = StyleManager.Decorate(this);
			Initialize();
		}

		#endregion Constructors 

        #region Properties (6)

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public ZoomSettings ZoomSetting
        {
            get { return _ZoomSetting; }
            set
            {
                _ZoomSetting = value;
                // Both states are recomputed on every set, so Custom leaves both buttons
                // unchecked; the setter does not raise ZoomValueChanged itself.
                _PageWidth.Checked = _ZoomSetting == ZoomSettings.PageWidth;
                _Wholepage.Checked = _ZoomSetting == ZoomSettings.WholePage;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int ZoomMinimum
        {
            get
            {
                return _TrackBar.Minimum;
            }
            set
            {
                _TrackBar.Minimum = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int ZoomMaximum
        {
            get
            {
                return _TrackBar.Maximum;
            }
            set
            {
                _TrackBar.Maximum = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int ZoomValue
        {
            get
            {
                return _TrackBar.Value;
            }
            set
            {
                // Label text has the form "150%" for a value of 150.
                this._Button.Text = value.ToString() + "%";
                // The handler is detached around the write so that a change from code does not
                // switch ZoomSetting to Custom or raise ZoomValueChanged.
                this._TrackBar.ValueChanged -= new EventHandler(TrackBar_ValueChanged);
                _TrackBar.Value = value;
                this._TrackBar.ValueChanged += new EventHandler(TrackBar_ValueChanged);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int ZoomStepWidth
        {
            get
            {
                return _TrackBar.StepWidth;
            }
            set
            {
                _TrackBar.StepWidth = value;
            }
        }

        /// <summary>
        /// Replaces the label text directly; the next ZoomValue write overwrites it.
        /// </summary>
        public string CustomZoomText
        {
            get
            {
                return _Button.Text;
            }
            set
            {
                _Button.Text = value;
            }
        }
        #endregion Properties

        #region Methods (6) 

		private void Initialize()
		{
			CanOverflow = false;
			// Items end up with the trackbar at index 0, then the label, the whole-page button and
			// the page-width button at 1 to 3; the last three are right-aligned.
			Items.Add(this._TrackBar = new ToolStripTrackBar());
			_TrackBar.Overflow = ToolStripItemOverflow.Never;
            _TrackBar.ValueChanged += new EventHandler(TrackBar_ValueChanged);
            _TrackBar.Thumb.MouseUp += new MouseEventHandler(Thumb_MouseUp);
            // The starting label shows the trackbar's initial value.
            this._Button = new ToolStripBacklessButton(string.Format("{0} %", this._TrackBar.Value));
			_Button.Overflow = ToolStripItemOverflow.Never;
			_Button.Alignment = ToolStripItemAlignment.Right;
			// AutoSize is off and the width is fixed at 45 pixels, so the label keeps its size
			// when the percentage text changes length.
			_Button.AutoSize = false;
			_Button.Width = 45;
			Items.Insert(1, _Button);
			this._Wholepage = new ToolStripButton(null, Resources.Images.AnzeigeGanzeSeite.ToBitmap());
            this._Wholepage.Alignment = ToolStripItemAlignment.Right;
			_Wholepage.ToolTipText = "Ganze Seite";
			this._Wholepage.Click += new EventHandler(WholePage_Click);
			Items.Insert(2, _Wholepage);
			this._PageWidth = new ToolStripButton(null, Resources.Images.AnzeigeSeitenbreite.ToBitmap());
			_PageWidth.Alignment = ToolStripItemAlignment.Right;
			_PageWidth.ToolTipText = "Seitenbreite";
			this._PageWidth.Click += new EventHandler(PageWidth_Click);
			Items.Insert(3, _PageWidth);
		}

		/// <summary>
		/// When BeforePaint returns true, the decorator has painted everything and both base
		/// painting and AfterPaint are skipped; otherwise base painting runs and then AfterPaint.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_Decorator != null)
			{
				if (!_Decorator.BeforePaint(e))
				{
					base.OnPaint(e);
					_Decorator.AfterPaint(e);
				}
			}
			else
				base.OnPaint(e);
		}

        /// <summary>
        /// Same before/base/after pattern as OnPaint, applied to the background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (_Decorator != null)
			{
				if (!_Decorator.BeforePaintBackground(pevent))
				{
					base.OnPaintBackground(pevent);
					_Decorator.AfterPaintBackground(pevent);
				}
			}
			else
				base.OnPaintBackground(pevent);
		}

		/// <summary>
		/// Each message goes first to the decorator, which can consume it and skip base handling
		/// and AfterWndProc.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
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
				base.WndProc(ref m);
		}

		/// <summary>
		/// A cached engine is returned, so an engine set through the internal Engine property
		/// replaces the base one from then on.
		/// </summary>
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (_Engine == null)
					_Engine = base.LayoutEngine;
				return _Engine;
			}
		}

		protected override Size DefaultSize
		{
			get
			{
				Size s = base.DefaultSize;
				// Only the height is changed to 24; the width stays the base default.
				s.Height = 24;
				return s;
			}
		}

		#region IDecorated Member

		Decorator IDecorated.Decorator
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
		/// Exposes the protected SetItemLocation and DisplayedItems members to code in this
		/// assembly.
		/// </summary>
		internal void SetItemPosition(ToolStripItem item, Point point)
		{
			SetItemLocation(item, point);
		}

		internal LayoutEngine Engine
		{
			set { _Engine = value; }
		}

		internal ToolStripItemCollection ShownItems
		{
			get
			{
				return DisplayedItems;
			}
		}
		#endregion

        #region EventHandler

        private void PageWidth_Click(object sender, EventArgs e)
        {
            this.ZoomSetting = ZoomSettings.PageWidth;
            OnZoomValueChanged(EventArgs.Empty);
        }

		private void WholePage_Click(object sender, EventArgs e)
		{
			this.ZoomSetting = ZoomSettings.WholePage;
            OnZoomValueChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Runs for trackbar changes made through the UI, but not for ZoomValue writes, because the
        /// setter detaches this handler.
        /// </summary>
        private void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            this.ZoomSetting = ZoomSettings.Custom;
            OnZoomValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Releasing the thumb raises the event again even when the value did not change, so one
        /// drag can produce several notifications.
        /// </summary>
        private void Thumb_MouseUp(object sender, MouseEventArgs e)
        {
            this.ZoomSetting = ZoomSettings.Custom;
            OnZoomValueChanged(EventArgs.Empty);
        }
        #endregion 
        #endregion Methods 
        #region IDecorated Members

		void IDecorated.Invalidate()
		{
			Invalidate();
		}
        #endregion

        protected virtual void OnZoomValueChanged(EventArgs e)
        {
            // The null check skips raising when no handler is attached.
            if (ZoomValueChanged != null)
            {
                ZoomValueChanged(this, e);
            }
        }
    }
}
