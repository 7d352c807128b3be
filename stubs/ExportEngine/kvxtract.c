/*
 * Stand-in for the native extraction library "kvxtract" that Lorrono.API.Export's Extract binds
 * by DllImport (KVGetExtractInterface). An opened document holds one sub-file, index 0: the
 * document's own content, which extraction writes to a file or to the caller's stream. Records are
 * the ones declared in 036_LorronoAPIExport/src/ExtractRecords.cs.
 */
#include "engine.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct { uint16_t version; uint16_t size; uint32_t reserved; void *internal_reserved; } KVStructHeader;

typedef struct { void *cred; KVInputStream *stream; const char *filePath; const char *extractDir; int openFlag; } KVOpenFileArg;
typedef struct { int numSubFiles; unsigned int infoFlag; DocFormatInfo docInfo; } KVMainFileInfo;
typedef struct {
    char *subFileName; int subFileType; int64_t subFileSize; unsigned int infoFlag; int charset; int isMSBLSB;
    int64_t fileTime; int parentIndex; int childCount; int *childArray;
} KVSubFileInfoRec;
typedef struct {
    int index; const char *filePath; const char *extractDir; int extractionFlag; int srcCharset; int trgCharset;
    int isMSBLSB; KVOutputStream *stream;
} KVExtractSubFileArgRec;
typedef struct { char *fileName; char *filePath; unsigned int infoFlag; DocFormatInfo docInfo; } KVSubFileExtractInfoRec;
typedef struct { int index; int metaNameCount; void **metaNameArray; int srcCharset; int trgCharset; int isMSBLSB; } KVGetSubFileMetaArgRec;
typedef struct { int dataID; char *strType; int dataType; int isDataValid; int dataSize; void *data; } KVMetadataElem;
typedef struct { int nElem; KVMetadataElem **ppElem; unsigned int infoFlag; } KVSubFileMetaDataRec;

typedef struct {
    KVStructHeader kvHead;
    int (*fpOpenFile)(void *pContext, KVOpenFileArg *openArg, void **pFile);
    int (*fpCloseFile)(void *pFile);
    int (*fpGetMainFileInfo)(void *pFile, void **fileInfo);
    int (*fpGetSubFileInfo)(void *pFile, int index, void **subFileInfo);
    int (*fpGetSubFileMetaData)(void *pFile, KVGetSubFileMetaArgRec *metaArg, void **metaData);
    int (*fpExtractSubFile)(void *pFile, KVExtractSubFileArgRec *extractArg, void **extractInfo);
    int (*fpFreeStruct)(void *pFile, void *obj);
} KVExtractInterfaceRec;

#define KVSubFileExtractInfoFlag_FileCreated 0x00000002
enum { CS_UNKNOWN = 0, CS_UNICODE = 4 };                    /* Charset.cs */
enum { MD_Int4 = 3, MD_String = 7, MD_Unicode = 8 };        /* MetadataType.cs */
enum { META_FileName = 1, META_FileSize = 2, META_Format = 3 };

typedef struct { Buffer content; char *name; char *extractDir; AutoDetectInfo info; int64_t fileTime; } Document;

/* Results carry a tag in front so fpFreeStruct knows what it releases. */
enum { TAG_MAIN = 1, TAG_SUB, TAG_EXTRACT, TAG_META };
typedef struct { int tag; int pad; union { double d; void *p; } align; } Tag;
static void *tagged(int tag, size_t size)
{
    Tag *t = calloc(1, sizeof(Tag) + size);
    if (!t) return NULL;
    t->tag = tag;
    return t + 1;
}

static const char *ext_of(int fmt)
{
    static const char *e[] = { "bin", "txt", "html", "xml", "rtf", "pdf", "zip", "doc", "png", "jpg", "gif" };
    return (fmt >= 0 && fmt <= FMT_Gif) ? e[fmt] : "bin";
}

static char *join(const char *dir, const char *name)
{
    if (!dir || !dir[0] || name[0] == '/') return strdup(name);
    size_t n = strlen(dir) + strlen(name) + 2;
    char *p = malloc(n);
    if (p) snprintf(p, n, "%s%s%s", dir, dir[strlen(dir) - 1] == '/' ? "" : "/", name);
    return p;
}

