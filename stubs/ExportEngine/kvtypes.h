/*
 * Stand-in for the native document export engine (kvhtml, kvxml, kvxtract) that
 * Lorrono.API.Export binds by DllImport. Shared records; each layout is the one the managed
 * wrapper marshals (036_LorronoAPIExport/src: KVInputStream, KVOutputStream, AutoDetectInfo,
 * KVSummaryInfoEx, KVStyle, ExtractRecords, ...). Calling convention: the default C one, which is
 * what StdCall means on Linux.
 */
#ifndef KVTYPES_H
#define KVTYPES_H

#include <stdint.h>
#include <stddef.h>

#define KVEXPORT __attribute__((visibility("default")))
typedef int BOOL;
#define TRUE 1
#define FALSE 0

/* ErrorCode (ErrorCode.cs) values the stand-in reports */
enum {
    KVERR_Success = 0,
    KVERR_OutOfCore = 2,
    KVERR_processCancelled = 3,
    KVERR_badInputStream = 4,
    KVERR_General = 6,
    KVERR_FormatNotSupported = 7,
    KVERR_CreateOutputFileFailed = 14,
    KVError_InputFileNotFound = 24,
    KVError_OpenOutputFileFailed = 25,
    KVError_InvalidArgs = 34,
    KVError_ZeroFile = 42
};

typedef struct KVInputStream {
    void *pInputStreamPrivateData;
    BOOL (*fpOpen)(struct KVInputStream *);
    unsigned int (*fpRead)(struct KVInputStream *, unsigned char *, unsigned int);
    BOOL (*fpSeek)(struct KVInputStream *, int64_t, int);
    int64_t (*fpTell)(struct KVInputStream *);
    BOOL (*fpClose)(struct KVInputStream *);
} KVInputStream;

typedef struct KVOutputStream {
    void *pOutputStreamPrivateData;
    BOOL (*fpOpen)(struct KVOutputStream *);
    unsigned int (*fpWrite)(struct KVOutputStream *, const unsigned char *, unsigned int);
    BOOL (*fpSeek)(struct KVOutputStream *, int64_t, int);
    int64_t (*fpTell)(struct KVOutputStream *);
    BOOL (*fpClose)(struct KVOutputStream *);
} KVOutputStream;

/* DocumentFormat / DocumentClass (DocumentFormat.cs) */
enum { FMT_Unknown, FMT_Text, FMT_Html, FMT_Xml, FMT_Rtf, FMT_Pdf, FMT_Zip, FMT_CompoundFile, FMT_Png, FMT_Jpeg, FMT_Gif };
enum { CLS_Unknown, CLS_Text, CLS_Markup, CLS_WordProcessor, CLS_Archive, CLS_Image };

typedef struct { int eClass; int eFormat; int lVersion; } DocFormatInfo;
typedef struct { int eClass; int eFormat; int lVersion; unsigned int ulAttributes; } AutoDetectInfo;
#define KVAttr_Convertible 0x1

/* SummaryInfoType */
enum { KV_String = 1, KV_Int4 = 2 };
typedef struct { int isValid; int type; void *data; const char *pcType; } KVSumInfoElemEx;
typedef struct { int nElem; KVSumInfoElemEx *pElem; } KVSummaryInfoEx;

typedef struct { const char *pcString; int32_t cbString; } KVSTR;
typedef struct { KVSTR StyleName; KVSTR MarkupStart; KVSTR MarkupEnd; uint32_t dwFlags; } KVStyle;

/* Callback block (KVHTMLCallbacksEx / KVXMLCallbacks) */
typedef struct {
    BOOL (*fpContinue)(void *pCallingContext, int nPercentComplete);
    BOOL (*fpGetAnchor)(void *pCallingContext, int eAnchorTypeEx, char *pszAnchor, int cbAnchorMax,
                        const char *pcHTML, unsigned int cbHTML);
    BOOL (*fpGetAuxOutput)(void *pCallingContext, int eAnchorTypeEx, const char *pszAnchor, KVOutputStream *pNewOutput);
    BOOL (*fpUserCB)(void *pCallingContext, const char *pszUserCBid, KVOutputStream *pOutput, void *pReserved);
} KVCallbacks;

/* HTMLAnchorTypeEx values used */
#define ANCHOR_H1 2
#define ANCHOR_CSS 10

/* Leading fields of the template and option records (KVHTMLTemplateEx/KVXMLTemplate,
 * KVHTMLOptionsEx/KVXMLOptions); the fields after them are not read by the stand-in. */
typedef struct { const char *MainTop; const char *MainBottom; } KVTemplatePrefix;
typedef struct { int StyleSheetType; } KVOptionsPrefix;

typedef struct { int nTerms; char **ppTerms; const char *pszMarkupStart; const char *pszMarkupEnd; } KVHTMLHighlight;

#endif
