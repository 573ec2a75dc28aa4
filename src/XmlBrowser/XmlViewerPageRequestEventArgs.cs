/*
 * Data for a link the XmlViewer browser tried to follow, split into url, query and scheme. The
 * constructors chain so that each one sets one more field, and any field not passed stays null.
 */
#region Using Directives

using System;

#endregion

namespace Basis.Windows.Forms.XmlBrowser
{
    public class XmlViewerPageRequestEventArgs : EventArgs
    {
        private readonly string _Scheme;
        private readonly string _Url;
        private readonly string _Query;
		
        public XmlViewerPageRequestEventArgs(string url)
        {
            _Url = url;
        }

        public XmlViewerPageRequestEventArgs(string url, string query):this(url)
        {
            _Query = query;
        }

        public XmlViewerPageRequestEventArgs(string url, string query, string scheme) : this(url, query)
        {
            _Scheme = scheme;
        }

        public string Scheme
        {
            get
            {
                return _Scheme;
            }
        }

        /// <summary>
        /// XmlViewer puts the link's host here, or the decoded path and query when the link has no
        /// host.
        /// </summary>
        public string Url
        {
            get
            {
                return _Url;
            }
        }

        public string Query
        {
            get
            {
                return _Query;
            }
        }
    }
}
