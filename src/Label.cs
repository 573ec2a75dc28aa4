/*
 * A label with a transparent background that can be linked to another control. Clicking it focuses
 * that control, and its Text is copied to the control's Caption when the control implements
 * ISupportsCaption. It also follows the control's Visible, Enabled and Font changes, and the
 * Extendee setter moves these subscriptions from the old control to the new one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Basis.Windows.Forms
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(Label))]
    public class Label : System.Windows.Forms.Label
    {
        private Control _Extendee;


        #region Events
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackColorChanged;

        #endregion Events

        #region Initialization
        public Label()
            : base()
        {
            // Must be on before Initialize, because WinForms rejects a BackColor with alpha below
            // 255 unless this style is set.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Initialize();
        }

        #endregion Initialization
        #region Properties
        [DefaultValue(null)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Control Extendee
        {
            get { return _Extendee; }
            // Unsubscribes from the previous control before subscribing to the new one, so
            // handlers are never doubled; null on either side is skipped. Only Caption is copied
            // now, while Visible, Enabled and Font are followed only from their next change.
            set
            {
                UnwireEvents(_Extendee);
                _Extendee = value;
                WireEvents(_Extendee);
                if (_Extendee is Interfaces.ISupportsCaption)
                    ((Interfaces.ISupportsCaption)_Extendee).Caption = this.Text;
            }
        }
        #endregion Properties
        #region Appearance

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        #endregion Appearance

        #region Control overrides

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_Extendee != null)
                _Extendee.Focus();
        }


        /// <summary>
        /// Pushes every Text change into the linked control's Caption.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_Extendee != null && _Extendee is Interfaces.ISupportsCaption)
            {
                var caption = _Extendee as Interfaces.ISupportsCaption;
                if (caption != null)
                    caption.Caption = this.Text;
            }
        }
        #endregion Control overrides
        #region Initialization
        private void Initialize()
        {
            // Alpha 0 makes the background fully transparent.
            base.BackColor = Color.FromArgb(0, 255, 255, 255);
        }
        #endregion Initialization

        #region Extendee

        /// <summary>
        /// Removing a freshly created delegate works because delegates for the same instance method
        /// on the same target compare equal.
        /// </summary>
        private void UnwireEvents(Control extendee)
        {
            if (extendee != null)
            {
                extendee.VisibleChanged -= new EventHandler(extendee_VisibleChanged);
                extendee.EnabledChanged -= new EventHandler(extendee_EnabledChanged);
                extendee.FontChanged -= new EventHandler(extendee_FontChanged);
            }
        }

        private void WireEvents(Control extendee)
        {
            if (extendee != null)
            {
                extendee.VisibleChanged += new EventHandler(extendee_VisibleChanged);
                extendee.EnabledChanged += new EventHandler(extendee_EnabledChanged);
                extendee.FontChanged += new EventHandler(extendee_FontChanged);
            }
        }

        /// <summary>
        /// Reads from Extendee rather than from sender; both refer to the same control while it is
        /// subscribed.
        /// </summary>
        private void extendee_FontChanged(object sender, EventArgs e)
        {
            this.Font = this.Extendee.Font;
        }

        private void extendee_EnabledChanged(object sender, EventArgs e)
        {
            this.Enabled = this.Extendee.Enabled;
        }

        private void extendee_VisibleChanged(object sender, EventArgs e)
        {
            this.Visible = this.Extendee.Visible;
        }
        #endregion Extendee
    }
}
