// Stand-in for the maker's program settings (Basis.Tools), written from this project's calls.
using System;
using System.Configuration;

namespace Basis.Tools
{
    /// <summary>
    /// Where help is looked up.
    /// </summary>
    public enum HelpProviderTypes
    {
        None,
        Wiki,
        Chm
    }

    /// <summary>
    /// HelpProvider and HelpPath come from the application's appSettings.
    /// </summary>
    public class TampaSettings
    {
        public TampaSettings()
        {
            HelpProviderTypes provider;
            Enum.TryParse(ConfigurationManager.AppSettings["HelpProvider"], true, out provider);
            HelpProvider = provider;
            HelpPath = ConfigurationManager.AppSettings["HelpPath"];
        }

        public HelpProviderTypes HelpProvider { get; set; }

        /// <summary>
        /// The CHM folder or the wiki address, ending with a separator.
        /// </summary>
        public string HelpPath { get; set; }
    }
}
