/*
 * Event data for updated cells. The sequence reference is stored as passed, and only the
 * constructor can set it.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Basis.Windows.Forms.XamlBrowser
{
    public class XamlCellUpdatedEventArgs : EventArgs
    {
        #region Constructor


        public XamlCellUpdatedEventArgs(IEnumerable<XamlCellDefinition> cellDefinitions)
        {
            Cells = cellDefinitions;
        }


        #endregion

        #region Public Properties


        public IEnumerable<XamlCellDefinition> Cells
        {
            get; private set;
        }


        #endregion
    }
}
