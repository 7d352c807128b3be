// The font of the result grid's rows.
using System.Drawing;

namespace WSExpressSearch
{
    class Fonts
    {
        public static Font trebuchetFont = new Font("Trebuchet MS", 9F, FontStyle.Regular);
    }
}
