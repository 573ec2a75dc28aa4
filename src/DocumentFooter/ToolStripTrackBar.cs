/*
 * Hosts a TrackBar inside a ToolStrip or StatusStrip item. The hosted control comes from
 * CreateControlInstance through the base constructor. Value, Maximum, Minimum and StepWidth read
 * and write straight through to it. Its ValueChanged event is re-raised as this item's
 * ValueChanged, wired and unwired by the host's subscribe and unsubscribe overrides.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace Basis.Windows.Forms.DocumentFooter
{
    [System.Windows.Forms.Design.ToolStripItemDesignerAvailability(System.Windows.Forms.Design.ToolStripItemDesignerAvailability.ToolStrip | System.Windows.Forms.Design.ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripTrackBar : ToolStripControlHost
    {
        /// <summary>
        /// The base constructor needs the control before any instance state exists, which is why
        /// CreateControlInstance is static.
        /// </summary>
        public ToolStripTrackBar() : base(CreateControlInstance())
        {
            // Right alignment places the item at the trailing end of the strip, after left-aligned
            // items.
            this.Alignment = ToolStripItemAlignment.Right;
            this.Width = 100;
        }

        /// <summary>
        /// The as-cast yields null if Control is ever something other than a TrackBar, and every
        /// forwarding property would then throw NullReferenceException.
        /// </summary>
        private TrackBar TrackBar => Control as TrackBar;

        /// <summary>
        /// This default matches the Value of 50 set in CreateControlInstance, so the designer skips
        /// serializing an unchanged value.
        /// </summary>
        [System.ComponentModel.DefaultValue(50)]
        public int Value
        {
            get { return TrackBar.Value; }
            set { TrackBar.Value = value; }
        }
        public int Maximum
        {
            get { return TrackBar.Maximum; }
            set { TrackBar.Maximum = value; }
        }
        public int Minimum
        {
            get { return TrackBar.Minimum; }
            set { TrackBar.Minimum = value; }
        }
        public int StepWidth
        {
            get { return TrackBar.StepWidth; }
            set { TrackBar.StepWidth = value; }
        }

        /// <summary>
        /// Dock Fill makes the track bar cover the host's bounds; the initial range is 0 to 100
        /// with the thumb at 50.
        /// </summary>
        private static Control CreateControlInstance()
        {
            return new TrackBar
            {
                Dock = DockStyle.Fill,
                Size = new Size(100, 24),
                Maximum = 100,
                Minimum = 0,
                Value = 50
            };
        }

        /// <summary>
        /// ToolStripControlHost calls this when it takes over the control, so ValueChanged
        /// forwarding starts here and not in the constructor.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);

            if (control is TrackBar trackBar)
            {
                trackBar.ValueChanged += new EventHandler(trackBar_ValueChanged);
            }
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);

            if (control is TrackBar trackBar)
            {
                // A new delegate for the same method and target compares equal to the one added,
                // so this detaches the earlier subscription.
                trackBar.ValueChanged -= new EventHandler(trackBar_ValueChanged);
            }
        }

        internal Thumb Thumb => TrackBar.Thumb;
        internal Panel Line => TrackBar.Line;

        public event EventHandler ValueChanged;

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // The sender passed on is the inner TrackBar, not this ToolStripTrackBar.
            ValueChanged?.Invoke(sender, e);
        }
    }
}
