/*
 * Declares the read-only colors a scheme supplies for menus, toolbars, side bars, borders,
 * separators and text across selected, hovered, pressed, checked and disabled states, plus an enum
 * of menu styles.
 */
using System.Drawing;

namespace TalvaVel
{
    public interface IColorScheme
    {
        Color SideBar1 { get; }
        Color SideBar2 { get; }
        Color MenuItemBack { get; }
        Color MenuItemSel1 { get; }
        Color MenuItemSel2 { get; }
        Color Sep { get; }
        Color Border { get; }
        Color DisabledText { get; }
        Color Text { get; }
        Color SelText { get; }
        Color MenuSel1 { get; }
        Color MenuSel2 { get; }
        Color MenuSelBorder { get; }
        Color MenuHover1 { get; }
        Color MenuHover2 { get; }
        Color MenuHoverBorder { get; }
        Color Toolbar1 { get; }
        Color Toolbar2 { get; }
        Color SelBorder { get; }
        Color ToolbarSel1 { get; }
        Color ToolbarSel2 { get; }
        Color MenuBack { get; }
        Color ToolbarPressed1 { get; }
        Color ToolbarPressed2 { get; }
        Color ToolbarPressedBorder { get; }
        Color ToolbarCheck1 { get; }
        Color ToolbarCheck2 { get; }
        Color MenuItemCheckSelBack { get; }
        Color MenuItemCheckSelBorder { get; }
        Color MenuItemCheckBack { get; }
    }

    /// <summary>
    /// Explicit values keep integer casts stable: 0 to 3 name the built-in styles and 99 is Custom,
    /// while any other integer casts without error but matches no member.
    /// </summary>
    public enum MenuStyles
    {
        Default = 0,
        Silver = 1,
        OfficeXP = 2,
        System = 3,
        Custom = 99
    }
}
