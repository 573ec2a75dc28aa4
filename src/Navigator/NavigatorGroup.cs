using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;

namespace Basis.Windows.Forms.Navigator
{
	/// <summary>
	/// One page of the navigator. PropertyChanged reports Text, Image, Checked, Hidden and
	/// VisibleIndex by name, except between BeginUpdate and EndUpdate.
	/// </summary>
	[TypeConverter(typeof(NavigatorGroupConverter))]
	[ToolboxItem(false)]
	public class NavigatorGroup : ContainerControl, INotifyPropertyChanged, IDecorated
	{
		private Decorator _Decorator;
		private Image _Image;
		private bool _Hidden, _Checked;
		private int _VisibleIndex = -1;
		private int _UpdateCount;

		public NavigatorGroup()
		{
			// A fresh GUID gives each group a distinct Key, as GroupPanel does.
			this.Key = Guid.NewGuid().ToString();
			base.Text = "NavigatorGroup";
			_Decorator = StyleManager.Decorate(this);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Key is stored as Name.
		/// </summary>
		public string Key
		{
			get { return this.Name; }
			set { this.Name = value; }
		}

		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; OnPropertyChanged("Text"); }
		}

		public Image Image
		{
			get { return _Image; }
			set { _Image = value; OnPropertyChanged("Image"); }
		}

		public bool Hidden
		{
			get { return _Hidden; }
			set { _Hidden = value; OnPropertyChanged("Hidden"); }
		}

		public bool Checked
		{
			get { return _Checked; }
			set { _Checked = value; OnPropertyChanged("Checked"); }
		}

		/// <summary>
		/// Position among the groups; -1 until the collection sets it to the insert position.
		/// </summary>
		public int VisibleIndex
		{
			get { return _VisibleIndex; }
			set { _VisibleIndex = value; OnPropertyChanged("VisibleIndex"); }
		}

		public void BeginUpdate()
		{
			_UpdateCount++;
		}

		public void EndUpdate()
		{
			if (_UpdateCount > 0)
				_UpdateCount--;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (_UpdateCount == 0 && PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_Decorator == null || !_Decorator.BeforePaint(e))
			{
				base.OnPaint(e);
				if (_Decorator != null)
					_Decorator.AfterPaint(e);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (_Decorator == null || !_Decorator.BeforePaintBackground(e))
			{
				base.OnPaintBackground(e);
				if (_Decorator != null)
					_Decorator.AfterPaintBackground(e);
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (_Decorator == null || !_Decorator.BeforeWndProc(ref m))
			{
				base.WndProc(ref m);
				if (_Decorator != null)
					_Decorator.AfterWndProc(ref m);
			}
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
