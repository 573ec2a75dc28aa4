/*
 * Resolves help references of the form //Group/ChildKey and shows them, either from a local CHM
 * file or by starting a wiki page address. Create reads the configured provider from a new
 * TampaSettings and returns the matching subclass. ShowHelp hands the result of the subclass's
 * StripUrl straight to Show. IsUrlValid checks the reference's shape first and only then requires
 * StripUrl to give a non-empty value. In the CHM variant StripUrl also stores the keyword that
 * Show reads, so the two work as a pair.
 */
using System.Windows.Forms;
using Basis.Tools;
using System.IO;
using System;
using Basis.Windows.Forms.Utilities;
using System.Diagnostics;

namespace Basis.Windows.Forms.Help
{
    /// <summary>
    /// Basisklasse eines Online- oder Offline Helpsystems
    /// </summary>
    public abstract class HelpCallBase : IHelpCall
    {
        #region private Felder
        private readonly TampaSettings _Settings;
        #endregion

        #region abstract Member
        protected abstract string StripUrl(string url);
        
        protected abstract void Show(string strippedUrl);
        #endregion

        #region statischer HelpCall Erzeuger
        
        /// <summary>
        /// Returns null when HelpProvider is neither Wiki nor Chm, so callers must check the result
        /// before use.
        /// </summary>
        public static IHelpCall Create()
        {
            var settings = new TampaSettings();
            switch (settings.HelpProvider)
            {
                case HelpProviderTypes.Wiki:
                    return new HelpCallWiki(settings);
                case HelpProviderTypes.Chm:
                    return new HelpCallChm(settings);
                default: 
                    return null;
            }
        }
        #endregion

        #region Konstruktor
        internal HelpCallBase(TampaSettings settings)
        {
            _Settings = settings;
        }
        #endregion

        #region protected Eigenschaften
        
        /// <summary>
        /// Names are appended to this with no separator added, so HelpPath must end with one:
        /// "help/" with group "Orders" gives "help/Orders.chm".
        /// </summary>
        protected string Path
        {
            get { return _Settings.HelpPath; }
        }
        #endregion

        #region IHelpCall Member
        
        void IHelpCall.ShowHelp(string url)
        {
            Show(StripUrl(url));
        }
      
        /// <summary>
        /// Trace for "//Orders/42": the prefix check passes, "Orders/42" contains a slash, and the
        /// outcome then rests on StripUrl. Null or empty input returns false with msg left null.
        /// </summary>
        bool IHelpCall.IsUrlValid(string url, out string msg)
        {
            var usedUrl = url;
            msg = null;
            if (!string.IsNullOrEmpty(url))
            {
                if (!usedUrl.StartsWith("//"))
                {
                    msg = "Uri needs to start with '//' ==> [//Group/ChildKey]";
                    return false;
                }
                usedUrl = usedUrl.Remove(0, 2);
                if (!usedUrl.Contains("/"))
                {
                    msg = "Uri must contain one Childkey ==> [//Group/ChildKey]";
                    return false;
                }
                // Passes the original url rather than the trimmed copy; each StripUrl handles the
                // leading "//" itself.
                return !string.IsNullOrEmpty(StripUrl(url));
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Zeigt Hilfe aus lokalen CHM-Dateien an.
    /// </summary>
    public class HelpCallChm : HelpCallBase
    {
        #region private Felder
        
        /// <summary>
        /// Written as a side effect of StripUrl and read by Show; IsUrlValid also calls StripUrl,
        /// so it overwrites this value too.
        /// </summary>
        private string _LastKeyWord;
        #endregion

        #region überschriebener virtueller Member
        protected override string StripUrl(string url)
        {
            string file;
            SplitUrl(url, out file, out _LastKeyWord);
            return file;
        }
        
        protected override void Show(string strippedUrl)
        {
            // FindHelpFile gives null when the CHM file is missing, and in that case nothing is
            // shown.
            if (!string.IsNullOrEmpty(strippedUrl))
            {
                // A numeric keyword such as "42" opens that topic id; any other text is looked up
                // in the keyword index.
                HelpNavigator navigator = Utilities.Tools.IsNumeric(_LastKeyWord)
                                        ? HelpNavigator.TopicId
                                        : HelpNavigator.KeywordIndex;
                System.Windows.Forms.Help.ShowHelp(null, strippedUrl , navigator, _LastKeyWord);
            }
        }
        #endregion

        #region Konstruktor
        
        internal HelpCallChm(TampaSettings settings) :
            base(settings)
        {
        }
        #endregion

        #region private Helfer
       
        /// <summary>
        /// Everything after the first slash becomes the keyword: "//Orders/Sub/Key" gives file
        /// "Orders" and keyword "Sub/Key". At least one slash must follow the optional prefix,
        /// otherwise IndexOf returns -1 and Substring throws.
        /// </summary>
        private  void SplitUrl(string url, out string helpfile, out string keyWord)
        {
            if (url.StartsWith("//"))
            {
                url = url.Remove(0, 2);
            }
            helpfile = url.Substring(0, url.IndexOf("/"));
            keyWord = url.Substring(url.IndexOf("/") + 1);
            helpfile = FindHelpFile(helpfile);
        }

        private string FindHelpFile(string fileName)
        {
            string testFile = Path + fileName + ".chm";
            if (File.Exists(testFile))
            {
                return testFile;
            }
            return null;
        }
        #endregion
    }

    public class HelpCallWiki : HelpCallBase
    {
        internal HelpCallWiki(TampaSettings settings) : base(settings)
        {
        }

        protected override string StripUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            // Only the last segment is kept: "//Orders/Sub/Key" becomes Path +
            // "index.php?title=Key".
            var uriParts = url.Split('/');
            url = uriParts[uriParts.Length - 1];
            return Path + "index.php?title=" + url;
        }

        protected override void Show(string strippedUrl)
        {
            // The built address is started as the process file name, and the Process object is
            // disposed once Start returns.
            using (var process = new Process {StartInfo = {FileName = strippedUrl}})
                process.Start();
        }
    } 
}
