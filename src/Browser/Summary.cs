/*
 * Base class for custom grid summaries. SummaryWrapper forwards the grid's begin, per-row
 * aggregate and end callbacks to these hooks. By default the hooks do nothing and EndSummary
 * returns null.
 */
namespace Basis.Windows.Forms.Browser
{
    using System;

    public abstract class Summary
    {
        protected Summary()
        {
        }

        protected internal virtual void AggregateSummary(CustomSummarySettings settings, DataGridRow row)
        {
        }

        protected internal virtual void BeginSummary(CustomSummarySettings settings, DataGridRowList rows)
        {
        }

        protected internal virtual object EndSummary(CustomSummarySettings settings, DataGridRowList rows)
        {
            return null;
        }

        public virtual string DisplayFormat
        {
            get => 
                "{0}";
            // Writes are ignored here, so the base format stays "{0}". Subclasses override this
            // with a stored property.
            set
            {
            }
        }

        public abstract SummaryTypes Type { get; }
    }
}
