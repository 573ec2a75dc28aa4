/*
 * Supplies what a grid-backed text box needs to start. That covers a data source with its item
 * properties, and MatchingDirective values for the display, input display and value members. It
 * also covers an optional ranged input member, named regex directives, a layout callback and the
 * TitelAuswahlbrowser title.
 */
namespace Basis.Windows.Forms
{
    using Basis.Windows.Forms.Browser;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public interface ITextBoxGridInitBean
    {
        object DataSource { get; }

        MatchingDirective DisplayMember { get; }

        MatchingDirective InputDisplayMember { get; }

        EventHandler<InitializeLayoutEventArgs> LayoutCallback { get; }

        MatchingDirective? RangedInputMember { get; }

        IList<KeyValuePair<string, MatchingDirective>> RegExMatchingDirective { get; }

        string TitelAuswahlbrowser { get; }

        MatchingDirective ValueMember { get; }

        PropertyDescriptorCollection GetItemProperties();
    }
}
