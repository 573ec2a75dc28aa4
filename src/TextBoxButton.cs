namespace Basis.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>Extended TextBox with a button embedded, which can be used for guid selection.</summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    public class TextBoxButton : TextBox
    {
        private EmbedButton _Button;
        
        public event EventHandler ButtonClicked;

        #region 构造函数
        /// <summary>Initializes a new instance of the <see cref="TextBoxButton"/> class.</summary>
        public TextBoxButton()
        {
            this.Initialize();
        }
        #endregion

        /// <summary>初始化</summary>
        private void Initialize()
        {
            this.Controls.Add(this._Button = new EmbedButton());
            this._Button.Width = 19;
            // Sized from the current Height and BorderWidth. Example: with Height 20 and
            // BorderWidth 1 the button is 18 high at x = Width - 20.
            this._Button.Height = this.Height - this.BorderWidth*2;
            this._Button.Location = new Point(Width - this._Button.Width - this.BorderWidth, this.BorderWidth);
            this._Button.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;//控件随着外框移动
            this._Button.ImageAlign = ContentAlignment.MiddleCenter;
            this._Button.UseVisualStyleBackColor = false;
            // Docking right is set last and takes over the bounds at layout. The button keeps its
            // width of 19 but fills the client height, so the height, location and anchor set
            // above hold only until then.
            this._Button.Dock = DockStyle.Right;
            this._Button.Text = "...";
            this._Button.Click += Button_Click;
        }
        
        /// <summary>Gets or sets the button whether enable.</summary>    
        [Category("Command")]
        public bool CommandEnabled
        {
            get { return this._Button.Enabled; }
            set { this._Button.Enabled = value; }
        }

        /// <summary>Get the button icon.</summary>   
        [Category("Command")]
        public Image CommandIcon
        {
            get { return this._Button.Image; }
            set
            {
                if (this._Button.Image != value)
                {
                    this._Button.Image = value;
                    // The "..." caption is shown only while no icon is set.
                    this._Button.Text = this._Button.Image != null ? "" : "...";
                }
            }
        }

        /// <summary>Indicates the tab index value has changed.</summary>
        /// <param name="e">The <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnTabIndexChanged(EventArgs e)
        {
            base.OnTabIndexChanged(e);

            // Keeps the button's tab index equal to the host's whenever the host's index changes.
            this._Button.TabIndex = this.TabIndex;
        }

        /// <summary>Click Button.</summary>
        private void Button_Click(object sender, EventArgs e)
        {
            OnButtonClicked(e);
        }
        
        /// <summary>Model of button click.</summary>     
        protected virtual void OnButtonClicked(EventArgs e)
        {
            // Does nothing when there are no subscribers.
            if (ButtonClicked != null)
            {
                ButtonClicked(this, e);
            }
        }
    }
}
