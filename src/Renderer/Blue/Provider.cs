/*
 * Applies the blue theme: building the provider creates one colour table, installs an
 * application-wide tool strip renderer and turns off tool strip visual styles. GetDecorator maps a
 * control to a decorator by testing its runtime type in a fixed order. Most decorators get the
 * shared colour table, while the Default ones get only the control, and a control matching no test
 * gets null.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Basis.Windows.Forms.Browser;
using Basis.Windows.Forms.XamlBrowser;


namespace Basis.Windows.Forms.Renderer.Blue
{
	internal class Provider : IDecoratorFactory
	{
		/// <summary>
		/// Created once per provider and shared by the toolbar renderer and every decorator built
		/// here, so they all paint from one palette.
		/// </summary>
		private BaseColorTable _ColorTable;

		public Provider() : base()
		{
			_ColorTable = new ColorTable();
            // ToolStripManager.Renderer is application-wide: tool strips whose RenderMode is
            // ManagerRenderMode draw with this renderer from now on.
            ToolStripManager.Renderer = new ToolbarRenderer(_ColorTable);

            // Turns off theme-based drawing for tool strips, so the look comes from the renderer
            // installed above.
            ToolStripManager.VisualStylesEnabled = false;
		}

		/// <summary>
		/// The first matching type test wins, so a derived control type must be tested before any
		/// of its base types, or it receives the base type's decorator. Each call builds a new
		/// decorator.
		/// </summary>
		public Renderer.Decorator GetDecorator(Control control)
		{
			if (control is EmbedControlHost)
			{
				return new EmbedControlHostDecorator(control, _ColorTable);
			}
			if (control is EmbedButton)
			{
				return new EmbedButtonDecorator(control, _ColorTable);
			}
			if (control is SpinButton)
			{
				return new SpinButtonDecorator(control, _ColorTable);
			}
			if (control is DropDownButton)
			{
				return new DropDownButtonDecorator(control, _ColorTable);
			}
			if (control is TrackBar)
			{
				return new TrackBarDecorator(control, _ColorTable);
			}
			if (control is Thumb) 
			{
				return new ThumbDecorator(control,_ColorTable);
			}
			// Fully qualified because both imported namespaces, System.Windows.Forms and
			// Basis.Windows.Forms.Browser, contain a DataGridView.
			if (control is Basis.Windows.Forms.Browser.DataGridView) 
			{
				return new DataGridViewDecorator(control,_ColorTable);
			}
            if (control is XamlDataGridView)
            {
                // This and the other Default decorators are built from the control alone and
                // receive no colour table.
                return new Default.XamlDataGridViewDecorator(control);
            }
			if (control is ComboBox) 
			{
				return new Default.ComboBoxDecorator(control);
			}
			if (control is Basis.Windows.Forms.OutlookNavigator) 
			{
				return new OutlookNavigatorDecorator(control, _ColorTable);
			}
			if (control is Basis.Windows.Forms.Navigator.NavigatorCaption) 
			{
				return new NavigatorCaptionDecorator(control, _ColorTable);
			}
			if (control is Basis.Windows.Forms.Navigator.NavigatorButton ) 
			{
				return new NavigatorButtonDecorator(control, _ColorTable);
			}
			if (control is Basis.Windows.Forms.Navigator.NavigatorGroup) 
			{
				return new NavigatorGroupDecorator(control, _ColorTable);
			}
			if (control is Basis.Windows.Forms.Navigator.NavigatorGroupButton) 
			{
				return new NavigatorGroupButtonDecorator(control, _ColorTable);
			}
			if (control is DescriptionPanel ) 
			{
				return new DescriptionPanelDecorator(control, _ColorTable);
			}
			if (control is BackgroundPanel) 
			{
				return new BackgroundPanelDecorator(control, _ColorTable);
			}
			if (control is LegendPanel) 
			{
				return new Default.LegendPanelDecorator(control);
			}
			if (control is CaptionPanel) 
			{
				return new CaptionPanelDecorator(control, _ColorTable);
			}
			if (control is DocumentStrip) 
			{
				return new Default.FooterStripDecorator(control);
			}
			if (control is FastStartStrip) 
			{
				return new Default.FastStartStripDecorator(control);
			}
			if (control is Basis.Windows.Forms.TabStrip.TabStrip) 
			{
				return new TabStripDecorator(control, _ColorTable);
			}
			if (control is ExpandableGroupBox) 
			{
				return new Default.ExpandableGroupBoxDecorator(control);
			}
			if (control is Splitter) 
			{
				return new SplitterDecorator(control, _ColorTable);
			}
			if (control is SplitContainer) 
			{
				return new SplitContainerDecorator(control, _ColorTable);
			}
			
			if (control is Line) 
			{
				return new LineDecorator(control, _ColorTable);
			}
			if (control is SeparationBar) 
			{
				return new SeparationBarDecorator(control, _ColorTable);
			}
            if (control is ButtonListItem)
            {
                return new ButtonListItemDecorator(control, _ColorTable);
            }
            if (control is ButtonList)
            {
                return new ButtonListDecorator(control, _ColorTable);
            }
			// Button and Form come after every other test, so only controls that failed all
			// earlier checks reach them.
			if (control is Button)
			{
				return new ButtonDecorator(control, _ColorTable);
			}
            if (control is Form)
            {
                return new FormDecorator(control, _ColorTable);
            }

           
			// Null tells the caller that this theme has no decorator for the control.
			return null;
		}
	}
}
