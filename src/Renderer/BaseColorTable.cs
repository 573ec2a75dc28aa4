/*
 * Supplies the colour palette for the toolkit's renderer by extending ProfessionalColorTable with
 * a large set of protected Color fields and read-only properties that return them. Nothing in this
 * class ever writes a field, so a derived theme class must assign every colour it wants. Until
 * then a field holds default(Color), which is Color.Empty, and the matching property returns that.
 * The properties marked override replace the base table's values, so any code holding a plain
 * ProfessionalColorTable reference sees the theme colours. The properties without override add
 * colours the base table lacks, and only code typed as BaseColorTable or a subclass can reach
 * them. Several overrides read the same field, so assigning one field can recolour several painted
 * areas at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer
{
    /// <summary>
    /// Abstract, so every instance is a derived theme. That theme fills in the protected fields,
    /// and the getters below only read them. Because Color is a struct, each getter hands back a
    /// copy, and callers can't change the stored palette through it.
    /// </summary>
    internal abstract class BaseColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// The title-bar and window-frame colours come in active and inactive pairs. A theme should
        /// assign both halves of each pair, or one window state will fall back to Color.Empty.
        /// </summary>
        protected Color _ActiveTitleBarBackgroundDark;

        protected Color _ActiveTitleBarBackgroundLight;

        protected Color _ActiveTitleBarBorder;

        protected Color _ActiveWindowFrameBackground;

        protected Color _ActiveWindowFrameBorder;

        /// <summary>
        /// The application-button and application-popup fields are read only by the non-override
        /// properties of the same names. The base table never uses them, so only renderer code that
        /// knows BaseColorTable draws with them.
        /// </summary>
        protected Color _ApplicationButtonBackground;

        protected Color _ApplicationButtonBorder;

        protected Color _ApplicationPopupBackground1;

        protected Color _ApplicationPopupBackground2;

        protected Color _ApplicationPopupBorder;

        /// <summary>
        /// Gallery and highlight colours have no counterpart in ProfessionalColorTable. Leaving
        /// them unassigned affects only code that reads the extra properties directly.
        /// </summary>
        protected Color _GalleryBackground;

        protected Color _HighlightBorderColor;

        protected Color _HighlightColor;

        protected Color _HighlightShineColor;

        protected Color _InactiveTitleBarBackgroundDark;

        protected Color _InactiveTitleBarBackgroundLight;

        protected Color _InactiveTitleBarBorder;

        protected Color _InactiveTitleBarText;

        protected Color _InactiveWindowFrameBackground;

        protected Color _InactiveWindowFrameBorder;

        /// <summary>
        /// Information background, border and text belong together for one tooltip-like surface.
        /// Each has its own getter, so they can be tuned separately.
        /// </summary>
        protected Color _InformationBackground;

        protected Color _InformationBorder;

        protected Color _InformationText;

        /// <summary>
        /// _PopupText has no property in this class, so code outside the class hierarchy can't read
        /// it.
        /// </summary>
        protected Color _PopupText;

        protected Color _PushedColor;

        /// <summary>
        /// Scroll-bar colours are exposed only through non-override getters. The
        /// ProfessionalColorTable overrides below never read them.
        /// </summary>
        protected Color _ScrollBarBackground;

        protected Color _ScrollBarHighlightColor;

        protected Color _ScrollBarWidgetBorder;

        protected Color _ScrollBarWidgetGlass;

        /// <summary>
        /// System-button and glyph colours split into normal, highlight and pushed states. Each
        /// state needs its own assignment, because no getter derives one state from another.
        /// </summary>
        protected Color _SystemButtonBackground;

        protected Color _SystemButtonBorder;

        protected Color _SystemButtonHighlight;

        protected Color _SystemButtonPushed;

        protected Color _SystemGlyph1;

        protected Color _SystemGlyph2;

        protected Color _SystemGlyphHighlight;

        protected Color _TitleBarApplicationText;

        protected Color _TitleBarText;

        protected Color _TitleBarToolBarBackground;

        protected Color _TitleBarToolBarBorder1;

        protected Color _TitleBarToolBarBorder2;

        /// <summary>
        /// Editor colours cover an input box and its buttons. Enabled and disabled variants are
        /// separate fields, so a theme that sets only the enabled pair leaves disabled editors
        /// returning Color.Empty.
        /// </summary>
        protected Color _EditorBorder;

        protected Color _EditorBackColor;

        protected Color _EditorBackColorDisabled;

        protected Color _EditorActiveBackColor;

        protected Color _EditorForeColor;

        protected Color _EditorForeColorDisabled;

        /// <summary>
        /// The editor-button borders and gradients follow a resting, active and pressed pattern.
        /// Each state is a Light and Dark pair, read by separate getters.
        /// </summary>
        protected Color _EditorButtonActiveBorder;

        protected Color _EditorButtonPressedBorder;

        protected Color _EditorButtonGradientLight;

        protected Color _EditorButtonGradientDark;

        protected Color _EditorButtonActiveGradientLight;

        protected Color _EditorButtonActiveGradientDark;

        protected Color _EditorButtonPressedGradientLight;

        protected Color _EditorButtonPressedGradientDark;

        /// <summary>
        /// The spin-button up and down halves have independent gradients, so the two halves can be
        /// shaded differently.
        /// </summary>
        protected Color _EditorSpinUpButtonGradientLight;

        protected Color _EditorSpinUpButtonGradientDark;

        protected Color _EditorSpinDownButtonGradientLight;

        protected Color _EditorSpinDownButtonGradientDark;

        /// <summary>
        /// The arrow colours are kept apart from the button gradients, so a glyph can stay readable
        /// whichever gradient sits behind it.
        /// </summary>
        protected Color _EditorDropDownButtonArrow;

        protected Color _EditorSpinButtonArrow;

        protected Color _EditorSpinButtonActiveArrow;

        /// <summary>
        /// The plain button field names drop the word Gradient, but the properties that read them
        /// carry it. For example, ButtonGradientBegin returns _ButtonBegin, so search by field name
        /// when tracing a colour.
        /// </summary>
        protected Color _ButtonBegin;

        protected Color _ButtonEnd;

        protected Color _ButtonMiddleBegin;

        protected Color _ButtonMiddleEnd;

        protected Color _ButtonBorder;

        protected Color _ButtonBorderEnd;

        protected Color _ButtonForeColor;

        /// <summary>
        /// Of the pressed-button fields, only Begin, End and Border reach ProfessionalColorTable
        /// overrides. The Middle, BorderEnd and ForeColor variants are read only through
        /// BaseColorTable-typed access.
        /// </summary>
        protected Color _ButtonPressedBegin;

        protected Color _ButtonPressedEnd;

        protected Color _ButtonPressedMiddleBegin;

        protected Color _ButtonPressedMiddleEnd;

        protected Color _ButtonPressedBorder;

        protected Color _ButtonPressedBorderEnd;

        protected Color _ButtonPressedForeColor;

        /// <summary>
        /// The selected-button fields mirror the pressed set. _ButtonSelectedBorderEnd is read by
        /// two getters, so it does double duty as described at its property.
        /// </summary>
        protected Color _ButtonSelectedBegin;

        protected Color _ButtonSelectedEnd;

        protected Color _ButtonSelectedMiddleBegin;

        protected Color _ButtonSelectedMiddleEnd;

        protected Color _ButtonSelectedBorder;

        protected Color _ButtonSelectedBorderEnd;

        protected Color _ButtonSelectedForeColor;

        /// <summary>
        /// Hover and hover-selected colours have no override at all. The base renderer never sees
        /// them, and they matter only to code that asks BaseColorTable for them by name.
        /// </summary>
        protected Color _ButtonHoverBegin;

        protected Color _ButtonHoverMiddleBegin;

        protected Color _ButtonHoverMiddleEnd;

        protected Color _ButtonHoverEnd;

        protected Color _ButtonHoverBorder;

        protected Color _ButtonHoverBorderEnd;

        protected Color _ButtonHoverForeColor;

        protected Color _ButtonHoverSelectedBegin;

        protected Color _ButtonHoverSelectedMiddleBegin;

        protected Color _ButtonHoverSelectedMiddleEnd;

        protected Color _ButtonHoverSelectedEnd;

        protected Color _ButtonHoverSelectedBorder;

        protected Color _ButtonHoverSelectedBorderEnd;

        protected Color _ButtonHoverSelectedForeColor;

        /// <summary>
        /// _CheckBack is returned by the CheckBackground override, so it is the fill the base
        /// renderer uses behind a checked item.
        /// </summary>
        protected Color _CheckBack;

        /// <summary>
        /// _ContextMenuBack feeds ToolStripDropDownBackground, so it colours drop-down surfaces as
        /// well as context menus.
        /// </summary>
        protected Color _ContextMenuBack;

        /// <summary>
        /// GripDark and GripLight override the base colours, but GripMiddle is an extra member. A
        /// renderer typed only as ProfessionalColorTable uses two grip colours, not three.
        /// </summary>
        protected Color _GripDark;

        protected Color _GripLight;

        protected Color _GripMiddle;

        /// <summary>
        /// _ImageMargin reaches only ImageMarginGradientBegin. The middle and end of that margin
        /// gradient stay whatever ProfessionalColorTable returns, so the margin can blend from this
        /// colour into the base colours.
        /// </summary>
        protected Color _ImageMargin;

        protected Color _MenuBorder;

        protected Color _MenuItemSelectedBegin;

        protected Color _MenuItemSelectedEnd;

        /// <summary>
        /// _MenuToolBack is read by eight overrides: Begin and End for MenuStrip, RaftingContainer,
        /// ToolStripContentPanel and ToolStripPanel. For example, if it is FromArgb(255, 240, 240,
        /// 240), every one of those begin/end pairs returns that same colour, so each gradient
        /// paints as a flat fill, and changing this one field recolours all four surfaces.
        /// </summary>
        protected Color _MenuToolBack;

        /// <summary>
        /// The overflow-button fields map one-to-one onto the three base overflow gradient stops.
        /// </summary>
        protected Color _OverflowBegin;

        protected Color _OverflowEnd;

        protected Color _OverflowMiddle;

        /// <summary>
        /// The separator dark and light colours map directly onto the base SeparatorDark and
        /// SeparatorLight overrides.
        /// </summary>
        protected Color _SeparatorDark;

        protected Color _SeparatorLight;

        /// <summary>
        /// The status-strip pair is read crosswise by name order: StatusStripGradientBegin returns
        /// _StatusStripLight and StatusStripGradientEnd returns _StatusStripDark. Assigning them
        /// the other way round reverses the strip's shading.
        /// </summary>
        protected Color _StatusStripDark;

        protected Color _StatusStripLight;

        /// <summary>
        /// The three _ToolStrip gradient fields are shared by the ToolStripGradient overrides and
        /// the MenuItemPressedGradient overrides. A pressed top-level menu item therefore paints
        /// with the same three stops as the tool strip behind it.
        /// </summary>
        protected Color _ToolStripBegin;

        protected Color _ToolStripBorder;

        protected Color _ToolStripEnd;

        protected Color _ToolStripMiddle;

        ~BaseColorTable()
        {
        }

        /// <summary>
        /// The title-bar and window-frame getters just return their fields. None of them is an
        /// override, so the base renderer never asks for these values.
        /// </summary>
        public Color ActiveTitleBarBackgroundDark
        {
            get
            {
                return _ActiveTitleBarBackgroundDark;
            }
        }

        public Color ActiveTitleBarBackgroundLight
        {
            get
            {
                return _ActiveTitleBarBackgroundLight;
            }
        }

        public Color ActiveTitleBarBorder
        {
            get
            {
                return _ActiveTitleBarBorder;
            }
        }

        public Color ActiveWindowFrameBackground
        {
            get
            {
                return _ActiveWindowFrameBackground;
            }
        }

        public Color ActiveWindowFrameBorder
        {
            get
            {
                return _ActiveWindowFrameBorder;
            }
        }

        public Color ApplicationButtonBackground
        {
            get
            {
                return _ApplicationButtonBackground;
            }
        }

        public Color ApplicationButtonBorder
        {
            get
            {
                return _ApplicationButtonBorder;
            }
        }

        public Color ApplicationPopupBackground1
        {
            get
            {
                return _ApplicationPopupBackground1;
            }
        }

        public Color ApplicationPopupBackground2
        {
            get
            {
                return _ApplicationPopupBackground2;
            }
        }

        public Color ApplicationPopupBorder
        {
            get
            {
                return _ApplicationPopupBorder;
            }
        }

        public Color GalleryBackground
        {
            get
            {
                return _GalleryBackground;
            }
        }

        public Color HighlightBorderColor
        {
            get
            {
                return _HighlightBorderColor;
            }
        }

        public Color HighlightColor
        {
            get
            {
                return _HighlightColor;
            }
        }

        public Color HighlightShineColor
        {
            get
            {
                return _HighlightShineColor;
            }
        }

        /// <summary>
        /// The inactive-state getters parallel the active ones above. Caller code picks which set
        /// to use, since nothing here tracks window activation.
        /// </summary>
        public Color InactiveTitleBarBackgroundDark
        {
            get
            {
                return _InactiveTitleBarBackgroundDark;
            }
        }

        public Color InactiveTitleBarBackgroundLight
        {
            get
            {
                return _InactiveTitleBarBackgroundLight;
            }
        }

        public Color InactiveTitleBarBorder
        {
            get
            {
                return _InactiveTitleBarBorder;
            }
        }

        public Color InactiveTitleBarText
        {
            get
            {
                return _InactiveTitleBarText;
            }
        }

        public Color InactiveWindowFrameBackground
        {
            get
            {
                return _InactiveWindowFrameBackground;
            }
        }

        public Color InactiveWindowFrameBorder
        {
            get
            {
                return _InactiveWindowFrameBorder;
            }
        }

        /// <summary>
        /// The information getters return the three information fields unchanged, as a set for one
        /// surface.
        /// </summary>
        public Color InformationBackground
        {
            get
            {
                return _InformationBackground;
            }
        }

        public Color InformationBorder
        {
            get
            {
                return _InformationBorder;
            }
        }

        public Color InformationText
        {
            get
            {
                return _InformationText;
            }
        }

        public Color PushedColor
        {
            get
            {
                return _PushedColor;
            }
        }

        public Color ScrollBarBackground
        {
            get
            {
                return _ScrollBarBackground;
            }
        }

        public Color ScrollBarHighlightColor
        {
            get
            {
                return _ScrollBarHighlightColor;
            }
        }

        public Color ScrollBarWidgetBorder
        {
            get
            {
                return _ScrollBarWidgetBorder;
            }
        }

        public Color ScrollBarWidgetGlass
        {
            get
            {
                return _ScrollBarWidgetGlass;
            }
        }

        /// <summary>
        /// The system-button and glyph getters expose the per-state fields. Pushed and highlight
        /// are separate values, not computed from the background.
        /// </summary>
        public Color SystemButtonBackground
        {
            get
            {
                return _SystemButtonBackground;
            }
        }

        public Color SystemButtonBorder
        {
            get
            {
                return _SystemButtonBorder;
            }
        }

        public Color SystemButtonHighlight
        {
            get
            {
                return _SystemButtonHighlight;
            }
        }

        public Color SystemButtonPushed
        {
            get
            {
                return _SystemButtonPushed;
            }
        }

        public Color SystemGlyph1
        {
            get
            {
                return _SystemGlyph1;
            }
        }

        public Color SystemGlyph2
        {
            get
            {
                return _SystemGlyph2;
            }
        }

        public Color SystemGlyphHighlight
        {
            get
            {
                return _SystemGlyphHighlight;
            }
        }

        /// <summary>
        /// The title-bar text getters separate the application-name text from the general title
        /// text, so each can have its own contrast.
        /// </summary>
        public Color TitleBarApplicationText
        {
            get
            {
                return _TitleBarApplicationText;
            }
        }

        public Color TitleBarText
        {
            get
            {
                return _TitleBarText;
            }
        }

        public Color TitleBarToolBarBackground
        {
            get
            {
                return _TitleBarToolBarBackground;
            }
        }

        public Color TitleBarToolBarBorder1
        {
            get
            {
                return _TitleBarToolBarBorder1;
            }
        }

        public Color TitleBarToolBarBorder2
        {
            get
            {
                return _TitleBarToolBarBorder2;
            }
        }

        /// <summary>
        /// The editor getters appear in alphabetical order, not field order. Each still returns the
        /// field of exactly the same name.
        /// </summary>
        public Color EditorActiveBackColor
        {
            get
            {
                return _EditorActiveBackColor;
            }
        }

        public Color EditorBackColor
        {
            get
            {
                return _EditorBackColor;
            }
        }

        public Color EditorBackColorDisabled
        {
            get
            {
                return _EditorBackColorDisabled;
            }
        }

        public Color EditorBorder
        {
            get
            {
                return _EditorBorder;
            }
        }

        /// <summary>
        /// The editor-button gradients are returned as Light and Dark halves, and the caller
        /// decides which end of its brush gets which half.
        /// </summary>
        public Color EditorButtonActiveBorder
        {
            get
            {
                return _EditorButtonActiveBorder;
            }
        }

        public Color EditorButtonActiveGradientDark
        {
            get
            {
                return _EditorButtonActiveGradientDark;
            }
        }

        public Color EditorButtonActiveGradientLight
        {
            get
            {
                return _EditorButtonActiveGradientLight;
            }
        }

        public Color EditorButtonGradientDark
        {
            get
            {
                return _EditorButtonGradientDark;
            }
        }

        public Color EditorButtonGradientLight
        {
            get
            {
                return _EditorButtonGradientLight;
            }
        }

        public Color EditorButtonPressedBorder
        {
            get
            {
                return _EditorButtonPressedBorder;
            }
        }

        public Color EditorButtonPressedGradientDark
        {
            get
            {
                return _EditorButtonPressedGradientDark;
            }
        }

        public Color EditorButtonPressedGradientLight
        {
            get
            {
                return _EditorButtonPressedGradientLight;
            }
        }

        public Color EditorDropDownButtonArrow
        {
            get
            {
                return _EditorDropDownButtonArrow;
            }
        }

        public Color EditorForeColor
        {
            get
            {
                return _EditorForeColor;
            }
        }

        public Color EditorForeColorDisabled
        {
            get
            {
                return _EditorForeColorDisabled;
            }
        }

        public Color EditorSpinButtonActiveArrow
        {
            get
            {
                return _EditorSpinButtonActiveArrow;
            }
        }

        public Color EditorSpinButtonArrow
        {
            get
            {
                return _EditorSpinButtonArrow;
            }
        }

        public Color EditorSpinDownButtonGradientDark
        {
            get
            {
                return _EditorSpinDownButtonGradientDark;
            }
        }

        public Color EditorSpinDownButtonGradientLight
        {
            get
            {
                return _EditorSpinDownButtonGradientLight;
            }
        }

        public Color EditorSpinUpButtonGradientDark
        {
            get
            {
                return _EditorSpinUpButtonGradientDark;
            }
        }

        public Color EditorSpinUpButtonGradientLight
        {
            get
            {
                return _EditorSpinUpButtonGradientLight;
            }
        }

        /// <summary>
        /// This group returns the normal button colours. Its names add Gradient where the fields
        /// don't, and none overrides the base table.
        /// </summary>
        public Color ButtonGradientBegin
        {
            get
            {
                return _ButtonBegin;
            }
        }

        public Color ButtonGradientEnd
        {
            get
            {
                return _ButtonEnd;
            }
        }

        public Color ButtonGradientMiddleBegin
        {
            get
            {
                return _ButtonMiddleBegin;
            }
        }

        public Color ButtonGradientMiddleEnd
        {
            get
            {
                return _ButtonMiddleEnd;
            }
        }

        public Color ButtonBorder
        {
            get
            {
                return _ButtonBorder;
            }
        }

        public Color ButtonBorderEnd
        {
            get
            {
                return _ButtonBorderEnd;
            }
        }

        public Color ButtonForeColor
        {
            get
            {
                return _ButtonForeColor;
            }
        }

        /// <summary>
        /// This override makes the base renderer's pressed-button gradient start at
        /// _ButtonPressedBegin instead of the stock professional colour.
        /// </summary>
        public override Color ButtonPressedGradientBegin
        {
            get
            {
                return _ButtonPressedBegin;
            }
        }

        public override Color ButtonPressedGradientEnd
        {
            get
            {
                return _ButtonPressedEnd;
            }
        }

        /// <summary>
        /// The middle stops for pressed buttons aren't base members, so the base renderer's pressed
        /// gradient uses only the Begin and End returned above.
        /// </summary>
        public Color ButtonPressedGradientMiddleBegin
        {
            get
            {
                return _ButtonPressedMiddleBegin;
            }
        }

        public Color ButtonPressedGradientMiddleEnd
        {
            get
            {
                return _ButtonPressedMiddleEnd;
            }
        }

        /// <summary>
        /// This override supplies the border that the base renderer draws around a pressed button.
        /// </summary>
        public override Color ButtonPressedBorder
        {
            get
            {
                return _ButtonPressedBorder;
            }
        }

        public Color ButtonPressedBorderEnd
        {
            get
            {
                return _ButtonPressedBorderEnd;
            }
        }

        public Color ButtonPressedForeColor
        {
            get
            {
                return _ButtonPressedForeColor;
            }
        }

        /// <summary>
        /// The hover getters return fields that no override touches, so they shape hover painting
        /// only in code that reads BaseColorTable directly.
        /// </summary>
        public Color ButtonHoverBegin
        {
            get
            {
                return _ButtonHoverBegin;
            }
        }

        public Color ButtonHoverMiddleBegin
        {
            get
            {
                return _ButtonHoverMiddleBegin;
            }
        }

        public Color ButtonHoverMiddleEnd
        {
            get
            {
                return _ButtonHoverMiddleEnd;
            }
        }

        public Color ButtonHoverEnd
        {
            get
            {
                return _ButtonHoverEnd;
            }
        }

        public Color ButtonHoverBorder
        {
            get
            {
                return _ButtonHoverBorder;
            }
        }

        public Color ButtonHoverBorderEnd
        {
            get
            {
                return _ButtonHoverBorderEnd;
            }
        }

        public Color ButtonHoverForeColor
        {
            get
            {
                return _ButtonHoverForeColor;
            }
        }

        /// <summary>
        /// The hover-selected getters cover a button that is both selected and under the pointer.
        /// They are a separate set from hover and from selected.
        /// </summary>
        public Color ButtonHoverSelectedBegin
        {
            get
            {
                return _ButtonHoverSelectedBegin;
            }
        }

        public Color ButtonHoverSelectedMiddleBegin
        {
            get
            {
                return _ButtonHoverSelectedMiddleBegin;
            }
        }

        public Color ButtonHoverSelectedMiddleEnd
        {
            get
            {
                return _ButtonHoverSelectedMiddleEnd;
            }
        }

        public Color ButtonHoverSelectedEnd
        {
            get
            {
                return _ButtonHoverSelectedEnd;
            }
        }

        public Color ButtonHoverSelectedBorder
        {
            get
            {
                return _ButtonHoverSelectedBorder;
            }
        }

        public Color ButtonHoverSelectedBorderEnd
        {
            get
            {
                return _ButtonHoverSelectedBorderEnd;
            }
        }

        public Color ButtonHoverSelectedForeColor
        {
            get
            {
                return _ButtonHoverSelectedForeColor;
            }
        }

        /// <summary>
        /// The selected-button Begin and End overrides feed the base renderer's selected gradient,
        /// which it uses when an item is highlighted.
        /// </summary>
        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                return _ButtonSelectedBegin;
            }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return _ButtonSelectedEnd;
            }
        }

        public Color ButtonSelectedGradientMiddleBegin
        {
            get
            {
                return _ButtonSelectedMiddleBegin;
            }
        }

        public Color ButtonSelectedGradientMiddleEnd
        {
            get
            {
                return _ButtonSelectedMiddleEnd;
            }
        }

        /// <summary>
        /// This override supplies the base table's selected-border value from
        /// _ButtonSelectedBorder.
        /// </summary>
        public override Color ButtonSelectedBorder
        {
            get
            {
                return _ButtonSelectedBorder;
            }
        }

        public Color ButtonSelectedBorderEnd
        {
            get
            {
                return _ButtonSelectedBorderEnd;
            }
        }

        /// <summary>
        /// ButtonSelectedHighlightBorder reads _ButtonSelectedBorderEnd, the same field as
        /// ButtonSelectedBorderEnd above. Both properties always return the same colour, and a
        /// theme can't give them different values without changing this getter.
        /// </summary>
        public override Color ButtonSelectedHighlightBorder
        {
            get
            {
                return _ButtonSelectedBorderEnd;
            }
        }

        public Color ButtonSelectedForeColor
        {
            get
            {
                return _ButtonSelectedForeColor;
            }
        }

        /// <summary>
        /// This override gives the base table its check background from _CheckBack.
        /// </summary>
        public override Color CheckBackground
        {
            get
            {
                return _CheckBack;
            }
        }

        /// <summary>
        /// The grip overrides hand the base renderer its dark and light grip dots.
        /// </summary>
        public override Color GripDark
        {
            get
            {
                return _GripDark;
            }
        }

        public override Color GripLight
        {
            get
            {
                return _GripLight;
            }
        }

        /// <summary>
        /// GripMiddle is an extra third grip tone that only BaseColorTable-aware drawing can use.
        /// </summary>
        public Color GripMiddle
        {
            get
            {
                return _GripMiddle;
            }
        }

        /// <summary>
        /// Only the beginning of the image-margin gradient is overridden here, as noted at
        /// _ImageMargin.
        /// </summary>
        public override Color ImageMarginGradientBegin
        {
            get
            {
                return _ImageMargin;
            }
        }

        /// <summary>
        /// This override supplies the border drawn around menus from _MenuBorder.
        /// </summary>
        public override Color MenuBorder
        {
            get
            {
                return _MenuBorder;
            }
        }

        /// <summary>
        /// The three MenuItemPressed overrides deliberately read the _ToolStrip fields rather than
        /// dedicated pressed-menu fields, so they always match ToolStripGradientBegin, End and
        /// Middle.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return _ToolStripBegin;
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return _ToolStripEnd;
            }
        }

        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return _ToolStripMiddle;
            }
        }

        /// <summary>
        /// Selected menu items get their own Begin and End fields. A hovered menu entry can differ
        /// from the tool strip, unlike the pressed case above.
        /// </summary>
        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return _MenuItemSelectedBegin;
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return _MenuItemSelectedEnd;
            }
        }

        /// <summary>
        /// Both MenuStrip stops return _MenuToolBack, so the menu strip background is a single
        /// colour.
        /// </summary>
        public override Color MenuStripGradientBegin
        {
            get
            {
                return _MenuToolBack;
            }
        }

        public override Color MenuStripGradientEnd
        {
            get
            {
                return _MenuToolBack;
            }
        }

        /// <summary>
        /// The overflow overrides pass the three overflow fields through in Begin, End, Middle
        /// order.
        /// </summary>
        public override Color OverflowButtonGradientBegin
        {
            get
            {
                return _OverflowBegin;
            }
        }

        public override Color OverflowButtonGradientEnd
        {
            get
            {
                return _OverflowEnd;
            }
        }

        public override Color OverflowButtonGradientMiddle
        {
            get
            {
                return _OverflowMiddle;
            }
        }

        /// <summary>
        /// The rafting-container stops also both return _MenuToolBack, which keeps docking areas
        /// the same flat colour as the menu strip.
        /// </summary>
        public override Color RaftingContainerGradientBegin
        {
            get
            {
                return _MenuToolBack;
            }
        }

        public override Color RaftingContainerGradientEnd
        {
            get
            {
                return _MenuToolBack;
            }
        }

        /// <summary>
        /// The separator overrides return the dark and light separator colours unchanged.
        /// </summary>
        public override Color SeparatorDark
        {
            get
            {
                return _SeparatorDark;
            }
        }

        public override Color SeparatorLight
        {
            get
            {
                return _SeparatorLight;
            }
        }

        /// <summary>
        /// The begin stop draws from the light field, the reverse of the field order in which the
        /// pair is declared.
        /// </summary>
        public override Color StatusStripGradientBegin
        {
            get
            {
                return _StatusStripLight;
            }
        }

        /// <summary>
        /// The end stop draws from the dark field, completing the light-to-dark status-strip pair.
        /// </summary>
        public override Color StatusStripGradientEnd
        {
            get
            {
                return _StatusStripDark;
            }
        }

        /// <summary>
        /// This override gives the base renderer its tool-strip border colour from
        /// _ToolStripBorder.
        /// </summary>
        public override Color ToolStripBorder
        {
            get
            {
                return _ToolStripBorder;
            }
        }

        /// <summary>
        /// The content-panel stops share _MenuToolBack too, so panels hosting tool strips blend
        /// with the menu strip background.
        /// </summary>
        public override Color ToolStripContentPanelGradientBegin
        {
            get
            {
                return _MenuToolBack;
            }
        }

        public override Color ToolStripContentPanelGradientEnd
        {
            get
            {
                return _MenuToolBack;
            }
        }

        /// <summary>
        /// Drop-down backgrounds come from _ContextMenuBack, not _MenuToolBack, so popups can
        /// contrast with the bar they open from.
        /// </summary>
        public override Color ToolStripDropDownBackground
        {
            get
            {
                return _ContextMenuBack;
            }
        }

        /// <summary>
        /// The tool-strip gradient overrides read the same three fields as the pressed-menu
        /// overrides, so changing one stop changes both.
        /// </summary>
        public override Color ToolStripGradientBegin
        {
            get
            {
                return _ToolStripBegin;
            }
        }

        public override Color ToolStripGradientEnd
        {
            get
            {
                return _ToolStripEnd;
            }
        }

        public override Color ToolStripGradientMiddle
        {
            get
            {
                return _ToolStripMiddle;
            }
        }

        /// <summary>
        /// The tool-strip panel stops are the last pair fed by _MenuToolBack. Begin and End match,
        /// so the panel fill is flat.
        /// </summary>
        public override Color ToolStripPanelGradientBegin
        {
            get
            {
                return _MenuToolBack;
            }
        }

        public override Color ToolStripPanelGradientEnd
        {
            get
            {
                return _MenuToolBack;
            }
        }
    }
}
