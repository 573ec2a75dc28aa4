using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Basis.Windows.Forms.XmlBrowser
{
	[ToolboxItem(false)]
	public class XmlViewerFileSource : XmlViewerBaseSource
	{
		private Uri					_DataFile;
		private Uri					_LayoutFile;
		
		private XmlDocument				_Document;
		private XslCompiledTransform	_Layout;

		#region accessors
		public Uri DataFile
		{
			get
			{
				return _DataFile;
			}
			set
			{
				// Assigning the same Uri again does not reload; a changed or new Uri loads the
				// file at once and triggers generation.
				if (_DataFile != value)
				{
					_DataFile = value;

					// and load imediatly
					this.Document = LoadDocument(value);
				}
			}
		}

		private XmlDocument Document
		{
			get
			{
				return _Document;
			}
			set
			{
				_Document = value;

				this.OnPropertyChanged("Document");
			}
		}

		private XslCompiledTransform Layout
		{
			get
			{
				return _Layout;
			}
			set
			{
				_Layout = value;

				this.OnPropertyChanged("Layout");
			}
		}

		public Uri LayoutFile
		{
			get
			{
				return _LayoutFile;
			}
			set
			{
				if (_LayoutFile != value)
				{
					_LayoutFile = value;

					// and load imediatly
					this.Layout = LoadLayout(value);
				}
			}
		}
		#endregion

		#region constructors / initialize

		/// <summary>
		/// Initializes a new instance of XmlViewerFileSource.
		/// </summary>
		public XmlViewerFileSource(Uri dataFile, Uri layoutFile, bool async)
		{
			this.Initialize(async);

			// The data file is set before the layout, so the first Generate finds no layout and
			// returns. Output is produced only once both are loaded.
			this.DataFile = dataFile;
			this.LayoutFile = layoutFile;
		}

		/// <summary>
		/// Initializes a new instance of XmlViewerFileSource which runs async allways (as default).
		/// </summary>
		/// <param name="dataFile"></param>
		/// <param name="layoutFile"></param>
		public XmlViewerFileSource(Uri dataFile, Uri layoutFile) : this()
		{
			this.DataFile = dataFile;
			this.LayoutFile = layoutFile;
		}

		/// <summary>
		/// Initializes a new instance of XmlViewerFileSource which runs async allways (as default).
		/// </summary>
		public XmlViewerFileSource()
		{
			this.Initialize(true);
		}

		private void Initialize(bool async)
		{
			this.RunGenerationAsync = async;
		}
		#endregion

		#region Internal operations - loading, transforming etc. 

		private static XmlDocument LoadDocument(Uri uri)
		{
			// Only LocalPath is used, so the Uri must point to a local file. A missing file
			// gives null, which makes Generate skip quietly; a null Uri throws here.
			if (System.IO.File.Exists(uri.LocalPath))
			{
				XmlDocument document = new XmlDocument();
				document.Load(uri.LocalPath);
				return document;
			}
			else
			{
				return null;
			}
		}

		private static XslCompiledTransform LoadLayout(Uri uri)
		{
			if (System.IO.File.Exists(uri.LocalPath))
			{
				XslCompiledTransform layout = new XslCompiledTransform();
				layout.Load( uri.LocalPath );
				return layout;
			}
			else
			{
				return null;
			}
		}
		#endregion

		/// <summary>
		/// genrate the output 
		/// </summary>
		protected override void Generate()
		{
			// Both the data and the layout must be loaded; otherwise Output keeps its previous
			// value.
			if (this.Layout == null ||
				this.Document == null )
			{
				return;
			}

			StringWriter swriter = new StringWriter();

			// A null argument list is passed, so the stylesheet runs with no parameters.
			_Layout.Transform(_Document, null, swriter);
			this.Output = swriter.ToString();
			
			swriter.Dispose(); 
		}
	}
}
