// Stand-in for the Infragistics grid (enums, event arguments, UI elements), written from this project's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, Disabled }

    public enum AllowAddNew { Default, No, FixedAddRowOnTop }

    public enum AllowColSizing { Free, Synchronized }

    public enum AutoFitStyle { None, ExtendLastColumn }

    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect }

    public enum CellDisplayStyle { Default, FormattedText }

    public enum ColumnAutoSizeMode { AllRowsInBand }

    public enum ColumnStyle { Double }

    public enum FilterClearButtonLocation { RowSelector }

    public enum FilterComparisionOperator
    {
        Equals, NotEquals, GreaterThan, GreaterThanOrEqualTo, LessThan, LessThanOrEqualTo, Like, NotLike, Match, DoesNotMatch,
        StartsWith, DoesNotStartWith, EndsWith, DoesNotEndWith, Contains, DoesNotContain
    }

    public enum FilterEvaluationTrigger { Default, OnCellValueChange }

    public enum FilterLogicalOperator { And, Or }

    public enum FilterOperandStyle { FilterCellValue }

    public enum FilterOperatorDefaultValue { Contains }

    public enum FilterOperatorLocation { WithOperand }

    public enum FilterUIType { FilterRow }

    public enum FixedHeaderIndicator { Button }

    public enum GroupByRowInitialExpansionState { Default, Expanded }

    public enum GroupBySummaryDisplayStyle { SummaryCells }

    public enum HeaderClickAction { Default, SortMulti }

    public enum HeaderStyle { Default, Standard, WindowsVista }

    public enum PosChanged { Moved, Swapped, Sized }

    public enum RefreshRow { FireInitializeRow, ReloadData }

    public enum RowSizing { AutoFixed }

    public enum ScrollBounds { ScrollToFill }

    public enum ScrollStyle { Immediate }

    public enum SelectType { Default, None, Extended }

    public enum ShowExpansionIndicator { Always, CheckOnExpand }

    public enum SortIndicator { None, Ascending, Descending, Disabled }

    [Flags]
    public enum SpecialRowSeparator { FilterRow = 1, FixedRows = 2 }

    [Flags]
    public enum SummaryDisplayAreas { Bottom = 1, GroupByRowsFooter = 2 }

    public enum SummaryPosition { UseSummaryPositionColumn }

    public enum SummaryType { Sum, Average, Minimum, Maximum, Custom }

    public enum SupportDataErrorInfo { RowsAndCells }

    public enum TabNavigation { NextControlOnLastCell }

    public enum UltraGridAction { EnterEditMode, ExitEditMode }

    public enum UpdateMode { Default, OnCellChange }

    public enum UseScrollWindow { None }

    public enum ViewStyle { MultiBand, SingleBand }

    public enum ViewStyleBand { OutlookGroupBy }

    public class AfterColPosChangedEventArgs : EventArgs
    {
        internal AfterColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] headers)
        {
            PosChanged = posChanged;
            ColumnHeaders = headers;
        }

        public PosChanged PosChanged { get; }
        public ColumnHeader[] ColumnHeaders { get; }
    }

    public class AfterRowFilterChangedEventArgs : EventArgs
    {
        public AfterRowFilterChangedEventArgs(UltraGridColumn column, ColumnFilter newColumnFilter) { }
    }

    public class AfterSelectChangeEventArgs : EventArgs
    {
        internal AfterSelectChangeEventArgs(Type type) { Type = type; }

        /// <summary>Type of the objects whose selection changed.</summary>
        public Type Type { get; }
    }

    public class BandEventArgs : EventArgs
    {
    }

    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        internal BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue)
        {
            Cell = cell;
            NewValue = newValue;
        }

        public UltraGridCell Cell { get; }
        public object NewValue { get; }
    }

    public class BeforeRowFilterChangedEventArgs : CancelEventArgs
    {
        internal BeforeRowFilterChangedEventArgs(ColumnFilter newColumnFilter) { NewColumnFilter = newColumnFilter; }

        /// <summary>The filter the grid would apply; a handler that cancels applies its own.</summary>
        public ColumnFilter NewColumnFilter { get; }
    }

    public class CellDataErrorEventArgs : EventArgs
    {
        public bool RaiseErrorEvent { get; set; } = true;
        public bool RestoreOriginalValue { get; set; } = true;
        public bool StayInEditMode { get; set; }
    }

    public class CellEventArgs : EventArgs
    {
        internal CellEventArgs(UltraGridCell cell) { Cell = cell; }

        public UltraGridCell Cell { get; }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        internal DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }

        public UltraGridRow Row { get; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        internal InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }

        public UltraGridLayout Layout { get; }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        internal InitializeRowEventArgs(UltraGridRow row, bool reInitialize)
        {
            Row = row;
            ReInitialize = reInitialize;
        }

        public UltraGridRow Row { get; }
        public bool ReInitialize { get; }
    }

    public class RowEventArgs : EventArgs
    {
        internal RowEventArgs(UltraGridRow row) { Row = row; }

        public UltraGridRow Row { get; }
    }

    /// <summary>The area holding headers, rows and summary footers.</summary>
    public class RowColRegionIntersectionUIElement : UIElement
    {
        internal RowColRegionIntersectionUIElement(UIElement parent, Rectangle rect) : base(parent, rect, null) { }
    }

    /// <summary>A cell; its context is the UltraGridCell.</summary>
    public class CellUIElement : UIElement
    {
        internal CellUIElement(UIElement parent, Rectangle rect, UltraGridCell cell) : base(parent, rect, cell) { }
    }

    /// <summary>A summary footer; its context is the RowsCollection it sums up.</summary>
    public class SummaryFooterUIElement : UIElement
    {
        internal SummaryFooterUIElement(UIElement parent, Rectangle rect, RowsCollection rows) : base(parent, rect, rows) { }
    }

    /// <summary>The line between fixed rows (filter row, add row, footer) and the other rows.</summary>
    public class SpecialRowSeparatorUIElement : UIElement
    {
        internal SpecialRowSeparatorUIElement(UIElement parent, Rectangle rect) : base(parent, rect, null) { }
    }
}
