// Added: the font of the result grid's rows (missing from the first commit).
using System.Drawing;

namespace WSExpressSearch
{
    class Fonts
    {
        public static Font trebuchetFont = new Font("Trebuchet MS", 9F, FontStyle.Regular);
    }
}
