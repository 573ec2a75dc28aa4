using System;

namespace Basis.Windows.Forms.Validation
{
    /// <summary>
    /// Arguments of <see cref="ValidationRulesCollectionEventHandler"/>.
    /// </summary>
    public class ValidationRulesCollectionEventArgs : EventArgs
    {
    }
}
