// Stand-in for DevComponents.DotNetBar enumerations (styles, colours, borders, alignment).
namespace DevComponents.DotNetBar
{
    public enum eCornerType { Inherit, Square, Rounded }
    public enum eDotNetBarStyle { OfficeXP, Office2003, VS2005, Office2007, Office2010, Windows7, Metro, StyleManagerControlled }
    public enum eButtonColor { Custom, BlueWithBackground, Orange, OrangeWithBackground, Blue, Magenta, BlueOrb, Office2007WithBackground, Flat }
    public enum eStyleBorderType { None, Solid, Dash, Dot, DashDot, DashDotDot, Double, Etched, Raised }
    public enum eStyleTextAlignment { Near, Center, Far }
    public enum eHotTrackingStyle { Default, None, Color, Image, Standard, Underline }
    public enum ePopupType { Menu, Toolbar, Container }
    public enum eButtonTextAlignment { Left, Center, Right }
    public enum eButtonStyle { Default, TextOnlyAlways, ImageAndText }
    public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = 15 }
    public enum eColorSchemePart { None, BarBackground, ItemText }
}