static int x_open(void *pContext, KVOpenFileArg *arg, void **pFile)
{
    (void)pContext;
    if (!arg || !pFile || (!arg->filePath && !arg->stream)) return KVError_InvalidArgs;
    *pFile = NULL;
    Document *d = calloc(1, sizeof(Document));
    if (!d) return KVERR_OutOfCore;
    int err;
    if (arg->filePath) {
        err = engine_read_file(arg->filePath, &d->content);
        const char *slash = strrchr(arg->filePath, '/');
        d->name = strdup(slash ? slash + 1 : arg->filePath);
        struct stat st;
        if (stat(arg->filePath, &st) == 0)   /* Windows FILETIME: 100 ns since 1601 */
            d->fileTime = ((int64_t)st.st_mtime + 11644473600LL) * 10000000LL;
    } else {
        err = engine_read_stream(arg->stream, &d->content);
    }
    if (err == KVERR_Success && d->content.len == 0) err = KVError_ZeroFile;
    if (err != KVERR_Success) { free(d->content.data); free(d->name); free(d); return err; }
    engine_detect(&d->content, &d->info);
    if (!d->name) {
        char n[32];
        snprintf(n, sizeof n, "document.%s", ext_of(d->info.eFormat));
        d->name = strdup(n);
    }
    d->extractDir = arg->extractDir ? strdup(arg->extractDir) : NULL;
    *pFile = d;
    return KVERR_Success;
}

static int x_close(void *pFile)
{
    Document *d = pFile;
    if (!d) return KVError_InvalidArgs;
    free(d->content.data); free(d->name); free(d->extractDir); free(d);
    return KVERR_Success;
}

static void fmt_info(const Document *d, DocFormatInfo *f)
{
    f->eClass = d->info.eClass; f->eFormat = d->info.eFormat; f->lVersion = d->info.lVersion;
}

static int x_main_info(void *pFile, void **out)
{
    Document *d = pFile;
    if (!d || !out) return KVError_InvalidArgs;
    KVMainFileInfo *m = tagged(TAG_MAIN, sizeof *m);
    if (!m) return KVERR_OutOfCore;
    m->numSubFiles = 1;
    fmt_info(d, &m->docInfo);
    *out = m;
    return KVERR_Success;
}

static int x_sub_info(void *pFile, int index, void **out)
{
    Document *d = pFile;
    if (!d || !out || index != 0) return KVError_InvalidArgs;
    KVSubFileInfoRec *s = tagged(TAG_SUB, sizeof *s);
    if (!s) return KVERR_OutOfCore;
    s->subFileName = strdup(d->name);
    s->subFileSize = (int64_t)d->content.len;
    s->fileTime = d->fileTime;
    s->parentIndex = -1;
    *out = s;
    return KVERR_Success;
}

static int x_extract(void *pFile, KVExtractSubFileArgRec *arg, void **out)
{
    Document *d = pFile;
    if (!d || !arg || !out || arg->index != 0) return KVError_InvalidArgs;
    char *path = NULL;
    if (arg->stream) {
        KVOutputStream *s = arg->stream;
        if (!s->fpWrite || s->fpWrite(s, d->content.data, (unsigned int)d->content.len) != d->content.len)
            return KVError_OpenOutputFileFailed;
        if (s->fpClose) s->fpClose(s);
    } else {
        const char *dir = arg->extractDir ? arg->extractDir : d->extractDir;
        const char *name = arg->filePath ? arg->filePath : d->name;
        if (!dir && (!arg->filePath || arg->filePath[0] != '/')) return KVError_InvalidArgs;
        path = join(dir, name);
        FILE *f = path ? fopen(path, "wb") : NULL;
        if (!f) { free(path); return KVError_OpenOutputFileFailed; }
        size_t n = fwrite(d->content.data, 1, d->content.len, f);
        if (fclose(f) != 0 || n != d->content.len) { free(path); return KVError_OpenOutputFileFailed; }
    }
    KVSubFileExtractInfoRec *r = tagged(TAG_EXTRACT, sizeof *r);
    if (!r) { free(path); return KVERR_OutOfCore; }
    const char *slash = path ? strrchr(path, '/') : NULL;
    r->fileName = strdup(path ? (slash ? slash + 1 : path) : d->name);
    r->filePath = path;
    r->infoFlag = path ? KVSubFileExtractInfoFlag_FileCreated : 0;
    fmt_info(d, &r->docInfo);
    *out = r;
    return KVERR_Success;
}

