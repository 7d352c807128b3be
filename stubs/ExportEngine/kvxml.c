/*
 * Stand-in for the native XML export library "kvxml" that Lorrono.API.Export's XmlExport binds
 * by DllImport: the exported KVXML* functions and the interface table of KVXMLGetInterface,
 * over the plain-text conversion core in engine.c.
 */
#include "engine.h"
#include <string.h>

/* Entries of KVXMLInterface, in the order XmlExport declares them. */
static void *h_init(void *pMemAllocator, const char *pszKeyViewDir, const char *pszDataFile, int *pError, unsigned int dw)
{
    (void)pMemAllocator; (void)pszDataFile; (void)dw;
    return engine_init(1, pszKeyViewDir, pError);
}
static void h_shutdown(void *ctx) { engine_shutdown(ctx); }
static BOOL h_convert_stream(void *ctx, void *cc, KVInputStream *in, KVOutputStream *out, const KVTemplatePrefix *tmpl,
                             const KVOptionsPrefix *opts, void *toc, const KVCallbacks *cb, BOOL bIndex, int *pError)
{
    (void)cc; (void)toc; (void)bIndex;
    if (!out) { if (pError) *pError = KVError_InvalidArgs; return FALSE; }
    return engine_convert(ctx, NULL, in, NULL, out, tmpl, opts, cb, pError);
}
static char **h_file_list(void *ctx, int *pn) { return engine_file_list(ctx, pn); }
static BOOL h_stream_info(void *ctx, KVInputStream *in, AutoDetectInfo *info) { return engine_stream_info(ctx, in, info); }
static BOOL h_in_create(void *ctx, const char *name, KVInputStream *in) { (void)ctx; return engine_file_input_create(name, in); }
static BOOL h_in_free(void *ctx, KVInputStream *in) { (void)ctx; return engine_file_input_free(in); }
static BOOL h_out_create(void *ctx, const char *name, KVOutputStream *out) { (void)ctx; return engine_file_output_create(name, out); }
static BOOL h_out_free(void *ctx, KVOutputStream *out) { (void)ctx; return engine_file_output_free(out); }
static BOOL h_summary(void *ctx, KVInputStream *in, KVSummaryInfoEx *s, BOOL bFree) { return engine_summary(ctx, in, s, bFree); }
static BOOL h_style_mapping(void *ctx, const KVStyle *styles, int n, BOOL bCopy)
{
    EngineCtx *c = ctx;
    (void)bCopy;
    if (!c || n < 0 || (n > 0 && !styles)) return FALSE;
    c->styles = styles;
    c->nStyles = n;
    return TRUE;
}
static void h_validate_template(void) {}

typedef struct {
    void *fpInit, *fpShutDown, *fpConvertStream, *fpGetConvertFileList, *fpGetStreamInfo, *fpGetAnchor,
         *fpFileToInputStreamCreate, *fpFileToInputStreamFree, *fpFileToOutputStreamCreate, *fpFileToOutputStreamFree,
         *fpGetSummaryInfo, *fpSetStyleMapping, *fpValidateTemplate;
} KVXMLInterface;

KVEXPORT void KVXMLGetInterface(KVXMLInterface *p)
{
    if (!p) return;
    p->fpInit = (void *)h_init;
    p->fpShutDown = (void *)h_shutdown;
    p->fpConvertStream = (void *)h_convert_stream;
    p->fpGetConvertFileList = (void *)h_file_list;
    p->fpGetStreamInfo = (void *)h_stream_info;
    p->fpGetAnchor = (void *)engine_get_anchor;
    p->fpFileToInputStreamCreate = (void *)h_in_create;
    p->fpFileToInputStreamFree = (void *)h_in_free;
    p->fpFileToOutputStreamCreate = (void *)h_out_create;
    p->fpFileToOutputStreamFree = (void *)h_out_free;
    p->fpGetSummaryInfo = (void *)h_summary;
    p->fpSetStyleMapping = (void *)h_style_mapping;
    p->fpValidateTemplate = (void *)h_validate_template;
}

KVEXPORT BOOL KVXMLStartOOPSession(void *ctx, KVInputStream *pInputStream, const char *pFileName, const KVTemplatePrefix *pTemplatesEx,
                                    const KVOptionsPrefix *pOptionsEx, void *pTOCCreateOptions, int *pPID, int *pError,
                                    int dwOptions, void *pReserved1, void *pReserved2)
{
    (void)pTOCCreateOptions; (void)dwOptions; (void)pReserved1; (void)pReserved2;
    return engine_start_session(ctx, pInputStream, pFileName, pTemplatesEx, pOptionsEx, pPID, pError);
}

KVEXPORT BOOL KVXMLEndOOPSession(void *ctx, BOOL bKeepServantAlive, int *pError, int dwOptions, void *pReserved1, void *pReserved2)
{
    (void)bKeepServantAlive; (void)dwOptions; (void)pReserved1; (void)pReserved2;
    return engine_end_session(ctx, pError);
}

KVEXPORT BOOL KVXMLConvertFile(void *ctx, void *pCallingContext, const char *pInFileName, const char *pOutFileName,
                                const KVTemplatePrefix *pTemplatesEx, const KVOptionsPrefix *pOptionsEx, void *pTOCCreateOptions,
                                const KVCallbacks *pCallbacksEx, BOOL bIndex, int *pError)
{
    (void)pCallingContext; (void)pTOCCreateOptions; (void)bIndex;
    if (!pOutFileName) { if (pError) *pError = KVERR_CreateOutputFileFailed; return FALSE; }
    return engine_convert(ctx, pInFileName, NULL, pOutFileName, NULL, pTemplatesEx, pOptionsEx, pCallbacksEx, pError);
}

KVEXPORT BOOL KVXMLSetStyleSheet(void *ctx, const char *pszStyleSheetName, const char *pszRef)
{
    return engine_set_stylesheet(ctx, pszStyleSheetName, pszRef);
}

KVEXPORT int KVXMLConfig(void *ctx, int nType, int nValue, void *p)
{
    return engine_config(ctx, nType, nValue, p);
}
