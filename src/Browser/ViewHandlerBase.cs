/*
 * Base for storing saved grid views for one employee and program key. Subclasses implement
 * Populate to fill the shared Views list, Persist to store one view and Delete to remove one. The
 * employee, program key and list are fixed at construction.
 */
namespace Basis.Windows.Forms.Browser
{
    public abstract class ViewHandlerBase
    {
        private readonly int _EmployeeId;
        private readonly string _ProgramKey;
        private readonly ViewList _Views;

        public ViewHandlerBase(int employeeId, string programKey)
        {
            this._Views = new ViewList();
            this._EmployeeId = employeeId;
            this._ProgramKey = programKey;
        }

        public abstract bool Delete(ViewObject view);
        public abstract bool Persist(ViewObject view);
        public abstract void Populate();

        public int EmployeeId =>
            this._EmployeeId;

        public string ProgramKey =>
            this._ProgramKey;

        public ViewList Views =>
            this._Views;
    }
}
