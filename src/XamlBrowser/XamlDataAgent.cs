/*
 * Abstract base that feeds values to XAML UI elements and loads style resources, with derived
 * classes supplying both directions of data flow through the abstract members. Assigning
 * StyleDefinition keeps the raw XAML text, parses it into the internal XamlDocument, then raises
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace Basis.Windows.Forms.XamlBrowser
{
    public abstract class XamlDataAgent : INotifyPropertyChanged
    {
        private string _OriginalStyleDefinitions;

        private void LoadXamlDocument(string xaml)
        {
            // The old document is replaced before parsing, so if LoadXml throws on malformed XAML,
            // XamlDocument is left empty and the setter's notification never fires, though the raw
            // string is already stored.
            XamlDocument = new XmlDocument();
            XamlDocument.LoadXml(xaml);
        }

        public abstract void OnElementValueInput(XamlUIElement uiElement, object value);

        public abstract string ResolveElementValue(XamlUIElement uiElement);

        public abstract XmlDocument ResolveStyleResource(string fileName);
        public string StyleDefinition
        {
            get { return _OriginalStyleDefinitions; }
            set
            {
                _OriginalStyleDefinitions = value;
                LoadXamlDocument(_OriginalStyleDefinitions);
                Notify("StyleDefinition");
            }
        }

        internal XmlDocument XamlDocument { get; private set; }

        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnAfterCellsUpdated(IEnumerable<XamlCellDefinition> cells)
        {
            AfterCellsUpdated?.Invoke(this, new XamlCellUpdatedEventArgs(cells));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<XamlCellUpdatedEventArgs> AfterCellsUpdated;

        /// <summary>
        /// Raises the event directly rather than through OnPropertyChanged, so overrides of that
        /// method are bypassed for StyleDefinition.
        /// </summary>
        private void Notify(string propertyname)
        {
            if (PropertyChanged == null) return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }

        #endregion
    }
}
