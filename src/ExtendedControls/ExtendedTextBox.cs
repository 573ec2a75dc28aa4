using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.Validation;

namespace Basis.Windows.Forms.ExtendedControls
{
	/// <summary>The modified text box: cue banner and an error icon beside the text (twin of <see cref="ExtendedMaskedTextBox"/>).</summary>
	class ExtendedTextBox : System.Windows.Forms.TextBox
	{
		private const int EM_SETCUEBANNER = 0x1501;

		private readonly Panel _Panel;
		private readonly ToolTip _ToolTip = new ToolTip();
		private ErrorInfo _ErrorInfo = new ErrorInfo();
		private string _CueBanner;

		public ExtendedTextBox()
		{
			_Panel = new Panel { Size = new Size(20, Height), BackgroundImageLayout = ImageLayout.Center, Visible = false, Cursor = Cursors.Default };
			Controls.Add(_Panel);
		}

		/// <summary>Shows the icon of the error weight with the description as tooltip, or hides it.</summary>
		public ErrorInfo ErrorInfo
		{
			get { return _ErrorInfo; }
			set
			{
				_ErrorInfo = value;
				Image image = null;
				if (_ErrorInfo.HasError)
				{
					switch (_ErrorInfo.HighestErrorWeight)
					{
						case ErrorWeightTypes.Error: image = Resources.Images.Error; break;
						case ErrorWeightTypes.Warning: image = Resources.Images.Warning; break;
						case ErrorWeightTypes.Information: image = Resources.Images.Information; break;
					}
					_ToolTip.SetToolTip(_Panel, _ErrorInfo.Description);
				}
				SetImage(image);
			}
		}

		public string CueBanner
		{
			get { return _CueBanner; }
			set
			{
				if (value != _CueBanner)
				{
					_CueBanner = value;
					NativeMethods.SendMessage(Handle, EM_SETCUEBANNER, 0, _CueBanner);
				}
			}
		}

		/// <summary>The icon goes opposite the text, and the margin on that side keeps the text clear of it.</summary>
		private void SetImage(Image image)
		{
			if (image == null && _Panel.BackgroundImage == null)
				return;
			bool left = TextAlign == HorizontalAlignment.Right;
			NativeMethods.SendMessage(Handle, NativeMethods.EM_SETMARGINS, left ? NativeMethods.EC_LEFTMARGIN : NativeMethods.EC_RIGHTMARGIN, image == null ? 0 : (left ? _Panel.Width : _Panel.Width * 65536));
			_Panel.Visible = image != null;
			_Panel.BackgroundImage = image == null ? null : new Bitmap(image, new Size(14, 14));
			if (image != null)
			{
				_Panel.Size = new Size(20, Height);
				_Panel.Dock = left ? DockStyle.Left : DockStyle.Right;
			}
		}
	}
}
