using System;
using System.Collections.Generic;

namespace Basis.Windows.Forms.Browser
{
    using Ultra = Infragistics.Win.UltraWinGrid;

    /// <summary>
    /// Ist die Filterbedingung für das Feld eines OriginalDataRows
    /// </summary>
    internal class FilterConditionDate : Ultra.FilterCondition
    {
        ////* ----------------------------------------------------------------
        ////               F i e l d s  &   P r o p e r t i e s
        //// ----------------------------------------------------------------
        private readonly bool _IsValid;
        private readonly int _Year;
        private readonly int _Month;
        private readonly int _Day;
        
        ////* ================================================================
        ////                       C o n s t r u c t o r  &  D i s p o s e
        //// ----------------------------------------------------------------
        /// <summary>
        /// Ist die Filterbedingung die bei der Auswahl erzeugt wird.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="filterOperator"></param>
        /// <param name="input"></param>
        public FilterConditionDate(Ultra.UltraGridColumn column, Ultra.FilterComparisionOperator filterOperator, string input)
            : base(column, filterOperator, input)
        {
            // The input is parsed once here, so a changed CompareValue is not picked up later;
            // unparsed parts stay 0 and read as absent.
            this._IsValid = this.SplitSegments(out this._Day, out this._Month, out this._Year);
        }
        
        ////* ================================================================
        ////                     P u b l i c   M e t h o d s
        //// ----------------------------------------------------------------
        /// <summary>
        /// Stellt fest ob die Zeile der Tabelle zur Filterung passt.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public override bool MeetsCriteria(Ultra.UltraGridRow row)
        {
            // The row value is read before the validity check, so an invalid filter still reads
            // every row's cell.
            DateTime? value = this.GetRowValue(row);

            // wenn die Filterung keine gültigen Bedingungen enthält, ist sie "unsichtbar"
            if (false == this.IsValid)
                return true;

            // Rows without a parsable date never match, even for NotEquals.
            if (false == value.HasValue) // egal welcher Operator, IMMER negativ
                return false;

            // The given parts are compared as one value, year before month before day: "24.12"
            // matches every Christmas Eve, ">10.02.2020" takes 15.03.2020. A filter without any
            // part above zero (e.g. "0.0") matches no row.
            if (!this.Year.HasValue && !this.Month.HasValue && !this.Day.HasValue)
                return false;
            int compare = this.Year.HasValue ? value.Value.Year.CompareTo(this.Year.Value) : 0;
            if (compare == 0 && this.Month.HasValue)
                compare = value.Value.Month.CompareTo(this.Month.Value);
            if (compare == 0 && this.Day.HasValue)
                compare = value.Value.Day.CompareTo(this.Day.Value);
            return this.MeetsCondition(compare, 0);
        }

        ////* ================================================================
        ////                         P r i v a t e   S p a c e
        //// ----------------------------------------------------------------

        /// <summary>
        /// Ist der Filter gültig ?
        /// </summary>
        private bool IsValid { get { return this._IsValid; } }
        /// <summary>
        /// Ermittelt die im Filter hinterlegte Jahreszahl.
        /// </summary>
        private int? Year
        {
            get
            {
                // Zero or negative values mean the part was not given, so they become null and
                // that check is skipped.
                if (this._Year > 0) return this._Year;
                return null;
            }
        }
        /// <summary>
        /// Ermittelt den im Filter hinterlegten Monat.
        /// </summary>
        private int? Month
        {
            get
            {
                if (this._Month > 0) return this._Month;
                return null;
            }
        }
        

        /// <summary>
        /// Ermittelt den im Filter hinterlegten Tag.
        /// </summary>
        private int? Day
        {
            get
            {
                if (this._Day > 0) return this._Day;
                return null;
            }
        }

        /// <summary>
        /// Ermittelt den Datumswert der Zelle in der Filterspalte der Zeile.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private DateTime? GetRowValue(Ultra.UltraGridRow row)
        {
            DateTime value;
            // The cell is read through its text, so the text must parse as a date under the
            // current culture; anything else counts as no date.
            if ((null != row.Cells[base.Column].Value) && DateTime.TryParse(row.Cells[base.Column].Value.ToString(), out value))
                return value;

            return null;
        }

