/*
 * Opens a modal rule designer dialog for the selected controls and a chosen validation provider,
 * then reselects those controls in the designer.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Basis.Windows.Forms.Validation {
	class ValidationRuleEditor : UITypeEditor {

		#region Eventhandler
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {

			if (context != null && provider != null) {

				// Takes the third space-separated word of the property's display name as the site
				// name of the provider being edited.
				string providerSiteName = context.PropertyDescriptor.DisplayName.Split(' ')[2];

				ValidationProvider validationProvider = null;
				// If no site name matches, validationProvider keeps whatever the last component cast
				// gave, which may be null.
				foreach (object o in context.Container.Components) {
					validationProvider = o as ValidationProvider;
					if (validationProvider != null && validationProvider.Site.Name == providerSiteName)
						break;
				}

				// With several controls selected, Instance is an array. A single control is
				// wrapped so the dialog always receives an array.
				object[] controls = context.Instance as object[];
				if (controls == null)
					controls = new object[] { context.Instance };


				frmValidationRuleDesigner editor = new frmValidationRuleDesigner((IDesignerHost)provider.GetService(typeof(IDesignerHost)), validationProvider, controls);

				editor.ShowDialog();
				((ISelectionService)provider.GetService(typeof(ISelectionService))).SetSelectedComponents(controls);
			}

			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// A context is needed because EditValue only acts when one is given.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {

			if (context != null)
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
		}
		#endregion Eventhandler
	}
}
