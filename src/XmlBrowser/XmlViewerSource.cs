/*
 * Two data sources that build the viewer's HTML by running an XSLT stylesheet over an XmlDocument
 * and placing the result in Output inside Generate. They differ in the transform class and in
 * RunGenerationAsync, which is true for the compiled transform and false for the other. Setting
 * XmlDocument or XslLayout calls OnPropertyChanged with "Document" or "Layout", not with the
 * property's own name.
 */
#region Using Directives

using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

#endregion

namespace Basis.Windows.Forms.XmlBrowser
{
    /// <summary>
    ///     Provides a data source for the XML viewer implementation
    /// </summary>
    [ToolboxItem(false)]
    public class XmlViewerSource : XmlViewerBaseSource
    {
        #region Private Fields

        private XmlDocument _Document;
        private XslCompiledTransform _Layout;

        #endregion

        #region Constructor


        public XmlViewerSource()
        {
            Initialize();
        }


        #endregion

        #region Properties


        public XmlDocument XmlDocument
        {
            get
            {
                return _Document;
            }
            set
            {
                _Document = value;
                OnPropertyChanged("Document");
            }
        }

        public XslCompiledTransform XslLayout
        {
            get
            {
                return _Layout;
            }
            set
            {
                _Layout = value;
                OnPropertyChanged("Layout");
            }
        }

        #endregion

        #region Protected Methods


        protected override void Generate()
        {
            // Nothing is produced until both the document and the layout are set, so Output keeps
            // its previous value until then.
            if (XslLayout == null || XmlDocument == null)
            {
                return;
            }

            var writer = new StringWriter();
            // The null argument list runs the stylesheet without parameters or extension objects,
            // and the whole result is collected in memory before Output is set.
            XslLayout.Transform(XmlDocument, null, writer);
            Output = writer.ToString();
            writer.Dispose();
        }


        #endregion

        #region Private Methods


        private void Initialize()
        {
            RunGenerationAsync = true;
        }


        #endregion
    }


    /// <summary>
    /// Same behaviour as XmlViewerSource, using the XslTransform class.
    /// </summary>
    public class XmlViewerSourceDeprecated : XmlViewerBaseSource
    {
        #region Private Fields

        private XmlDocument _Document;
        private XslTransform _Layout;

        #endregion

        #region Constructor


        public XmlViewerSourceDeprecated()
        {
            Initialize();
        }


        #endregion

        #region Properties


        public XmlDocument XmlDocument
        {
            get
            {
                return _Document;
            }
            set
            {
                _Document = value;
                OnPropertyChanged("Document");
            }
        }

        public XslTransform XslLayout
        {
            get
            {
                return _Layout;
            }
            set
            {
                _Layout = value;
                OnPropertyChanged("Layout");
            }
        }

        #endregion

        #region Protected Methods


        protected override void Generate()
        {
            // Like XmlViewerSource, Output is left unchanged until both the document and the
            // layout are set.
            if (XslLayout == null || XmlDocument == null)
            {
                return;
            }

            var writer = new StringWriter();
            XslLayout.Transform(XmlDocument, null, writer);
            Output = writer.ToString();
            writer.Dispose();
        }


        #endregion

        #region Private Methods


        private void Initialize()
        {
            RunGenerationAsync = false;
        }


        #endregion
    }
}
