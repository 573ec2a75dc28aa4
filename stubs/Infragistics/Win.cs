// Stand-in for the Infragistics Win, Shared and MaskedEdit parts, written from this project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Shared
{
    /// <summary>Collection read by position (the project casts summary values to it).</summary>
    public abstract class DisposableObjectCollectionBase
    {
        public abstract int Count { get; }
        public abstract object GetItem(int index);
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskMode { Raw }
}

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum UIElementBorderStyle { Default, None, Solid, TwoColor }

    public enum Alpha { Default, Opaque, Transparent }

    public enum GradientStyle { Default, Vertical, GlassTop50 }

    public enum TextTrimming { Default, EllipsisWordWithLineLimit }

    /// <summary>Font settings of an appearance.</summary>
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public DefaultableBoolean Strikeout { get; set; }
        public float SizeInPoints { get; set; }

        internal FontStyle Style
        {
            get
            {
                return (Bold == DefaultableBoolean.True ? FontStyle.Bold : 0) | (Italic == DefaultableBoolean.True ? FontStyle.Italic : 0)
                    | (Underline == DefaultableBoolean.True ? FontStyle.Underline : 0) | (Strikeout == DefaultableBoolean.True ? FontStyle.Strikeout : 0);
            }
        }
    }

    /// <summary>Colours, alignment and font of a grid part.</summary>
    public class AppearanceBase
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public FontData FontData { get; private set; } = new FontData();
        public object Image { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public Alpha ThemedElementAlpha { get; set; }

        public void Reset()
        {
            BackColor = BackColor2 = BorderColor = ForeColor = Color.Empty;
            BackColorAlpha = ThemedElementAlpha = Alpha.Default;
            BackGradientStyle = GradientStyle.Default;
            FontData = new FontData();
            Image = null;
            ImageHAlign = TextHAlign = HAlign.Default;
            ImageVAlign = TextVAlign = VAlign.Default;
            TextTrimming = TextTrimming.Default;
        }
    }

    /// <summary>The editor state of a cell at the time it is read.</summary>
    public class EmbeddableEditorBase
    {
        internal EmbeddableEditorBase(bool inEdit, object value)
        {
            IsInEditMode = inEdit;
            Value = value;
        }

        public bool IsInEditMode { get; }

        /// <summary>The uncommitted editor value while editing, else the cell value.</summary>
        public object Value { get; }
    }

    /// <summary>Filter that may change the element tree before it is painted.</summary>
    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);

        bool BeforeCreateChildElements(UIElement parent);
    }

    /// <summary>A painted part of a control with its bounds and the object it shows.</summary>
    public class UIElement
    {
        internal UIElement(UIElement parent, Rectangle rect, object context)
        {
            Parent = parent;
            Rect = rect;
            Context = context;
        }

        internal UIElement Parent { get; }
        internal object Context { get; }
        public Rectangle Rect { get; set; }
        public UIElementsCollection ChildElements { get; } = new UIElementsCollection();
        public object GetContext() => Context;

        /// <summary>The nearest object of the given type shown by this element or its ancestors.</summary>
        public object GetContext(Type type)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                if (type.IsInstanceOfType(e.Context))
                    return e.Context;
            }
            return null;
        }

        /// <summary>The deepest element containing the point, or null.</summary>
        public UIElement ElementFromPoint(Point point)
        {
            for (int i = ChildElements.Count - 1; i >= 0; i--)
            {
                var hit = ChildElements[i].ElementFromPoint(point);
                if (hit != null)
                    return hit;
            }
            return Rect.Contains(point) ? this : null;
        }
    }

    /// <summary>Child elements; enumeration works on a copy, so elements may be removed meanwhile.</summary>
    public class UIElementsCollection : IEnumerable<UIElement>
    {
        private readonly List<UIElement> _Items = new List<UIElement>();
        public int Count => _Items.Count;
        public UIElement this[int index] => _Items[index];
        public int IndexOf(UIElement element) => _Items.IndexOf(element);
        public void Remove(UIElement element) => _Items.Remove(element);
        internal void Add(UIElement element) => _Items.Add(element);
        public IEnumerator<UIElement> GetEnumerator() => new List<UIElement>(_Items).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
