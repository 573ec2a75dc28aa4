/*
 * Extends a masked text box with a small docked panel that shows a validation icon and its
 * description as a tooltip, plus a cue banner. The margin on the side where the panel docks is
 * reserved through EM_SETMARGINS so the text does not run under the icon.
 */
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.Validation;

namespace Basis.Windows.Forms.ExtendedControls
{
	/// <summary>The modified maked text box.</summary>
	class ExtendedMaskedTextBox : System.Windows.Forms.MaskedTextBox
	{
		private const int ECM_FIRST = 0x1500;
		private const int EM_SETCUEBANNER = ECM_FIRST + 1;

		/// <summary>
		/// Docked inside the text box; it is hidden until an image is assigned.
		/// </summary>
		private readonly Panel _Panel;
		private readonly ToolTip _ToolTip;
		private Image _Image;
		private ErrorInfo _ErrorInfo = new ErrorInfo();
		private string _CueBanner;

		/// <summary>Initializes a new instance of the <see cref="ExtendedMaskedTextBox" /> class.</summary>
		public ExtendedMaskedTextBox()
		{
			_ToolTip = new ToolTip();

			_Panel = new Panel();
			_Panel.Size = new Size(20, Height);
			_Panel.BackgroundImageLayout = ImageLayout.Stretch;
			_Panel.Visible = false;
			_Panel.Cursor = Cursors.Default;
			Controls.Add(_Panel);
		}

		/// <summary>Gets or sets the error info.</summary>
		/// <value>The error info.</value>
		public ErrorInfo ErrorInfo
		{
			get
			{ 
				return _ErrorInfo;
			}
			set
			{ 
				_ErrorInfo = value;

				// Only these three weights pick an image, and any other weight leaves the current
				// image in place; the tooltip is updated only when there is an error.
				if (_ErrorInfo.HasError)
				{
					switch (_ErrorInfo.HighestErrorWeight)
					{
						case ErrorWeightTypes.Error:
							this.Image = Basis.Windows.Forms.Resources.Images.Error;
							break;
						case ErrorWeightTypes.Warning:
							this.Image = Basis.Windows.Forms.Resources.Images.Warning;
							break;
						case ErrorWeightTypes.Information:
							this.Image = Basis.Windows.Forms.Resources.Images.Information;
							break;
					}

					_ToolTip.SetToolTip(_Panel, _ErrorInfo.Description);
				}
				else
				{
					this.Image = null;
				}

			}
		}

		/// <summary>Gets or sets the image.</summary>
		/// <value>The image.</value>
		public Image Image
		{
			get
			{
				return _Image;
			}

			set
			{
				// Compares by reference, so assigning the same Image object again does nothing.
				if (value != _Image)
				{
					_Image = value;

					if (_Image == null)
					{
						// Clearing the image resets both margins, since the panel may have been
						// docked on either side.
						SetLeftMargin(0);
						SetRightMargin(0);
						_Panel.Visible = false;
					}
					else
					{
						// The icon is scaled to 14x14 and centred in a 20-pixel-wide panel that is
						// as tall as the box.
						_Panel.BackgroundImage = new Bitmap(_Image, new Size(14, 14));
						_Panel.BackgroundImageLayout = ImageLayout.Center;
						_Panel.Size = new Size(20, Height);
						// Right-aligned text gets the icon on the left, and any other alignment
						// gets it on the right.
						if (TextAlign == HorizontalAlignment.Right)
						{
							SetLeftMargin(_Panel.Width);
							_Panel.Dock = DockStyle.Left;
							_Panel.Visible = true;
						}
						else
						{
							SetRightMargin(_Panel.Width);
							_Panel.Dock = DockStyle.Right;
							_Panel.Visible = true;
						}
					}
				}
			}
		}

		/// <summary>Gets or sets the cue banner.</summary>
		/// <value>The cue banner.</value>
		public string CueBanner
		{
			get
			{ 
				return _CueBanner;
			}
			set
			{ 
				if (value != _CueBanner)
				{
					_CueBanner = value;
					// Reading Handle creates the native window if needed, so the banner is sent
					// even before the control is shown.
					NativeMethods.SendMessage(Handle, EM_SETCUEBANNER, 0, _CueBanner);
				}
			}
		}

		/// <summary>Sets the right margin.</summary>
		/// <param name="margin">The margin.</param>
		protected void SetRightMargin(int margin)
		{
			// The right margin goes in the high word of lParam: a margin of 20 becomes 1310720.
			int lparam = margin * 65536;
			NativeMethods.SendMessage(this.Handle, NativeMethods.EM_SETMARGINS, NativeMethods.EC_RIGHTMARGIN, lparam);
		}

		/// <summary>Sets the left margin.</summary>
		/// <param name="margin">The margin.</param>
		protected void SetLeftMargin(int margin)
		{
			int lparam = margin & 65535;
			NativeMethods.SendMessage(this.Handle, NativeMethods.EM_SETMARGINS, NativeMethods.EC_LEFTMARGIN, lparam);
		}
	}
}
