using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Default
{
	/// <summary>
	/// Default theme factory that chooses a decorator for each control type.
	/// </summary>
	internal class Provider : IDecoratorFactory
	{
		/// <summary>
		/// Undoes the process-wide toolbar settings of the Blue provider, so toolbars lose the
		/// blue renderer when the style is switched back.
		/// </summary>
		public Provider()
		{
			if (ToolStripManager.Renderer is Blue.ToolbarRenderer)
			{
				ToolStripManager.Renderer = new ToolStripProfessionalRenderer();
				ToolStripManager.VisualStylesEnabled = true;
			}
		}

		/// <summary>
		/// The first match wins, so a derived type is tested before its base type. Returns null for
		/// a control that no test matches; such a control paints itself.
		/// </summary>
		public Renderer.Decorator GetDecorator(Control control)
		{
			if (control is OutlookNavigator)
				return new OutlookNavigatorDecorator(control);
			if (control is Navigator.NavigatorCaption)
				return new NavigatorCaptionDecorator(control);
			if (control is Navigator.NavigatorButton)
				return new NavigatorButtonDecorator(control);
			if (control is Navigator.NavigatorGroup)
				return new NavigatorGroupDecorator(control);
			if (control is Navigator.NavigatorGroupButton)
				return new NavigatorGroupButtonDecorator(control);
			if (control is EmbedButton)
				return new EmbedButtonDecorator(control);
			if (control is Browser.DataGridView)
				return new DataGridViewDecorator(control);
			if (control is XamlBrowser.XamlDataGridView)
				return new XamlDataGridViewDecorator(control);
			if (control is ComboBox)
				return new ComboBoxDecorator(control);
			if (control is CaptionPanel)
				return new CaptionPanelDecorator(control);
			if (control is DescriptionPanel)
				return new DescriptionPanelDecorator(control);
			if (control is BackgroundPanel)
				return new BackgroundPanelDecorator(control);
			if (control is LegendPanel)
				return new LegendPanelDecorator(control);
			if (control is DocumentStrip)
				return new FooterStripDecorator(control);
			if (control is FastStartStrip)
				return new FastStartStripDecorator(control);
			if (control is TabStrip.TabStrip)
				return new Renderer.Decorator(control);
			if (control is ExpandableGroupBox)
				return new ExpandableGroupBoxDecorator(control);
			if (control is Splitter)
				return new SplitterDecorator(control);
			if (control is Line)
				return new LineDecorator(control);
			if (control is SeparationBar)
				return new SeparationBarDecorator(control);
			return null;
		}
	}
}
