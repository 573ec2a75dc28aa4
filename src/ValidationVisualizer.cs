/*
 * A 32-by-32 panel that shows the worst error weight reported by a validation provider as its
 * background icon, and lists each failing control in a context menu and tooltip. Assigning
 * Provider subscribes to the provider's Validated event and refreshes at once. Each refresh
 * rebuilds the menu items, tooltip text and image from the provider's Controls. Choosing a menu
 * item raises ActivateControl and then focuses that control. Several inherited appearance
 * properties are overridden only to hide them from the designer and editor.
 */
namespace Basis.Windows.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	using Basis.Windows.Forms.Validation;
	using Basis.Windows.Forms.Utilities;

	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ToolTip))]
	public class ValidationVisualizer : Panel
	{
		/// <summary>
		/// Changed only through Provider, which keeps the Validated subscription in step with this
		/// field.
		/// </summary>
		private ValidationProvider _Provider;
		private ToolTip _ToolTip;

		/// <summary>
		/// While false, OnResize snaps any other size back to 32 by 32.
		/// </summary>
		private bool _CanSetSize;

		/// <summary>
		/// Initializes a new instance of ValidationVisualizer.
		/// </summary>
		public ValidationVisualizer()
		{
			Initialize();
		}

		/// <summary>
		/// Initializing the control
		/// </summary>
		private void Initialize()
		{
			// Set the default visual layout and image
			BackColor = Color.FromArgb(0, 255, 255, 255);
			BackgroundImageLayout = ImageLayout.Stretch;
			// Weight 0 is also the starting weight in Provider_Validated, so a provider with no
			// failing controls ends on this same image.
			BackgroundImage = GetImage(0, false);
			this.Size = new Size(32, 32);

			// create context menu strip
			this.ContextMenuStrip = new ContextMenuStrip();
			this.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

			//create tooltip
			_ToolTip = new ToolTip();
			_ToolTip.SetToolTip(this, Resources.Strings.VAL_NoErrorsFound);
		}

		/// <summary>
		/// Helper to extract the correct image from resources.
		/// </summary>
		/// <param name="weight">The errorweight of the information to representate</param>
		/// <returns></returns>
		private Image GetImage(int weight, bool smallImage)
		{
			Icon icon;
			// Any weight that matches none of Error, Information or Warning falls through to the
			// OK icon.
			switch (weight)
			{
				case (int)ErrorWeightTypes.Error:
					icon = Resources.Images.ScrollError;
					break;

				case (int)ErrorWeightTypes.Information:
					icon = Resources.Images.ScrollInformation;
					break;

				case (int)ErrorWeightTypes.Warning:
					icon = Resources.Images.ScrollWarning;
					break;

				default:
					icon = Resources.Images.ScrollOk;
					break;

			}

			if (smallImage)
			{
				// Menu items use the smallest image the icon contains; the panel background uses
				// the icon's default bitmap.
				IconStriper striper = new IconStriper(icon);
				return striper.FindIcon(IconStriper.DisplayType.Smallest).ToBitmap();
			}

			return icon.ToBitmap();
		}

		/// <summary>
		/// Gets or sets the validation provider this visualizer will visualize results from.
		/// </summary>
		public ValidationProvider Provider
		{
			get
			{
				return _Provider;
			}
			set
			{
				// Assigning the provider already held does nothing, so the handler is never
				// subscribed twice.
				if (_Provider != value)
				{
					if (_Provider != null)
					{
						// Without this, the old provider would keep refreshing this control after
						// being replaced.
						_Provider.Validated -= new EventHandler(Provider_Validated);
					}

					_Provider = value;

					if (_Provider != null)
					{
						_Provider.Validated += new EventHandler(Provider_Validated);
						// Refreshes now so the display shows the provider's current state without
						// waiting for its next validation.
						Provider_Validated(_Provider, EventArgs.Empty);
					}

				}
			}
		}

		internal bool CanSetSize
		{
			get
			{
				return _CanSetSize;
			}
			set
			{
				_CanSetSize = value;
			}
		}

		/// <summary>
		///  Resize Event handler
		/// </summary>
		protected override void OnResize(System.EventArgs eventargs)
		{
			if (!_CanSetSize)
			{
				if (this.Width != 32 || this.Height != 32)
				{
					this.Size = new Size(32, 32);
				}
			}
			base.OnResize (eventargs);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (ContextMenuStrip != null)
			{
				// Any mouse button opens the menu at the cursor, even when it has no items.
				ContextMenuStrip.Show(Control.MousePosition);
			}
		}


		/// <summary>
		/// Event handler for validationprovider validated event.
		/// </summary>
		/// <param name="sender">Sender object which caused the event. Typically the provider class</param>
		/// <param name="e">Eventargs for this event</param>
		private void Provider_Validated(object sender, EventArgs e)
		{
			// Keeps the highest weight seen so far; for failing controls with weights 1, 3 and 2
			// it ends at 3.
			int weight = 0;

			string tipText = "";

			// remove all items
			this.ContextMenuStrip.Items.Clear();

			// The sender is ignored and _Provider is read directly; this runs only through the
			// Provider setter and the subscription, which exist only while _Provider is non-null.
			if (!this.DesignMode && _Provider.Controls != null)
			{
				foreach(KeyValuePair<ISupportsValidation, ValidationRulesCollection> kvp in _Provider.Controls)
				{
					// Every key is cast to Control, so a key that is not a Control throws here.
					if (((Control) kvp.Key).Handle != IntPtr.Zero && kvp.Key.ErrorInfo.HasError)
					{
						ISupportsValidation valid = kvp.Key;
						Interfaces.ISupportsCaption scap = kvp.Key as Interfaces.ISupportsCaption;

						String itemText = valid.ErrorInfo.Description;

						if (scap != null)
						{
							// A caption "Name" with description "Required" gives "Name -
							// Required".
							itemText = scap.Caption + " - " + itemText;
						}				

						if (weight < (int) kvp.Key.ErrorInfo.HighestErrorWeight)
						{
							weight = (int) kvp.Key.ErrorInfo.HighestErrorWeight;
						}

						ToolStripItem item = new ToolStripMenuItem(itemText);
						item.Image = GetImage((int) kvp.Key.ErrorInfo.HighestErrorWeight, true);
						// The tag lets ContextMenuStrip_ItemClicked find the control again.
						item.Tag = kvp.Key;

						this.ContextMenuStrip.Items.Add(item);

						// Each failing control adds one tooltip line ending in " - " and a
						// newline.
						tipText += itemText + " - " + Environment.NewLine;
					}
				}
			}


			if (string.IsNullOrEmpty(tipText))
			{
				tipText = Resources.Strings.VAL_NoErrorsFound;
			}

			_ToolTip.SetToolTip(this, tipText );
			
			BackgroundImage = GetImage(weight, false);
		}

		private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag != null)
			{
				// Tags that are not controls are ignored, and then nothing is focused.
				Control ctrl = e.ClickedItem.Tag as Control;
				if (ctrl != null)
				{
					if (ActivateControl != null)
					{
						// Subscribers run before focus moves to the control.
						ActivateControl(this, new ControlActivationEventArgs(ctrl));
					}
					ctrl.Focus();
				}

			}
		}

		/// <summary>
		/// Raised with the control behind a clicked menu item, just before that control is focused.
		/// </summary>
		public event ControlActivationEventHandler ActivateControl;

		#region set all ContextMenu-properties hidden (from ancestor Control)
		
		// Indicates the context menuu set for this control
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		/// <summary>
		/// A strip assigned from outside would lack the ItemClicked handler added in Initialize,
		/// and its items are still cleared on every validation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		/// <summary>
		/// Initialize sets this to fully transparent white.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		/// <summary>
		/// Replaced on every validation, so a value set here lasts only until the provider
		/// validates again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage 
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override AutoSizeMode AutoSizeMode
		{
			get
			{
				return base.AutoSizeMode;
			}
			set
			{
				base.AutoSizeMode = value;
			}
		}
		#endregion
	}
}
