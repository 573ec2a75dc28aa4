/*
 * Help contract: checks a URL, returning a message through msg, and shows help for it.
 */
namespace Basis.Windows.Forms.Help
{
    public interface IHelpCall
    {
        bool IsUrlValid(string url, out string msg);
        void ShowHelp(string url);
    }
}
