/*
 * Immutable value that names a grid cell either by position or by name and tag. Each constructor
 * fills one pair and leaves the other at its default. IsNameSet and IsTagSet tell which form a
 * value holds.
 */
#region Using Directives

#endregion

namespace Basis.Windows.Forms.XamlBrowser
{
    public struct XamlCellDefinition
    {
        #region Private Fields


        private readonly int _Row;
        private readonly int _Column;

        private readonly string _Name;
        private readonly string _Tag;


        #endregion

        #region Constructor
        

        public XamlCellDefinition(int rowIndex, int columnIndex)
        {
            _Row = rowIndex;
            _Column = columnIndex;

            _Name = null;
            _Tag = null;
        }

        /// <summary>
        /// Position stays at 0,0 here, so RowIndex and ColumnIndex alone cannot tell a named cell
        /// from the top-left cell. Check IsNameSet or IsTagSet first.
        /// </summary>
        public XamlCellDefinition(string name, string tag)
        {
            _Row = 0;
            _Column = 0;

            _Name = name;
            _Tag = tag;
        }


        #endregion

        #region Properties


        public bool IsTagSet
        {
            get
            {
                // An empty string counts as not set, the same as null.
                return string.IsNullOrEmpty(_Tag) == false;
            }
        }

        public bool IsNameSet
        {
            get
            {
                return string.IsNullOrEmpty(_Name) == false;
            }
        }


        #endregion
        
        #region Public Properties


        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public string Tag
        {
            get
            {
                return _Tag;
            }
        }

        public int RowIndex
        {
            get
            {
                return _Row;
            }
        }

        public int ColumnIndex
        {
            get
            {
                return _Column;
            }
        }

        #endregion
    }
}
