// Stand-in for the Infragistics grid (row filters and summaries), written from this project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A condition a row's cell value must meet.</summary>
    public class FilterCondition
    {
        protected FilterCondition()
        {
        }

        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue)
        {
            Column = column;
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }

        public UltraGridColumn Column { get; }
        public FilterComparisionOperator ComparisionOperator { get; }
        public object CompareValue { get; }

        /// <summary>
        /// Compares the row's cell with CompareValue: "" with Equals/NotEquals tests for an empty cell,
        /// ordered operators convert CompareValue to the column type, text operators compare the cell
        /// text without regard to case.
        /// </summary>
        public virtual bool MeetsCriteria(UltraGridRow row)
        {
            var cell = row.Cells[Column];
            object value = cell.Value;
            bool empty = Values.IsEmpty(value) || value as string == string.Empty;
            var op = ComparisionOperator;
            bool not = op == FilterComparisionOperator.NotEquals || op == FilterComparisionOperator.DoesNotStartWith
                       || op == FilterComparisionOperator.DoesNotEndWith || op == FilterComparisionOperator.DoesNotContain;
            string text = Convert.ToString(CompareValue, CultureInfo.CurrentCulture);
            switch (op)
            {
                case FilterComparisionOperator.StartsWith:
                case FilterComparisionOperator.DoesNotStartWith:
                    return not != cell.Text.StartsWith(text, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.EndsWith:
                case FilterComparisionOperator.DoesNotEndWith:
                    return not != cell.Text.EndsWith(text, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.Contains:
                case FilterComparisionOperator.DoesNotContain:
                    return not != (cell.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
                case FilterComparisionOperator.Equals:
                case FilterComparisionOperator.NotEquals:
                    if (text.Length == 0 || empty)
                        return not != (empty && text.Length == 0);
                    object compare;
                    return not != (Values.TryConvert(CompareValue, Column.DataType, out compare)
                                       ? Values.Compare(value, compare) == 0
                                       : string.Equals(cell.Text, text, StringComparison.CurrentCultureIgnoreCase));
                case FilterComparisionOperator.GreaterThan:
                case FilterComparisionOperator.GreaterThanOrEqualTo:
                case FilterComparisionOperator.LessThan:
                case FilterComparisionOperator.LessThanOrEqualTo:
                    object bound;
                    if (empty || !Values.TryConvert(CompareValue, Column.DataType, out bound) || bound == null)
                        return false;
                    int c = Values.Compare(value, bound);
                    return op == FilterComparisionOperator.GreaterThan ? c > 0
                        : op == FilterComparisionOperator.GreaterThanOrEqualTo ? c >= 0
                        : op == FilterComparisionOperator.LessThan ? c < 0 : c <= 0;
                // Any operator not handled above, such as Like or Match, makes every row fail in
                // this stub, whereas Infragistics evaluates those operators against the cell.
                default:
                    return false;
            }
        }
    }

    public class FilterConditionsCollection : IEnumerable<FilterCondition>
    {
        private readonly List<FilterCondition> _Items = new List<FilterCondition>();
        public int Count => _Items.Count;

        public int Add(FilterCondition condition)
        {
            _Items.Add(condition);
            return _Items.Count - 1;
        }

        public void Clear() => _Items.Clear();
        public IEnumerator<FilterCondition> GetEnumerator() => _Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The conditions on one column, joined by LogicalOperator.</summary>
    public class ColumnFilter
    {
        internal ColumnFilter(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public FilterConditionsCollection FilterConditions { get; } = new FilterConditionsCollection();
        public FilterLogicalOperator LogicalOperator { get; set; }

        internal bool Meets(UltraGridRow row)
            => LogicalOperator == FilterLogicalOperator.Or
                   ? FilterConditions.Any(c => c.MeetsCriteria(row))
                   : FilterConditions.All(c => c.MeetsCriteria(row));
    }

    /// <summary>The column filters of a band, joined by LogicalOperator; rows are judged against them when read.</summary>
    public class ColumnFiltersCollection
    {
        private readonly UltraGridBand _Band;
        private readonly Dictionary<UltraGridColumn, ColumnFilter> _Items = new Dictionary<UltraGridColumn, ColumnFilter>();
        internal ColumnFiltersCollection(UltraGridBand band) { _Band = band; }

        public FilterLogicalOperator LogicalOperator { get; set; }
        public ColumnFilter this[string key] => this[_Band.Columns[key]];

        public ColumnFilter this[UltraGridColumn column]
        {
            get
            {
                ColumnFilter filter;
                if (!_Items.TryGetValue(column, out filter))
                    _Items[column] = filter = new ColumnFilter(column);
                return filter;
            }
        }

        internal bool Meets(UltraGridRow row)
        {
            var active = _Items.Values.Where(f => f.FilterConditions.Count > 0).ToList();
            if (active.Count == 0)
                return true;
            return LogicalOperator == FilterLogicalOperator.Or ? active.Any(f => f.Meets(row)) : active.All(f => f.Meets(row));
        }
    }

    public interface ICustomSummaryCalculator
    {
        void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows);

        void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row);

        object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows);
    }

    /// <summary>A summary of a band; its value is computed per rows collection over the filtered-in data rows.</summary>
    public class SummarySettings
    {
        internal SummarySettings(UltraGridBand band, SummaryType type, ICustomSummaryCalculator calculator, UltraGridColumn source, UltraGridColumn position)
        {
            Band = band;
            Type = type;
            Calculator = calculator;
            SourceColumn = source;
            PositionColumn = position ?? source;
        }

        public UltraGridColumn SourceColumn { get; }

        /// <summary>Composite format of the shown value, e.g. "Summe: {0:N2}".</summary>
        public string DisplayFormat { get; set; }
        internal UltraGridBand Band { get; }
        internal SummaryType Type { get; }
        internal ICustomSummaryCalculator Calculator { get; }
        internal UltraGridColumn PositionColumn { get; }

        /// <summary>Values are computed when read, so this only repaints.</summary>
        public void Refresh() => Band.Grid?.Repaint();

        internal object Compute(RowsCollection rows)
        {
            var data = rows.GetFilteredInNonGroupByRows();
            if (Type == SummaryType.Custom)
            {
                Calculator.BeginCustomSummary(this, rows);
                foreach (var row in data)
                    Calculator.AggregateCustomSummary(this, row);
                return Calculator.EndCustomSummary(this, rows);
            }

            var values = data.Select(r => r.Cells[SourceColumn].Value).Where(v => v != null && !(v is DBNull)).ToList();
            switch (Type)
            {
                case SummaryType.Sum:
                    return values.Sum(v => Convert.ToDecimal(v, CultureInfo.CurrentCulture));
                case SummaryType.Average:
                    return values.Count == 0 ? null : (object)values.Average(v => Convert.ToDecimal(v, CultureInfo.CurrentCulture));
                // Every type other than Sum, Average, Custom and Minimum falls through to here and
                // yields the largest value in this stub, so Count gives the greatest cell value
                // rather than the row count that Infragistics gives.
                default:
                    values.Sort(Values.Compare);
                    return values.Count == 0 ? null : Type == SummaryType.Minimum ? values[0] : values[values.Count - 1];
            }
        }

        internal string Text(RowsCollection rows) => string.Format(CultureInfo.CurrentCulture, DisplayFormat ?? "{0}", Compute(rows));
    }

    public class SummarySettingsCollection : IEnumerable<SummarySettings>
    {
        private readonly UltraGridBand _Band;
        private readonly List<SummarySettings> _Items = new List<SummarySettings>();
        internal SummarySettingsCollection(UltraGridBand band) { _Band = band; }

        internal int Count => _Items.Count;
        internal SummarySettings this[int index] => _Items[index];

        public SummarySettings Add(SummaryType type, UltraGridColumn sourceColumn, SummaryPosition position)
            => Add(type, null, sourceColumn, position, sourceColumn);

        public SummarySettings Add(SummaryType type, ICustomSummaryCalculator calculator, UltraGridColumn sourceColumn, SummaryPosition position, UltraGridColumn positionColumn)
        {
            // The position argument is ignored in this stub. The summary always sits under
            // positionColumn, or under the source column when that is null. In Infragistics,
            // SummaryPosition also allows Left, Center and Right.
            var settings = new SummarySettings(_Band, type, calculator, sourceColumn, positionColumn);
            _Items.Add(settings);
            _Band.Grid?.Repaint();
            return settings;
        }

        public void Clear() => _Items.Clear();
        public IEnumerator<SummarySettings> GetEnumerator() => _Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SummaryValue
    {
        internal SummaryValue(SummarySettings settings, RowsCollection rows)
        {
            Settings = settings;
            Rows = rows;
        }

        internal SummarySettings Settings { get; }
        internal RowsCollection Rows { get; }
        public object Value => Settings.Compute(Rows);
    }

    /// <summary>One value per summary of the band, over the rows of one collection.</summary>
    public class SummaryValuesCollection : DisposableObjectCollectionBase
    {
        private readonly RowsCollection _Rows;
        internal SummaryValuesCollection(RowsCollection rows) { _Rows = rows; }

        public override int Count => _Rows.Band.Summaries.Count;
        public override object GetItem(int index) => new SummaryValue(_Rows.Band.Summaries[index], _Rows);
    }

    /// <summary>Comparison and conversion of cell values.</summary>
    internal static class Values
    {
        public static bool IsEmpty(object value) => value == null || value is DBNull;

        /// <summary>Orders values; empty ones first, strings without regard to case.</summary>
        public static int Compare(object a, object b)
        {
            if (IsEmpty(a) || IsEmpty(b))
                return IsEmpty(a) == IsEmpty(b) ? 0 : IsEmpty(a) ? -1 : 1;
            if (a is string || b is string || a.GetType() != b.GetType())
                return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), true, CultureInfo.CurrentCulture);
            return Comparer.Default.Compare(a, b);
        }

        /// <summary>Converts to the type (nullable types to their underlying type); throws FormatException if impossible.</summary>
        public static object ConvertTo(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull || type == typeof(object) || type.IsInstanceOfType(value))
                return value;
            var text = value as string;
            if (text != null && text.Trim().Length == 0)
                return null;
            try
            {
                return text != null ? TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, text.Trim())
                                    : Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception ex)
            {
                throw new FormatException(ex.Message, ex);
            }
        }

        public static bool TryConvert(object value, Type type, out object result)
        {
            try
            {
                result = ConvertTo(value, type);
                return true;
            }
            catch (FormatException)
            {
                result = null;
                return false;
            }
        }

        /// <summary>Display text: formatted with the column format when the value allows it.</summary>
        public static string Format(object value, string format)
        {
            var formattable = value as IFormattable;
            return IsEmpty(value) ? string.Empty
                : !string.IsNullOrEmpty(format) && formattable != null ? formattable.ToString(format, CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
