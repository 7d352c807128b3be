// Stand-in for DevComponents.DotNetBar.ElementStyle: colours, font, borders and text layout of an
// element, as set by the designer.
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ElementStyle : Component
    {
        public ElementStyle() { TextColor = Color.Empty; BackColor = Color.Empty; }

        public string Name { get; set; }
        public string Class { get; set; }
        public eCornerType CornerType { get; set; }
        public Color TextColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Font Font { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public bool WordWrap { get; set; }
    }
}
