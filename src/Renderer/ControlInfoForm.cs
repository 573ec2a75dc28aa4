using System.Collections.Generic;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer
{
	/// <summary>
	/// Developer window that lists the controls registered with the StyleManager and the
	/// decorator each one has.
	/// </summary>
	internal class ControlInfoForm : System.Windows.Forms.Form
	{
		private readonly System.Windows.Forms.ListView _List = new System.Windows.Forms.ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

		public ControlInfoForm()
		{
			Text = "Decorated controls";
			Width = 600;
			_List.Columns.Add("Control", 250);
			_List.Columns.Add("Name", 120);
			_List.Columns.Add("Decorator", 210);
			Controls.Add(_List);
		}

		/// <summary>
		/// The StyleManager's registry; Reset lists it again.
		/// </summary>
		public List<IDecorated> Decoratees { get; set; }

		/// <summary>
		/// Lists the registered controls again once the message loop runs, because a control
		/// registers before it has stored its decorator.
		/// </summary>
		public void Reset()
		{
			if (IsHandleCreated && !IsDisposed)
				BeginInvoke(new MethodInvoker(Fill));
		}

		private void Fill()
		{
			if (IsDisposed || Decoratees == null)
				return;
			_List.BeginUpdate();
			_List.Items.Clear();
			foreach (IDecorated decoratee in Decoratees)
			{
				Control control = decoratee as Control;
				_List.Items.Add(new ListViewItem(new string[] {
					decoratee.GetType().FullName,
					control == null ? "" : control.Name,
					decoratee.Decorator == null ? "" : decoratee.Decorator.GetType().FullName }));
			}
			_List.EndUpdate();
		}
	}
}