/* A string value in the target character set: UTF-8 as is, or UTF-16 in the requested byte order. */
static void *encode(const char *s, int trgCharset, int bigEndian, int *size)
{
    size_t n = strlen(s);
    if (trgCharset != CS_UNICODE) { *size = (int)n; return memcpy(malloc(n + 1), s, n + 1); }
    unsigned char *o = malloc(n * 2 + 2), *p = o;
    for (size_t i = 0; i < n;) {
        unsigned int c = (unsigned char)s[i++];
        if (c >= 0xE0 && i + 1 < n) { c = ((c & 0x0F) << 12) | ((s[i] & 0x3F) << 6) | (s[i + 1] & 0x3F); i += 2; }
        else if (c >= 0xC0 && i < n) { c = ((c & 0x1F) << 6) | (s[i] & 0x3F); i += 1; }
        *p++ = bigEndian ? (unsigned char)(c >> 8) : (unsigned char)c;
        *p++ = bigEndian ? (unsigned char)c : (unsigned char)(c >> 8);
    }
    *size = (int)(p - o);
    p[0] = p[1] = 0;
    return o;
}

static int wanted(const KVGetSubFileMetaArgRec *a, int id, const char *name)
{
    if (a->metaNameCount <= 0 || !a->metaNameArray) return 1;
    for (int i = 0; i < a->metaNameCount; i++) {
        const char *rec = a->metaNameArray[i];
        if (!rec) continue;
        int type = *(const int *)rec;    /* KVMetaNameType: 0 integer, 1 string; the value follows at pointer size */
        if (type == 0 && (int)*(const intptr_t *)(rec + sizeof(void *)) == id) return 1;
        if (type == 1) {
            const char *s = *(char *const *)(rec + sizeof(void *));
            if (s && strcmp(s, name) == 0) return 1;
        }
    }
    return 0;
}

static int x_meta(void *pFile, KVGetSubFileMetaArgRec *arg, void **out)
{
    Document *d = pFile;
    if (!d || !arg || !out || arg->index != 0) return KVError_InvalidArgs;
    KVSubFileMetaDataRec *m = tagged(TAG_META, sizeof *m);
    if (!m) return KVERR_OutOfCore;
    m->ppElem = calloc(3, sizeof(KVMetadataElem *));
    struct { int id; const char *name; } items[] = { { META_FileName, "FileName" }, { META_FileSize, "FileSize" }, { META_Format, "Format" } };
    for (int i = 0; i < 3 && m->ppElem; i++) {
        if (!wanted(arg, items[i].id, items[i].name)) continue;
        KVMetadataElem *e = calloc(1, sizeof *e);
        if (!e) break;
        e->dataID = items[i].id;
        e->strType = strdup(items[i].name);
        e->isDataValid = 1;
        if (items[i].id == META_FileName) {
            e->dataType = arg->trgCharset == CS_UNICODE ? MD_Unicode : MD_String;
            e->data = encode(d->name, arg->trgCharset, arg->isMSBLSB, &e->dataSize);
        } else {
            e->dataType = MD_Int4;
            e->data = (void *)(intptr_t)(items[i].id == META_FileSize ? (int)d->content.len : d->info.eFormat);
            e->dataSize = 4;
        }
        m->ppElem[m->nElem++] = e;
    }
    *out = m;
    return KVERR_Success;
}

static int x_free(void *pFile, void *obj)
{
    (void)pFile;
    if (!obj) return KVError_InvalidArgs;
    Tag *t = (Tag *)obj - 1;
    switch (t->tag) {
    case TAG_SUB: { KVSubFileInfoRec *s = obj; free(s->subFileName); free(s->childArray); break; }
    case TAG_EXTRACT: { KVSubFileExtractInfoRec *r = obj; free(r->fileName); free(r->filePath); break; }
    case TAG_META: {
        KVSubFileMetaDataRec *m = obj;
        for (int i = 0; i < m->nElem; i++) {
            if (m->ppElem[i]->dataType != MD_Int4) free(m->ppElem[i]->data);
            free(m->ppElem[i]->strType);
            free(m->ppElem[i]);
        }
        free(m->ppElem);
        break;
    }
    case TAG_MAIN: break;
    default: return KVError_InvalidArgs;
    }
    free(t);
    return KVERR_Success;
}

KVEXPORT int KVGetExtractInterface(void *pContext, KVExtractInterfaceRec *p)
{
    (void)pContext;
    if (!p || p->kvHead.size != sizeof(KVExtractInterfaceRec)) return KVError_InvalidArgs;
    p->fpOpenFile = x_open;
    p->fpCloseFile = x_close;
    p->fpGetMainFileInfo = x_main_info;
    p->fpGetSubFileInfo = x_sub_info;
    p->fpGetSubFileMetaData = x_meta;
    p->fpExtractSubFile = x_extract;
    p->fpFreeStruct = x_free;
    return KVERR_Success;
}
