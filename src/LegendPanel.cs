using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Basis.Windows.Forms.Legend;
using System.ComponentModel;
using Basis.Windows.Forms.Renderer;
using System.Drawing;

namespace Basis.Windows.Forms
{
	/// <summary>
	/// Lays out LegendItem children left to right and wraps to a new row when the next item would
	/// pass the right edge. When a decorator is set, painting and window messages go through it.
	/// </summary>
	[ToolboxItem(true)]
	[Designer(typeof(Design.LegendPanelDesigner))]
	public class LegendPanel : Control, IDecorated
	{
		//Felder
		LegendItemCollection _Items;
		Decorator _Decorator;
		Border3DSide _BorderSides;


		//Konstruktor
		public LegendPanel()
		{
			// ContainerControl is switched off. SupportsTransparentBackColor is switched on before
			// Initialize runs, so the alpha-0 BackColor there is accepted instead of throwing.
			SetStyle(ControlStyles.ContainerControl, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			UpdateStyles();

			// Must run after the styles above. Otherwise the transparent BackColor in Initialize
			// is rejected.
			Initialize();

			_Decorator = StyleManager.Decorate(this);
		}

		//Initialisierung
		void Initialize()
		{
			// Alpha 0 makes the panel fully transparent, so the parent shows through between
			// items.
			BackColor = Color.FromArgb(0, 255, 255, 255);
			BorderSides = Border3DSide.All;

			_Items = new LegendItemCollection();

			// The handlers keep Controls in step with Items. An item added to Items becomes a
			// child control, and a removed one is taken out again.
			_Items.AfterItemAdded += new EventHandler<LegendItemEventArgs>(Items_AfterItemAdded);
			_Items.AfterItemRemoved += new EventHandler<LegendItemEventArgs>(Items_AfterItemRemoved);
			_Items.BeforeItemRemoved += new EventHandler<LegendItemEventArgs>(Items_BeforeItemRemoved);
			_Items.AfterCleared += (sender, e) => { foreach (LegendItem item in _Items) Items_AfterItemRemoved(sender, new LegendItemEventArgs(item)); };
		}

		//Positionierung der Items
		void CalculatePositions()
		{
			int nextLeft = Padding.Left; // Beginnt am linken Rand
			int nextTop = Padding.Top; // Beginnt am oberen Rand 

			// Durchlaufe alle Kindsteuerelemente
			foreach (Control c in Controls)
			{
				if (c is LegendItem)
				{
					// Sobald sie die Breite des Eltern Steuerelement überschreiten wird in die
					// nächst größere Zeile gewechselt und die Position entsprechend berechnet.
					if (c.Width + nextLeft > Width)
					{
						nextLeft = Padding.Left;
						nextTop += c.Height;
					}
					c.Location = new Point(nextLeft, nextTop);
					// Adds a fixed 5 px gap between neighbouring items in a row.
					nextLeft += c.Width + 5;
					// The panel grows to show wrapped rows.
					if (c.Bottom + Padding.Bottom > Height)
						Height = c.Bottom + Padding.Bottom;
				}
			}
		}

		//Ereignishandler Items
		void Items_BeforeItemRemoved(object sender, LegendItemEventArgs e)
		{
		}

		void Items_AfterItemRemoved(object sender, LegendItemEventArgs e)
		{
			// Unhooked so that a removed item no longer triggers a relayout of this panel.
			e.Item.Resize -= new EventHandler(Item_Resize);
			Controls.Remove(e.Item);
		}

		void Items_AfterItemAdded(object sender, LegendItemEventArgs e)
		{
			e.Item.Resize += new EventHandler(Item_Resize);
			// The first item is fitted to the panel's inner height and later ones take its height. A
			// later resize of the panel does not change item heights.
			e.Item.Height = _Items.Count > 1 ? _Items[0].Height : Height - Padding.Vertical;
			Controls.Add(e.Item);
		}

		//Ereignishandler LegendItems
		void Item_Resize(object sender, EventArgs e)
		{
			//Position der Items aktualisieren
			CalculatePositions();
		}



		//Eigenschaften
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(Basis.Windows.Forms.Legend.LegendItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public LegendItemCollection Items { get { return _Items; } }

		public Border3DSide BorderSides { get { return _BorderSides; } set { _BorderSides = value;} }

		/// <summary>
		/// Hidden from serialization so legend entries are persisted once, through Items, and not a
		/// second time as child controls.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ControlCollection Controls { get { return base.Controls; } }


		//Ereignisauslöser
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			//Position der Items aktualisieren
			CalculatePositions();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);

			//Position der Items aktualisieren
			CalculatePositions();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			//Position der Items aktualisieren
			CalculatePositions();
		}


		//Zeichnen
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_Decorator != null)
			{
				// A true result from BeforePaint means the decorator has painted. Then neither
				// base painting nor AfterPaint runs.
				if (!_Decorator.BeforePaint(e))
				{
					base.OnPaint(e);
					_Decorator.AfterPaint(e);
				}
			}
			else base.OnPaint(e);
		}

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
			else base.OnPaintBackground(pevent);
		}


		protected override void WndProc(ref Message m)
		{
			if (this._Decorator != null)
			{
				if (!_Decorator.BeforeWndProc(ref m))
				{
					base.WndProc(ref m);
					_Decorator.AfterWndProc(ref m);
				}
			}
			else base.WndProc(ref m);
		}



		#region IDecorated-Member
		Decorator IDecorated.Decorator
		{
			get { return _Decorator; }
			set { _Decorator = value; }
		}

		void IDecorated.Invalidate()
		{
			Invalidate();
		}
		#endregion
	}
}
