/*
 * Operations for updating tree node check states across children and parents.
 */
namespace Basis.Windows.Forms
{
    public enum NodesCheckState
    {
        CheckAllChilds,
        UncheckAllChilds,
        UpdateStateFromChilds,
        UpdateParentStates
    }
}