        /// <summary>
        /// Teilt die einzelnen Segmente des Filter String auf.
        /// </summary>
        /// <param name="day"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        private bool SplitSegments(out int day, out int month, out int year)
        {
            // Outer dots are trimmed, so "5." and ".5" both become "5"; the raw value is still
            // checked below to tell a day from a month.
            string value = base.CompareValue.ToString().Trim('.');
            string[] elements;
            day = 0;
            month = 0;
            year = 0;

            // One or two characters are a day only when typed with a trailing dot and no leading
            // one (e.g. "12."); otherwise they are a month, e.g. "12" means December.
            if ((value.Length == 1) || (value.Length == 2))
            {
                // A failed TryParse still writes 0 to day, so the month attempt below starts from
                // a clean day value.
                if (base.CompareValue.ToString().EndsWith(".") && !base.CompareValue.ToString().StartsWith(".") && int.TryParse(value, out day))
                    return true;

                if (int.TryParse(value, out month))
                    return true;
            }
            else if ((value.Length == 4) && !value.Contains(".")) // immer year
            {
                if (int.TryParse(value, out year))
                    return true;
            }
            else if ((value.Length == 3) || (value.Length == 4) || (value.Length == 5))
            {
                elements = value.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                if ((elements.Length == 2) && int.TryParse(elements[0], out day) && int.TryParse(elements[1], out month))
                    return true;
            }
            else if ((value.Length == 6) || (value.Length == 7))
            {
                elements = value.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                if ((elements.Length == 2) && int.TryParse(elements[0], out month) && int.TryParse(elements[1], out year))
                    return true;
            }
            else if ((value.Length == 8) || (value.Length == 9) || (value.Length == 10))
            {
                elements = value.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                if ((elements.Length == 3) && int.TryParse(elements[0], out day) && int.TryParse(elements[1], out month) && int.TryParse(elements[2], out year))
                    return true;
            }
            // Any other length, segment count or non-numeric part makes the whole filter invalid.
            return false;
        }

        /// <summary>
        /// Stellt fest ob die Vergleichsbedingung erfüllt ist.
        /// </summary>
        /// <param name="rowValue"></param>
        /// <param name="needle"></param>
        /// <returns></returns>
        private bool MeetsCondition(int rowValue, int needle)
        {
            switch (base.ComparisionOperator)
            {
                case Ultra.FilterComparisionOperator.Equals: return (rowValue == needle);
                case Ultra.FilterComparisionOperator.NotEquals: return (rowValue != needle);
                case Ultra.FilterComparisionOperator.GreaterThan: return (rowValue > needle);
                case Ultra.FilterComparisionOperator.GreaterThanOrEqualTo: return (rowValue >= needle);
                case Ultra.FilterComparisionOperator.LessThan: return (rowValue < needle);
                case Ultra.FilterComparisionOperator.LessThanOrEqualTo: return (rowValue <= needle);
                // Operators other than these six, such as Like or Contains, match no row.
                default: return false;
            }
        }
    }

    /// <summary>
    /// Ist die FilterBedingung einen einzelnen Zeile
    /// </summary>
    internal class FilterConditionList : Ultra.FilterCondition
    {
        ////* ----------------------------------------------------------------
        ////               F i e l d s  &   P r o p e r t i e s
        //// ----------------------------------------------------------------
        private readonly List<Ultra.FilterCondition> _Conditions;
        /// <summary>
        /// Set only in the constructor, so the list always combines with And; the Or branch is
        /// reached only if this changes.
        /// </summary>
        private readonly Ultra.FilterLogicalOperator _Operator;
        
        ////* ================================================================
        ////                         C o n s t r u c t o r 
        //// ----------------------------------------------------------------
        /// <summary>
        /// Ist die Filterbedingung für die ganze Zeile der Originaldatenliste aller Datensätze
        /// </summary>
        public FilterConditionList()
        {
            this._Conditions = new List<Ultra.FilterCondition>();
            this._Operator = Ultra.FilterLogicalOperator.And;
        }

        /// <summary>
        /// Ist die Filterbedingung für die ganze Zeile der Originaldatenliste aller Datensätze
        /// </summary>
        /// <param name="conditions"> Liste von FilterbeEditngungen </param>
        public FilterConditionList(IEnumerable<Ultra.FilterCondition> conditions)
            : this()
        {
            this._Conditions.AddRange(conditions);
        }

        ////* ================================================================
        ////                     P u b l i c   M e t h o d s
        //// ----------------------------------------------------------------

        /// <summary>
        /// Stellt fest ob die Zeile der Tabelle alle Filterkriterien erfüllt.
        /// </summary>
        /// <param name="row">Die zu filternde Datenzeile</param>
        /// <returns>Gibt an ob die Datenzeile dem Filter entspricht.</returns>
        public override bool MeetsCriteria(Ultra.UltraGridRow row)
        {
            // wenn der Operator AND ist dann müssen alle Kriterien erfüllt sein
            if (_Operator == Ultra.FilterLogicalOperator.And)
            {
                foreach (Ultra.FilterCondition condition in _Conditions)
                {
                    if (!condition.MeetsCriteria(row))
                    {
                        return false;
                    }
                }
                // An empty list matches every row under And.
                return true;
            }

            // sonst reicht einer aus
            foreach (Ultra.FilterCondition condition in _Conditions)
            {
                if (condition.MeetsCriteria(row))
                {
                    return true;
                }
            }
            // Under Or, an empty list or a row failing all conditions does not match.
            return false;
        }
    }
}
