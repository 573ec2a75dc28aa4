/*
 * Defines a fixed blue palette by assigning literal colours to colour fields inherited from
 * BaseColorTable, all inside the constructor. Nothing is computed except two fields copied from
 * ones set earlier, so the order of those assignments matters. Provider builds one instance and
 * hands it to the toolbar renderer and the decorators, which read these colours while painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Basis.Windows.Forms.Renderer.Blue
{
	internal class ColorTable : BaseColorTable
	{
		/// <summary>
		/// The base constructor runs first, so any value it gives these fields is replaced here.
		/// Every three-argument FromArgb call yields a fully opaque colour with alpha 255.
		/// </summary>
		public ColorTable() : base()
		{
                // The scrollbar colours stay in one blue-grey family, and the widget border (104,
                // 115, 130) is the darkest of the three.
                _ScrollBarBackground = Color.FromArgb(235, 237, 239);                       //Scrollbar Track
                _ScrollBarWidgetBorder = Color.FromArgb(104, 115, 130);                     //Scrollbar Border
                _ScrollBarWidgetGlass = Color.FromArgb(207, 225, 248);						//Scrollbar Thumb

                _ScrollBarHighlightColor = Color.FromArgb(170, 203, 246);					//Slide Button Hover		
                _HighlightColor = Color.FromArgb(255, 216, 68);								//Slide Button Hover, Slide Track Hover
                // Opaque white passed to FromArgb(alpha, colour) keeps its RGB and takes alpha
                // 200, which gives a partly transparent white.
                _HighlightShineColor = Color.FromArgb(200, Color.FromArgb(255, 255, 255, 255));
                _HighlightBorderColor = Color.FromArgb(183, 158, 115);
                _PushedColor = Color.FromArgb(255, 90, 0);									//Slide Button Slide
                _PopupText = Color.FromArgb(0, 21, 110);

                _InformationBackground = Color.FromArgb(207, 221, 240);						//Toolbar Background
                _InformationBorder = Color.FromArgb(118, 118, 118);							//Menubar Background
                _InformationText = Color.FromArgb(93, 93, 93);								//Toolbar Border

                _TitleBarText = Color.FromArgb(105, 112, 121);

                _ActiveTitleBarBackgroundDark = Color.FromArgb(202, 222, 247);
                // With four arguments alpha comes first, so this is white at alpha 100 of 255 and
                // lets whatever is painted beneath show through.
                _ActiveTitleBarBackgroundLight = Color.FromArgb(100, 255, 255, 255);
                _InactiveTitleBarBackgroundDark = Color.FromArgb(216, 225, 236);
                _InactiveTitleBarBackgroundLight = Color.FromArgb(227, 232, 239);

                _ActiveTitleBarBorder = Color.FromArgb(176, 207, 247);						//Tool and Menubar BorderColor
                _InactiveTitleBarBorder = Color.FromArgb(204, 218, 236);					//Toolbar, Applicationbuttom, Statusbar, etc.	
                _InactiveTitleBarText = Color.FromArgb(160, 160, 160);

                _TitleBarApplicationText = Color.FromArgb(62, 106, 170);
                _TitleBarToolBarBackground = Color.FromArgb(196, 214, 238);
                _TitleBarToolBarBorder1 = Color.FromArgb(186, 203, 229);
                _TitleBarToolBarBorder2 = Color.FromArgb(153, 181, 205);

                _ApplicationButtonBackground = Color.FromArgb(122, 143, 177);
                _ApplicationButtonBorder = Color.FromArgb(80, 96, 118);

                // Must stay above the _EditorBorder assignment, which copies this value at the
                // moment it runs.
                _ActiveWindowFrameBorder = Color.FromArgb(59, 90, 130);                    //Tool and Menubar BorderColor
                _InactiveWindowFrameBorder = Color.FromArgb(192, 198, 206);
                _ActiveWindowFrameBackground = Color.FromArgb(194, 217, 247);
                _InactiveWindowFrameBackground = Color.FromArgb(212, 222, 239);

                _SystemGlyph1 = Color.FromArgb(121, 141, 167);
                _SystemGlyph2 = Color.FromArgb(139, 167, 204);
                _SystemGlyphHighlight = Color.FromArgb(248, 249, 250);
                _SystemButtonBorder = Color.FromArgb(157, 193, 241);
                _SystemButtonHighlight = Color.FromArgb(254, 255, 255);
                _SystemButtonBackground = Color.FromArgb(210, 228, 254);
                _SystemButtonPushed = Color.FromArgb(39, 83, 136);

                _GalleryBackground = Color.FromArgb(212, 230, 248);

                _ApplicationPopupBackground1 = Color.FromArgb(176, 201, 234);
                _ApplicationPopupBackground2 = Color.FromArgb(218, 231, 247);
                // Alpha is given explicitly as 255 here, the same opaque result that the
                // three-argument form produces.
                _ApplicationPopupBorder = Color.FromArgb(255, 255, 255, 255);

                // Copies the colour set for _ActiveWindowFrameBorder above; Color is a value type,
                // so later changes to that field do not carry over.
                _EditorBorder = _ActiveWindowFrameBorder;
                _EditorBackColor = Color.FromArgb(234, 242, 251);
                // Disabled editors switch to a neutral grey back colour (239, 239, 239) and a
                // muted fore colour instead of the blue tints.
                _EditorBackColorDisabled = Color.FromArgb(239, 239, 239);
                _EditorActiveBackColor = Color.FromArgb(255, 255, 255);
                _EditorForeColor = Color.FromArgb(0, 0, 0);
                _EditorForeColorDisabled = Color.FromArgb(172, 168, 153);

                // Active and pressed editor buttons move into the warm yellow and orange range,
                // like the toolbar button states further down.
                _EditorButtonActiveBorder = Color.FromArgb(219, 206, 153);
                _EditorButtonPressedBorder = Color.FromArgb(166, 155, 107);
                _EditorButtonGradientLight = Color.FromArgb(232, 241, 253);
                _EditorButtonGradientDark = Color.FromArgb(207, 223, 243);
                _EditorButtonActiveGradientLight = Color.FromArgb(255, 252, 220);
                _EditorButtonActiveGradientDark = Color.FromArgb(255, 217, 117);
                _EditorButtonPressedGradientLight = Color.FromArgb(224, 212, 178);
                _EditorButtonPressedGradientDark = Color.FromArgb(255, 168, 56);
                _EditorSpinUpButtonGradientLight = Color.FromArgb(229, 240, 255);
                _EditorSpinUpButtonGradientDark = Color.FromArgb(217, 231, 249);
                _EditorSpinDownButtonGradientLight = Color.FromArgb(231, 241, 253);
                // Repeats the value of _EditorButtonGradientDark; the fields are independent, so
                // changing one leaves the other as it is.
                _EditorSpinDownButtonGradientDark = Color.FromArgb(207, 223, 243);
                _EditorDropDownButtonArrow = Color.FromArgb(86, 125, 177);
                _EditorSpinButtonArrow = Color.FromArgb(21, 66, 139);
                // Same value as _PopupText, held in a separate field that must be edited on its
                // own to stay matched.
                _EditorSpinButtonActiveArrow = Color.FromArgb(0, 21, 110);

                _ContextMenuBack = Color.FromArgb(250, 250, 250);							//Backscreen of the Context Menu

                // Selected menu items use a yellow pair close to the button hover colours below.
                _MenuItemSelectedBegin = Color.FromArgb(255, 213, 103);					//Menu Colors
                _MenuItemSelectedEnd = Color.FromArgb(255, 228, 145);

                _ImageMargin = Color.FromArgb(233, 238, 238);								//Background behind the context menu icons

                _CheckBack = Color.FromArgb(255, 227, 149);					//Color behind the check_-mark

                _GripDark = Color.FromArgb(101, 147, 207);							//Border Color of the Status Strip
                _GripLight = Color.FromArgb(249, 249, 251);
                // Same value as _ButtonMiddleEnd further down.
                _GripMiddle = Color.FromArgb(173, 209, 255);

                _MenuBorder = Color.FromArgb(111, 157, 217);					//Contex Menu Border

                // _OverflowBegin and _OverflowMiddle share one value, and _OverflowEnd equals
                // _GripDark.
                _OverflowBegin = Color.FromArgb(167, 204, 251);						//Overview Height of the Toolbar
                _OverflowEnd = Color.FromArgb(101, 147, 207);						//Overview Height of the Toolbar
                _OverflowMiddle = Color.FromArgb(167, 204, 251);						//Overview Height of the Toolbar

                _MenuToolBack = Color.FromArgb(191, 219, 255);

                _SeparatorDark = Color.FromArgb(182, 214, 255);
                _SeparatorLight = Color.FromArgb(227, 239, 255);

                _StatusStripLight = Color.FromArgb(215, 229, 247); 
                _StatusStripDark =  Color.FromArgb(172, 201, 238);

                // Equal to _MenuBorder above; both literals need changing to keep menu and tool
                // strip borders alike.
                _ToolStripBorder = Color.FromArgb(111, 157, 217);
                _ToolStripBegin =  Color.FromArgb(227, 239, 255);
                _ToolStripEnd = Color.FromArgb(152, 186, 230);
                _ToolStripMiddle = Color.FromArgb(222, 236, 255);

                _ButtonBorder = Color.FromArgb(121, 153, 194);

                // Copies _ToolStripBegin, so buttons start from the tool strip's colour; this line
                // must stay after that assignment.
                _ButtonBegin = _ToolStripBegin;
                _ButtonMiddleBegin = Color.FromArgb(196, 221, 255);
                _ButtonMiddleEnd = Color.FromArgb(173, 209, 255);
                _ButtonEnd = Color.FromArgb(192, 219, 255);
                _ButtonBorder = ActiveWindowFrameBorder;
                _ButtonBorderEnd = Color.FromArgb(121, 153, 194);

                // Each button state below fills the same six fields: four body colours (Begin,
                // MiddleBegin, MiddleEnd, End) and two border colours.
                _ButtonHoverBegin = Color.FromArgb(255, 254, 228);										// Hover
                _ButtonHoverMiddleBegin = Color.FromArgb(255, 232, 167);								// Hover
                _ButtonHoverMiddleEnd = Color.FromArgb(255, 215, 103);									// Hover
                _ButtonHoverEnd = Color.FromArgb(255, 230, 158);										// Hover
                _ButtonHoverBorder = Color.FromArgb(219, 197, 123); // Hover
                _ButtonHoverBorderEnd = Color.FromArgb(208, 186, 115); // Hover

                _ButtonSelectedBegin = Color.FromArgb(255, 217, 170);
                _ButtonSelectedMiddleBegin = Color.FromArgb(255, 187, 110);
                _ButtonSelectedMiddleEnd = Color.FromArgb(255, 171, 63);
                _ButtonSelectedEnd = Color.FromArgb(254, 225, 122);
                _ButtonSelectedBorder = Color.FromArgb(139, 118, 84);
                _ButtonSelectedBorderEnd = Color.FromArgb(253, 173, 17);
                _ButtonHoverSelectedBegin = Color.FromArgb(255, 189, 105);
                _ButtonHoverSelectedMiddleBegin = Color.FromArgb(255, 172, 66);
                _ButtonHoverSelectedMiddleEnd = Color.FromArgb(255, 140, 60);
                _ButtonHoverSelectedEnd = Color.FromArgb(255, 211, 100);
                _ButtonHoverSelectedBorder = Color.FromArgb(142, 129, 101);
                _ButtonHoverSelectedBorderEnd = Color.FromArgb(212, 197, 173);
                // The pressed body colours repeat the selected ones exactly, and the pressed
                // borders repeat the hover-selected borders.
                _ButtonPressedBegin = Color.FromArgb(255, 217, 170);
                _ButtonPressedMiddleBegin = Color.FromArgb(255, 187, 110);
                _ButtonPressedMiddleEnd = Color.FromArgb(255, 171, 63);
                _ButtonPressedEnd = Color.FromArgb(254, 225, 122);
                _ButtonPressedBorder = Color.FromArgb(142, 129, 101);
                _ButtonPressedBorderEnd = Color.FromArgb(212, 197, 173);

                // Normal, hover and pressed text share one dark blue, while hover-selected and
                // selected text is black.
                _ButtonForeColor = Color.FromArgb(32, 77, 137);;
                _ButtonHoverForeColor = Color.FromArgb(32, 77, 137);;
                _ButtonHoverSelectedForeColor = Color.FromArgb(0,0,0);;
                _ButtonPressedForeColor = Color.FromArgb(32, 77, 137);;
                _ButtonSelectedForeColor = Color.FromArgb(0, 0, 0);
        }
	}
}
