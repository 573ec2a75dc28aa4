using System;
using System.Threading;
using System.ComponentModel;

namespace Basis.Windows.Forms.XmlBrowser
{
	[ToolboxItem(false)]
	public abstract class XmlViewerBaseSource
	{
		private String	_Output;
		private bool	_RunAsync;	

		#region Properties
		virtual public bool RunGenerationAsync
		{
			get
			{
				return _RunAsync;
			}
			set
			{
				_RunAsync = value;
			}
		}

		public String Output
		{
			get
			{
				return _Output;
			}
			protected set
			{
				// Every assignment raises ContentChanged, even when the value is unchanged.
				_Output = value;

				// raise event
				OnContentChanged( EventArgs.Empty );
			}
		}
		#endregion

		protected void OnPropertyChanged( string propertyName )
		{
			// In async mode Generate runs on a thread-pool thread, so Output and ContentChanged
			// are raised off the UI thread and subscribers must marshal back themselves.
			if (this.RunGenerationAsync)
			{
				ThreadPool.QueueUserWorkItem ( delegate
				                       {
				                       		this.Generate();
				                       });				
			}
			else
			{
				this.Generate();
			}
		}

		internal event EventHandler ContentChanged;

		protected virtual void OnContentChanged( EventArgs e )
		{
			if (ContentChanged != null)
			{
				ContentChanged(this, e);
			}
		}

		protected abstract void Generate();
	}
}
