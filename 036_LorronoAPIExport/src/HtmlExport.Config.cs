// Part of Lorrono.API.Export's HtmlExport: the CFG_* names ApplyConfigOptions switches on.
namespace Lorrono.API.Export
{
    public partial class HtmlExport
    {
        private const int CFG_SETHIFIPDF = KVCFG_SETHIFIPDF;
        private const int CFG_SETTEXTROTATE = KVCFG_SETTEXTROTATE;
        private const int CFG_BLANKPICTURE = KVCFG_BLANKPICTURE;
        private const int CFG_SUPPRESSTOCPRINTIMAGE = KVCFG_SUPPRESSTOCPRINTIMAGE;
        private const int CFG_SETTEMPDIRECTORY = KVCFG_SETTEMPDIRECTORY;
        private const int CFG_SETXMLCONFIGINFO = KVCFG_SETXMLCONFIGINFO;
        private const int CFG_LOGICALPDF = KVCFG_LOGICALPDF;
        private const int CFG_DELSOFTHYPHEN = KVCFG_DELSOFTHYPHEN;
        private const int CFG_INCLREVISIONMARK = KVCFG_INCLREVISIONMARK;
        private const int CFG_WP_NOCOMMENTS = KVCFG_WP_NOCOMMENTS;
        private const int CFG_WP_SHOWHIDDENTEXT = KVCFG_WP_SHOWHIDDENTEXT;
        private const int CFG_WP_SHOWDATEFIELDCODE = KVCFG_WP_SHOWDATEFIELDCODE;
        private const int CFG_WP_SHOWFILENAMEFIELDCODE = KVCFG_WP_SHOWFILENAMEFIELDCODE;
        private const int CFG_SS_SHOWHIDDENINFOR = KVCFG_SS_SHOWHIDDENINFOR;
        private const int CFG_SS_SHOWCOMMENTS = KVCFG_SS_SHOWCOMMENTS;
        private const int CFG_SS_SHOWFORMULA = KVCFG_SS_SHOWFORMULA;
        private const int CFG_PG_HIDEHIDDENSLIDE = KVCFG_PG_HIDEHIDDENSLIDE;
        private const int CFG_PG_HIDECOMMENT = KVCFG_PG_HIDECOMMENT;
        private const int CFG_PG_SHOWCOMMENTSSLIDE = KVCFG_PG_SHOWCOMMENTSSLIDE;
        private const int CFG_PG_SHOWSLIDENOTES = KVCFG_PG_SHOWSLIDENOTES;
        private const int CFG_SETPASSWORD = KVCFG_SETPASSWORD;
    }
}
