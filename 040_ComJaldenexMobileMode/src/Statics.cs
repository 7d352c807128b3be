using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Interop.WeldaVo;

namespace Com.Jaldenex.MobileMode
{
    [ComVisible(false)]
    class Statics
    {
        /// <summary>
        /// Only "Y" or "y" yields true; null, empty, "N" or any other text yields false.
        /// </summary>
        internal static bool  BoolishStringToBool( string boolish )
        {
            //if input is "Y", return true
            return ( boolish == "Y" || boolish == "y" );
        }

        /// <summary>
        /// Produces a boolish string from a boolean
        /// </summary>
        internal static string BoolToBoolishString( bool boolean )
        {
            //if boolean is true return "Y", else return "N"
            return ( boolean ? "Y" : "N" );
        }

        /// <summary>
        /// Maps true to 1 and false to 0 for values stored numerically on the server.
        /// </summary>
        internal static int BooleanToMaddeninglyCrazyServerValue( bool boolean )
        {
            //if boolean is true return 1, else return 0
            return ( boolean ? 1 : 0 );
        }
    }
}
