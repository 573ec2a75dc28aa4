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
		private readonly object	_GenerateLock = new object();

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
			// are raised off the UI thread and subscribers must marshal back themselves. One runs
			// at a time; each reads the current fields, so the last to run shows the last change.
			if (this.RunGenerationAsync)
			{
				ThreadPool.QueueUserWorkItem ( delegate
				                       {
				                       		lock (_GenerateLock)
				                       		{
				                       			this.Generate();
				                       		}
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
