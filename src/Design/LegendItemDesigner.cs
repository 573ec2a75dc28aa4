/*
 * Adjusts the designer for LegendItem. New items start with empty Text, items can be moved but not
 * resized, and a text baseline snap line is added. The Text entry in the property grid is rerouted
 * through this designer's private Text, ResetText and ShouldSerializeText members.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Basis.Windows.Forms.Legend;
using Basis.Windows.Forms.Utilities;

namespace Basis.Windows.Forms.Design
{
    internal class LegendItemDesigner : ControlDesigner 
    {
        public LegendItemDesigner()
        {
            AutoResizeHandles = true;
        }

        /// <summary>
        /// This overwrites the Text value the base initialization assigned, but only when Text is a
        /// writable, browsable string property.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["Text"];
            if (prop != null && prop.PropertyType == typeof(string) && !prop.IsReadOnly && prop.IsBrowsable)
            {
                prop.SetValue(Component, "");
            }
        }

        /// <summary>
        /// Rebuilding the Text descriptor on the designer type routes property-grid reads, resets
        /// and serialization checks through the private members below. The empty array adds no
        /// attributes.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            string[] props = { "Text" };
            Attribute[] attrs = new Attribute[0];
            for (int i = 0; i < props.Length; i++)
            {
                PropertyDescriptor prop = (PropertyDescriptor)properties[props[i]];
                if (prop != null)
                {
                    properties[props[i]] = TypeDescriptor.CreateProperty(typeof(LegendItemDesigner), prop, attrs);
                }
            }
        }

        /// <summary>
        /// Moveable alone gives no sizing handles, so an item can be dragged but not resized.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get { return SelectionRules.Moveable; }
        }

        public override IList SnapLines
        {
            get
            {
                ArrayList list = base.SnapLines as ArrayList;
                // Snap line offsets are relative to the item, like the baseline itself.
                int textBaseline = DesignerUtils.GetTextBaseline(Control, ContentAlignment.TopLeft);
                
                if (list != null)
                {
                    list.Add(new SnapLine(SnapLineType.Baseline, textBaseline, SnapLinePriority.Medium));

                }

                return list;
            }
        }

        private string Text
        {
            get { return this.Control.Text; }
            set { this.Control.Text = value; }
        }

        private void ResetText() 
        {
            this.Control.Text = "";
        }

        private bool ShouldSerializeText()
        {
            // Serialization follows LegendItem's own Text descriptor, evaluated on the designed
            // component.
            return TypeDescriptor.GetProperties(typeof(LegendItem))["Text"].ShouldSerializeValue(Component);
        }

    }
}
