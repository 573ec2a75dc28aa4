/*
 * Adjusts the designer for a text box control. New instances start with empty Text, and a
 * single-line TextBox gets the default TextBox height. Vertical sizing is allowed unless a
 * Multiline property exists and is false. The text baseline snap line is shifted by the host's top
 * padding. The Text entry in the property grid is rerouted through this designer's private Text,
 * ResetText and ShouldSerializeText members.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Basis.Windows.Forms.Utilities;

namespace Basis.Windows.Forms.Design
{
    internal class TextBoxDesigner : ControlDesigner 
    {
        public TextBoxDesigner()
        {
            AutoResizeHandles = true;
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["Text"];
            // Text is cleared only when it is a writable, browsable string property, which
            // replaces the value the base initialization assigned.
            if (prop != null && prop.PropertyType == typeof(string) && !prop.IsReadOnly && prop.IsBrowsable)
            {
                prop.SetValue(Component, "");
            }

            if (Control != null && Control is TextBox)
            {
                // A throwaway TextBox supplies the standard single-line height, so a new
                // single-line box starts at that height.
                if (!((TextBox) Control).Multiline)
                {
                    Control.Height = new System.Windows.Forms.TextBox().Height;
                }
            }
        }

        /// <summary>
        /// Rebuilding the Text descriptor on the designer type routes property-grid reads, resets
        /// and serialization checks through the private members below.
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
                    properties[props[i]] = TypeDescriptor.CreateProperty(typeof(TextBoxDesigner), prop, attrs);
                }
            }
        }

        /// <summary>
        /// All handles are enabled first. The top and bottom handles are then removed only when a
        /// Multiline property reads exactly false. Without such a property, every side stays
        /// sizeable.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get 
            {
                SelectionRules rules = base.SelectionRules;
                PropertyDescriptor multilineProp = TypeDescriptor.GetProperties(this.Component)["Multiline"];

                rules |= SelectionRules.AllSizeable;

                if (multilineProp != null)
                {
                    object value = multilineProp.GetValue(Component);

                    if (value is bool && ((bool) value) == false)
                    {
                        rules &= ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
                    }
                }
                
                return rules; 
            }
        }

        public override IList SnapLines
        {
            get
            {
                ArrayList list = base.SnapLines as ArrayList;
                EmbedControlHost host = Control as EmbedControlHost;
                int textBaseline = DesignerUtils.GetTextBaseline(Control, ContentAlignment.TopLeft);

                // The baseline is measured from the host's top edge, so it moves down by the top
                // padding plus one. Example: a baseline of 13 with Padding.Top 2 gives 16.
                textBaseline += host.Padding.Top + 1;
                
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
            // Whether Text is serialized is decided by the TextBox Text descriptor, evaluated on
            // the designed component.
            return TypeDescriptor.GetProperties(typeof(TextBox))["Text"].ShouldSerializeValue(Component);
        }
    }
}
