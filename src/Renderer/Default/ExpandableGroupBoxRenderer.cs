namespace Basis.Windows.Forms.Renderer.Default
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Basis.Windows.Forms.GroupBox;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    /// <summary>
    /// Classe de gestion de l'apparance standard du contrôle de groupes expandables
    /// </summary>
    internal class ExpandableGroupBoxRenderer : ToolStripRenderer
    {
        #region Private Variables
        
        private BaseGroupStrip _Strip;

        #endregion
        
        #region Contructeur & Destructeur

        /// <summary>Constructeur de la classe</summary>
        /// <param name="strip">Le strip parent concerné</param>
        public ExpandableGroupBoxRenderer(BaseGroupStrip strip) : base() { this._Strip = strip; }

        #endregion

        #region Internal Methods

        /// <summary>Méthode permettant de rendre l'arrière plan du strip</summary>
        /// <param name="e">Les arguments du paramètres concernés</param>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Fills the whole strip top to bottom, white fading to light grey; the 90-degree angle
            // makes the gradient vertical rather than horizontal.
            using (LinearGradientBrush GradientBrush = new LinearGradientBrush(this._Strip.ClientRectangle, Color.FromArgb(255, 255, 255), Color.FromArgb(211, 211, 211), 90f))
            {
                e.Graphics.FillRectangle(GradientBrush, this._Strip.ClientRectangle);
            }

            // Drawn at Height - 1 so the border sits on the last visible pixel row; drawing at
            // Height would fall outside the strip.
            using (Pen BorderPen = new Pen(SystemColors.ControlDark)) e.Graphics.DrawLine(BorderPen,0, e.ToolStrip.Height - 1, e.ToolStrip.Width, e.ToolStrip.Height - 1);
        }

        /// <summary>Méthode permettant de rendre les boutons d'expansion des groupes</summary>
        /// <param name="e">Les arguments du paramètres concernés</param>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Each button is drawn into an offscreen bitmap the size of the item and copied at
            // 0,0, so the background never spills outside the item's own area.
            using (Bitmap Image = new Bitmap(e.Item.Width, e.Item.Height))
            using (Graphics ImageGraphics = Graphics.FromImage(Image))
            {
                ImageGraphics.CompositingQuality = CompositingQuality.HighQuality;
                ImageGraphics.InterpolationMode = InterpolationMode.High;
                ImageGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                ImageGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                // Left-aligned items and hovered items get a background pass; RenderButtonBack
                // itself only fills for hovered buttons.
                if (e.Item.Alignment == ToolStripItemAlignment.Left || e.Item.Selected == true) this.RenderButtonBack(new ToolStripItemRenderEventArgs(ImageGraphics, e.Item));
                e.Graphics.DrawImageUnscaled(Image, 0, 0);
            }
            // Drag markers are drawn after the background so they stay on top of it.
            if (this._Strip.IsDragging == true) this.RenderDragGlyphs(e);
        }

        /// <summary>Méthode permettant d'effectuer le rendu des images des groupes</summary>
        /// <param name="e">Les arguments du paramètres concernés</param>
        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            // Centres a 16x16 icon. Left-aligned items use the height for both axes, so the icon
            // sits in a square at the left edge; e.g. a 24-pixel-high item puts it at 4,4.
            Rectangle ImageBounds = new Rectangle(e.Item.Alignment == ToolStripItemAlignment.Left ? (e.Item.Height - 16) / 2 : (e.Item.Width - 16) / 2, (e.Item.Height - 16) / 2, 16, 16);
            base.OnRenderItemImage(new ToolStripItemImageRenderEventArgs(e.Graphics, e.Item, e.Image, ImageBounds));
        }

        #endregion

        #region Private Methods

        /// <summary>Méthode permettant d'effectuer le rendu de l'arrière plan des groupes</summary>
        /// <param name="e">Les arguments du paramètres concernés</param>
        private void RenderButtonBack(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton Item = e.Item as ToolStripButton;
            if (Item != null)
            {
                // An item with zero width or height has no area to fill, and a gradient brush
                // cannot be built on an empty rectangle.
                if (e.Item.Bounds.Width == 0 || e.Item.Bounds.Height == 0) return;
                if (Item.Selected == true)
                {
                    using (LinearGradientBrush GradientBrush = new LinearGradientBrush(Item.ContentRectangle, Color.FromArgb(255, 255, 255), Color.FromArgb(211, 211, 211), 90f))
                    {
                        e.Graphics.FillRectangle(GradientBrush, Item.ContentRectangle);
                    }
                }
            }
        }

        /// <summary>Méthode permettant d'effectuer le rendu des indicateurs de drag & drop des groupes</summary>
        /// <param name="e">Les arguments du paramètres concernés</param>
        private void RenderDragGlyphs(ToolStripItemRenderEventArgs e)
        {
            if(e.Item.Tag != null)
            {
                // Item positions are looked up in the group list, so DragIndex is compared against
                // group order, not strip order.
                int ItemIndex = this._Strip.Box.Groups.IndexOf(e.Item.Tag as GroupPanel);
                SmoothingMode PreviousSmoothingMode = e.Graphics.SmoothingMode;
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (Pen LinePen = new Pen(Color.FromArgb(255, 255, 0, 0), 3.0f))
                {
                    // The marker goes on the left edge of the group at the drop position; a
                    // DragIndex just past the last shown group means dropping after it, so the
                    // marker goes on that group's right edge.
                    if (ItemIndex == this._Strip.DragIndex) e.Graphics.DrawLine(LinePen, 0, 0, 0, e.Item.Height - 5);
                    else if (this._Strip.DragIndex == ItemIndex + 1 && e.Item == this._Strip.DisplayedItemList[this._Strip.DisplayedItemList.Count - 1]) e.Graphics.DrawLine(LinePen, e.Item.Width - 1, 0, e.Item.Width - 1, e.Item.Height - 5);
                }
                // Restores the caller's smoothing mode, which was changed only for the markers.
                e.Graphics.SmoothingMode = PreviousSmoothingMode;
            }
        }

        #endregion
    }
}
