/*
 * Defines a legend entry control that paints a bordered colour square followed by its text. It
 * resizes its own width to fit that text. A typed collection tracks the entries and raises
 * internal events around adds, removals and clears. A designer collection editor suspends a
 * LegendPanel's layout while it replaces the entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Basis.Windows.Forms.Legend
{
    #region LegendItem Class

    [ToolboxItem(false)]
    [Designer(typeof(Design.LegendItemDesigner))]
    public class LegendItem : Control
    {
        private LegendItemCollection _ParentCollection;
        private Color _LegendColor;

        public LegendItem()
        {
            // SupportsTransparentBackColor must be enabled before Initialize assigns a BackColor
            // with alpha 0, since Control rejects transparent back colours without it.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();
            this.Initialize();
        }

        public LegendItem(string text, Color legendColor) : this()
        {
            // Name and Text are the same string, so the collection's name lookups find the item by
            // its caption.
            this.Text = this.Name = text;
            this.LegendColor = legendColor;
        }

        private void Initialize()
        {
            // Alpha 0 makes the background fully transparent.
            this.BackColor = Color.FromArgb(0, 255, 255, 255);
            _LegendColor = Color.FromArgb(128, 128, 128);
        }

        /// <summary>
        /// Width is the text width plus the square area (one Height) plus 4, and height is kept.
        /// For example, text 60.3 wide at Height 16 gives 60 + 16 + 4 = 80. Setting Size re-enters
        /// through OnSizeChanged, but the second pass computes the same size, so no further change
        /// event follows.
        /// </summary>
        private void CalculateSize()
        {
            SizeF size;
            using (Graphics g = this.CreateGraphics())
                size = g.MeasureString(this.Text, this.Font);
            this.Size = new Size((int)size.Width + this.Height + 4, this.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // With Height 16 the outer square is 12 by 12 at (2,2) and is filled black; inflating
            // by -1 leaves 10 by 10 at (3,3) in the legend colour, giving a 1-pixel black border.
            Rectangle square = new Rectangle(2, 2, this.Height - 4, this.Height - 4);
            using (SolidBrush br = new SolidBrush(Color.FromArgb(0, 0, 0)))
            {
                e.Graphics.FillRectangle(br, square);
            }
            square.Inflate(-1,-1);
            using (SolidBrush br = new SolidBrush(_LegendColor))
            {
                e.Graphics.FillRectangle(br, square);
            }

            // Text begins at x = Height, just past the square's area.
            Rectangle textBounds = new Rectangle(this.Height, 0, this.Width - this.Height, this.Height);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textBounds, this.ForeColor, TextFormatFlags.VerticalCenter);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Any resize recomputes the width from the text, so only an externally set height
            // persists.
            this.CalculateSize();
        }

        #region Properties

        public Color LegendColor
        {
            get { return _LegendColor; }
            // No Invalidate is called, so a new colour appears only on the next repaint.
            set { _LegendColor = value; }
        }

        public override string Text
        {
            get => base.Text;

            set
            {
                // Remeasures only on a real change, avoiding a CreateGraphics call for identical
                // text.
                if (base.Text != value)
                {
                    base.Text = value;
                    this.CalculateSize();
                }
            }
        }

        internal LegendItemCollection ParentCollection
        {
            get { return _ParentCollection; }
            set { _ParentCollection = value; }
        }

        #endregion
    }

    #endregion

    #region LegendItemCollection Class

    /// <summary>
    /// Inherited RemoveAt is not redirected, so it raises AfterItemRemoved but not
    /// BeforeItemRemoved.
    /// </summary>
    public class LegendItemCollection : CollectionBase
    {
        internal event EventHandler<LegendItemEventArgs> AfterItemAdded;
        internal event EventHandler<LegendItemEventArgs> AfterItemRemoved;
        internal event EventHandler<LegendItemEventArgs> BeforeItemRemoved;
        internal event EventHandler AfterCleared;

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            LegendItem item = value as LegendItem;

            if (item != null)
            {
                item.ParentCollection = this;
                if (AfterItemAdded != null)
                {
                    AfterItemAdded(this, new LegendItemEventArgs(item));
                }
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (AfterItemRemoved != null)
            {
                AfterItemRemoved(this, new LegendItemEventArgs((LegendItem)value));
            }
        }

        protected override void OnClear()
        {
            base.OnClear();
            if (AfterCleared != null)
            {
                AfterCleared(this, new EventArgs());
            }
        }

        public void Add(LegendItem item)
        {
            List.Add(item);
        }

        public void Insert(int index, LegendItem item)
        {
            List.Insert(index, item);
        }

        public void Remove(LegendItem item)
        {
            if (BeforeItemRemoved != null)
            {
                BeforeItemRemoved(this, new LegendItemEventArgs(item));
            }
            // An absent item still raises BeforeItemRemoved before CollectionBase throws
            // ArgumentException here.
            List.Remove(item);
        }

        public LegendItem this[int index] => (LegendItem)List[index];

        public LegendItem this[string name]
        {
            get
            {
                foreach (LegendItem item in List)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }

                return null;
            }
        }

        public int IndexOf(LegendItem item)
        {
            return List.IndexOf(item);
        }

        public bool Contains(LegendItem item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Compares against Name, which the two-argument LegendItem constructor sets to the text.
        /// </summary>
        public bool Contains(string key)
        {
            foreach (LegendItem item in this.List)
            {
                if (item.Name == key)
                {
                    return true;
                }
            }

            return false;
        }
    }

    #endregion

    #region LegendItemCollectionEditor Class

    class LegendItemCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public LegendItemCollectionEditor() : base(typeof(LegendItemCollection))
        { }

        /// <summary>
        /// SetItems replaces the collection's contents one entry at a time. Suspending the owning
        /// LegendPanel's layout defers relayout until all entries are applied, and nothing is
        /// suspended when the edited instance is not a LegendPanel.
        /// </summary>
        protected override object SetItems(object editValue, object[] value)
        {
            LegendPanel panel = this.Context.Instance as LegendPanel;
            if (panel != null)
            {
                panel.SuspendLayout();
            }

            object result = base.SetItems(editValue, value);

            if (panel != null)
            {
                panel.ResumeLayout();
            }

            return result;
        }
    }

    #endregion
}
