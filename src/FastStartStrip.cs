/*
 * Builds a vertical toolbar 24 pixels wide, docked to the right, with no grip and no overflow.
 * Painting and window messages go through a decorator from StyleManager, and scaling also scales
 * ImageScalingSize. These hooks have no null check, so the decorator must stay non-null, including
 * after a set through IDecorated.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;
using Basis.Windows.Forms.Renderer;

namespace Basis.Windows.Forms
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(System.Windows.Forms.ToolStrip))]
	public class FastStartStrip : ToolStrip, IDecorated
	{
		#region Fields
		Decorator m_BarDecorator;
		/// <summary>
		/// Only stored and returned here; nothing in this class reads it for drawing.
		/// </summary>
		Border3DSide m_BorderSides;
		LayoutEngine m_Engine;
		#endregion

		public FastStartStrip()
		{
			this.m_BarDecorator = StyleManager.Decorate(this);

			Initialize();
		}

		#region Properties
		public Border3DSide BorderSides
		{
			get { return m_BorderSides; }
			set { m_BorderSides = value; }
		}
		/// <summary>
		/// Internal hooks for this assembly: a replacement layout engine, item positioning through
		/// the protected SetItemLocation, and the displayed items.
		/// </summary>
		internal LayoutEngine Engine
		{
			set { m_Engine = value; }
		}
		internal void SetItemPosition(ToolStripItem item, Point point)
		{
			SetItemLocation(item, point);
		}
		internal ToolStripItemCollection ShownItems
		{

			get
			{
				return DisplayedItems;
			}
		}

		#endregion
		private void Initialize()
		{
			CanOverflow = false;
			this.AutoSize = false;
			// Set after base construction, so the strip ends up 24 pixels wide even though
			// DefaultSize reports 28.
			this.Width = 24;
			GripStyle = ToolStripGripStyle.Hidden;
			this.Dock = DockStyle.Right;

			LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
		}
		protected override Size DefaultSize
		{
			get
			{
				return new Size(28, 100);
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// When BeforePaint returns true, base painting and AfterPaint are both skipped.
			if (!m_BarDecorator.BeforePaint(e))
			{
				base.OnPaint(e);
				m_BarDecorator.AfterPaint(e);
			}
		}
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!m_BarDecorator.BeforePaintBackground(e))
			{
				base.OnPaintBackground(e);
				m_BarDecorator.AfterPaintBackground(e);
			}
		}
		protected override void WndProc(ref Message m)
		{
			if (!m_BarDecorator.BeforeWndProc(ref m))
			{
				base.WndProc(ref m);
				m_BarDecorator.AfterWndProc(ref m);
			}
		}

		/// <summary>
		/// The first read caches the base engine unless Engine was set before it.
		/// </summary>
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (m_Engine == null)
					m_Engine = base.LayoutEngine;
				return m_Engine;
			}
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// Image size follows the form's scale factor, for example 16x16 at a factor of 1.25
			// becomes 20x20, with Convert.ToInt32 rounding the products.
			ImageScalingSize = new System.Drawing.Size(
				Convert.ToInt32(ImageScalingSize.Width * factor.Width),
				Convert.ToInt32(ImageScalingSize.Height * factor.Height));
		}
		#region IDecorated Members
		Decorator IDecorated.Decorator
		{
			get { return m_BarDecorator; }
			set { m_BarDecorator = value; }
		}

		void IDecorated.Invalidate()
		{
			Invalidate();
		}
		#endregion
	}
}
