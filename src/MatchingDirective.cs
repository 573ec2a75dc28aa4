namespace Basis.Windows.Forms
{
    /// <summary>Names the member of the data source that input is matched against.</summary>
    public struct MatchingDirective
    {
    }
}
