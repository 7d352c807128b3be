/*
 * Stand-in for the native document export engine: the conversion core shared by the kvhtml and
 * kvxml stand-ins (plain text in, escaped HTML or XML out; format detection by content; summary
 * information).
 */
#ifndef ENGINE_H
#define ENGINE_H

#include "kvtypes.h"

typedef struct { unsigned char *data; size_t len; } Buffer;

typedef struct {
    int xml;                       /* 0: HTML output, 1: XML output */
    char *exportDir;
    unsigned int flags[32];        /* on/off and numeric config values, by bit position of the type */
    char *tempDir, *password, *pdfToggle;
    char *styleSheetRef;           /* KV*SetStyleSheet */
    const KVStyle *styles; int nStyles;   /* fpSetStyleMapping (bCopy false: valid during the conversion) */
    int nTerms; char **terms; char *hlStart, *hlEnd;   /* KVHTMLSetHighlight */
    /* out-of-process session (run in process here): the input and settings handed to Start */
    int session; char *sessionFile; KVInputStream sessionStream; int sessionHasStream;
    char *sessionTop, *sessionBottom; int sessionStyleSheetType;
    /* files written by the last conversion (fpGetConvertFileList) */
    char **files; int nFiles;
    KVSumInfoElemEx *summary; int nSummary;
} EngineCtx;

EngineCtx *engine_init(int xml, const char *dir, int *pError);
void engine_shutdown(EngineCtx *ctx);
int engine_read_stream(KVInputStream *in, Buffer *b);
int engine_read_file(const char *path, Buffer *b);
void engine_detect(const Buffer *b, AutoDetectInfo *info);
BOOL engine_convert(EngineCtx *ctx, const char *inFile, KVInputStream *in, const char *outFile, KVOutputStream *out,
                    const KVTemplatePrefix *tmpl, const KVOptionsPrefix *opts, const KVCallbacks *cb, int *pError);
BOOL engine_stream_info(EngineCtx *ctx, KVInputStream *in, AutoDetectInfo *info);
BOOL engine_summary(EngineCtx *ctx, KVInputStream *in, KVSummaryInfoEx *s, BOOL bFree);
int engine_config(EngineCtx *ctx, int nType, int nValue, void *p);
BOOL engine_set_stylesheet(EngineCtx *ctx, const char *name, const char *ref);
BOOL engine_start_session(EngineCtx *ctx, KVInputStream *in, const char *file, const KVTemplatePrefix *tmpl,
                          const KVOptionsPrefix *opts, int *pPID, int *pError);
BOOL engine_end_session(EngineCtx *ctx, int *pError);
int engine_set_highlight(EngineCtx *ctx, const KVHTMLHighlight *hl);
char **engine_file_list(EngineCtx *ctx, int *pn);
BOOL engine_get_anchor(void *cc, int type, char *psz, int max, const char *html, unsigned int cb);
BOOL engine_file_input_create(const char *name, KVInputStream *in);
BOOL engine_file_input_free(KVInputStream *in);
BOOL engine_file_output_create(const char *name, KVOutputStream *out);
BOOL engine_file_output_free(KVOutputStream *out);

#endif
