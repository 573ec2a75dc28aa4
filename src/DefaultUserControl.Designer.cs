namespace Basis.Windows.Forms
{
    partial class DefaultUserControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DefaultUserControl";
            this.Size = new System.Drawing.Size(464, 360);
            this.ResumeLayout(false);
        }
    }
}
