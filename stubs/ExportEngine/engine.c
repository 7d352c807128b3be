/*
 * Stand-in for the native document export engine (the conversion core of kvhtml and kvxml).
 * It converts plain text, and HTML by the text of its elements: each line becomes an escaped
 * paragraph, the first line the heading. Formats are detected by content (text, HTML, XML, and a few magic numbers of binary
 * formats, which it cannot convert). Callbacks and streams are the ones the managed wrapper passes.
 */
#include "engine.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <ctype.h>

static char *dupstr(const char *s) { return s ? strdup(s) : NULL; }

EngineCtx *engine_init(int xml, const char *dir, int *pError)
{
    EngineCtx *ctx = calloc(1, sizeof(EngineCtx));
    if (!ctx) { if (pError) *pError = KVERR_OutOfCore; return NULL; }
    ctx->xml = xml;
    ctx->exportDir = dupstr(dir);
    if (pError) *pError = KVERR_Success;
    return ctx;
}

static void clear_files(EngineCtx *ctx)
{
    for (int i = 0; i < ctx->nFiles; i++) free(ctx->files[i]);
    free(ctx->files);
    ctx->files = NULL;
    ctx->nFiles = 0;
}

static void add_file(EngineCtx *ctx, const char *name)
{
    char **f = realloc(ctx->files, sizeof(char *) * (ctx->nFiles + 1));
    if (!f) return;
    ctx->files = f;
    ctx->files[ctx->nFiles++] = strdup(name);
}

static void free_summary(EngineCtx *ctx)
{
    if (ctx->summary) {
        for (int i = 0; i < ctx->nSummary; i++)
            if (ctx->summary[i].type == KV_String) free(ctx->summary[i].data);
        free(ctx->summary);
    }
    ctx->summary = NULL;
    ctx->nSummary = 0;
}

static void clear_highlight(EngineCtx *ctx)
{
    for (int i = 0; i < ctx->nTerms; i++) free(ctx->terms[i]);
    free(ctx->terms); ctx->terms = NULL; ctx->nTerms = 0;
    free(ctx->hlStart); free(ctx->hlEnd); ctx->hlStart = ctx->hlEnd = NULL;
}

static void clear_session(EngineCtx *ctx)
{
    free(ctx->sessionFile); free(ctx->sessionTop); free(ctx->sessionBottom);
    ctx->sessionFile = ctx->sessionTop = ctx->sessionBottom = NULL;
    ctx->sessionHasStream = 0;
    ctx->session = 0;
}

void engine_shutdown(EngineCtx *ctx)
{
    if (!ctx) return;
    clear_files(ctx);
    free_summary(ctx);
    clear_highlight(ctx);
    clear_session(ctx);
    free(ctx->exportDir); free(ctx->tempDir); free(ctx->password); free(ctx->pdfToggle); free(ctx->styleSheetRef);
    free(ctx);
}

/* ---- input ---- */

int engine_read_stream(KVInputStream *in, Buffer *b)
{
    b->data = NULL; b->len = 0;
    if (!in || !in->fpRead) return KVERR_badInputStream;
    if (in->fpOpen && !in->fpOpen(in)) return KVERR_badInputStream;
    if (in->fpSeek) in->fpSeek(in, 0, 0);
    size_t cap = 0;
    for (;;) {
        if (cap - b->len < 65536) {
            unsigned char *d = realloc(b->data, cap + 65536);
            if (!d) { free(b->data); b->data = NULL; return KVERR_OutOfCore; }
            b->data = d; cap += 65536;
        }
        unsigned int n = in->fpRead(in, b->data + b->len, 65536);
        if (n == 0) break;
        b->len += n;
    }
    return KVERR_Success;
}

int engine_read_file(const char *path, Buffer *b)
{
    b->data = NULL; b->len = 0;
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f) return KVError_InputFileNotFound;
    size_t cap = 0;
    for (;;) {
        if (cap - b->len < 65536) {
            unsigned char *d = realloc(b->data, cap + 65536);
            if (!d) { fclose(f); free(b->data); b->data = NULL; return KVERR_OutOfCore; }
            b->data = d; cap += 65536;
        }
        size_t n = fread(b->data + b->len, 1, 65536, f);
        if (n == 0) break;
        b->len += n;
    }
    fclose(f);
    return KVERR_Success;
}

/* ---- detection ---- */

static int starts(const Buffer *b, size_t off, const char *magic, size_t n)
{
    return b->len >= off + n && memcmp(b->data + off, magic, n) == 0;
}

static size_t text_start(const Buffer *b)
{
    return starts(b, 0, "\xEF\xBB\xBF", 3) ? 3 : 0;
}

void engine_detect(const Buffer *b, AutoDetectInfo *info)
{
    memset(info, 0, sizeof(*info));
    if (b->len == 0) return;
    if (starts(b, 0, "%PDF-", 5)) {
        info->eFormat = FMT_Pdf; info->eClass = CLS_WordProcessor;
        if (b->len >= 8 && b->data[5] >= '0' && b->data[5] <= '9' && b->data[6] == '.' && b->data[7] >= '0' && b->data[7] <= '9')
            info->lVersion = (b->data[5] - '0') * 10 + (b->data[7] - '0');
        return;
    }
    if (starts(b, 0, "PK\x03\x04", 4)) { info->eFormat = FMT_Zip; info->eClass = CLS_Archive; return; }
    if (starts(b, 0, "\xD0\xCF\x11\xE0\xA1\xB1\x1A\xE1", 8)) { info->eFormat = FMT_CompoundFile; info->eClass = CLS_WordProcessor; return; }
    if (starts(b, 0, "\x89PNG", 4)) { info->eFormat = FMT_Png; info->eClass = CLS_Image; return; }
    if (starts(b, 0, "\xFF\xD8\xFF", 3)) { info->eFormat = FMT_Jpeg; info->eClass = CLS_Image; return; }
    if (starts(b, 0, "GIF87a", 6) || starts(b, 0, "GIF89a", 6)) { info->eFormat = FMT_Gif; info->eClass = CLS_Image; return; }
    if (starts(b, 0, "{\\rtf", 5)) { info->eFormat = FMT_Rtf; info->eClass = CLS_WordProcessor; return; }

    /* text: no NUL and no control bytes other than tab, line and form feed */
    for (size_t i = 0; i < b->len; i++) {
        unsigned char c = b->data[i];
        if (c < 0x20 && c != '\t' && c != '\n' && c != '\r' && c != '\f') return;
    }
    size_t p = text_start(b);
    while (p < b->len && (b->data[p] == ' ' || b->data[p] == '\t' || b->data[p] == '\r' || b->data[p] == '\n')) p++;
    const char *s = (const char *)b->data + p;
    size_t rest = b->len - p;
    if (rest >= 5 && strncmp(s, "<?xml", 5) == 0) { info->eFormat = FMT_Xml; info->eClass = CLS_Markup; }
    else if ((rest >= 14 && strncasecmp(s, "<!DOCTYPE html", 14) == 0) || (rest >= 5 && strncasecmp(s, "<html", 5) == 0)) {
        info->eFormat = FMT_Html; info->eClass = CLS_Markup;
    } else { info->eFormat = FMT_Text; info->eClass = CLS_Text; }
    info->ulAttributes |= KVAttr_Convertible;
}

/* HTML input by its content: the text of its elements in place of the buffer, one line per block element
   (title, headings, paragraphs, lists and their items, rows, breaks, sections), a row's cells apart by a space,
   white space collapsed, script and style dropped, character references decoded; what is left converts as text does. */
static void html_text(Buffer *b)
{
    static const char *blocks[] = { "title", "h1", "h2", "h3", "h4", "h5", "h6", "p", "div", "br", "li", "tr", "pre", "blockquote", "table",
                                   "ul", "ol", "dl", "dt", "dd", "hr", "caption", "section", "article", "header", "footer", "address", NULL };
    char *s = (char *)b->data, *o = s;
    size_t n = b->len, i = 0;
    while (i < n) {
        char ch = s[i];
        if (ch == '<') {
            size_t e = i + 1;
            while (e < n && s[e] != '>') e++;
            int closing = i + 1 < n && s[i + 1] == '/';
            const char *name = s + i + 1 + closing;
            size_t nl = 0;
            while (name + nl < s + e && isalnum((unsigned char)name[nl])) nl++;
            for (int k = 0; blocks[k]; k++)
                if (strlen(blocks[k]) == nl && strncasecmp(name, blocks[k], nl) == 0) {
                    if (o > s && o[-1] == ' ') o--;
                    *o++ = '\n';
                    break;
                }
            /* a table cell: a space from the text before it on its row */
            if (!closing && nl == 2 && (strncasecmp(name, "td", 2) == 0 || strncasecmp(name, "th", 2) == 0)
                && o > s && o[-1] != ' ' && o[-1] != '\n')
                *o++ = ' ';
            if (!closing && ((nl == 6 && strncasecmp(name, "script", 6) == 0) || (nl == 5 && strncasecmp(name, "style", 5) == 0))) {
                char end[9] = "</";
                memcpy(end + 2, name, nl);
                while (e + nl + 2 <= n && strncasecmp(s + e, end, nl + 2) != 0) e++;
                while (e < n && s[e] != '>') e++;
            }
            i = e + 1;
            continue;
        }
        if (ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n' || ch == '\f') {
            if (o > s && o[-1] != ' ' && o[-1] != '\n') *o++ = ' ';
            i++;
            continue;
        }
        unsigned long c = 0;
        size_t e = i + 1;
        if (ch == '&') {
            while (e < n && e - i < 12 && s[e] != ';') e++;
            if (e < n && s[e] == ';') {
                int hex = s[i + 1] == '#' && (s[i + 2] == 'x' || s[i + 2] == 'X');
                if (s[i + 1] == '#') c = strtoul(s + i + 2 + hex, NULL, hex ? 16 : 10);
                else if (e - i == 3 && strncmp(s + i, "&lt", 3) == 0) c = '<';
                else if (e - i == 3 && strncmp(s + i, "&gt", 3) == 0) c = '>';
                else if (e - i == 4 && strncmp(s + i, "&amp", 4) == 0) c = '&';
                else if (e - i == 5 && strncmp(s + i, "&quot", 5) == 0) c = '"';
                else if (e - i == 5 && strncmp(s + i, "&apos", 5) == 0) c = '\'';
                else if (e - i == 5 && strncmp(s + i, "&nbsp", 5) == 0) c = ' ';
            }
        }
        if (c == 0 || c > 0x10FFFF) { *o++ = ch; i++; continue; }
        /* UTF-8, never longer than the reference it replaces */
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
        else { *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3F)); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
        i = e + 1;
    }
    b->len = (size_t)(o - s);
}

/* ---- output ---- */

typedef struct { KVOutputStream *kv; FILE *f; int failed; } Out;

static void put(Out *o, const char *p, size_t n)
{
    if (o->failed || n == 0) return;
    if (o->kv) {
        if (!o->kv->fpWrite || o->kv->fpWrite(o->kv, (const unsigned char *)p, (unsigned int)n) != n) o->failed = 1;
    } else if (fwrite(p, 1, n, o->f) != n) {
        o->failed = 1;
    }
}

static void puts_(Out *o, const char *s) { if (s) put(o, s, strlen(s)); }

static void put_escaped(Out *o, int xml, const char *p, size_t n)
{
    size_t run = 0;
    for (size_t i = 0; i < n; i++) {
        const char *rep = NULL;
        switch (p[i]) {
        case '&': rep = "&amp;"; break;
        case '<': rep = "&lt;"; break;
        case '>': rep = "&gt;"; break;
        case '"': rep = "&quot;"; break;
        case '\'': rep = xml ? "&apos;" : NULL; break;
        case '\f': rep = ""; break;
        }
        if (rep) { put(o, p + run, i - run); puts_(o, rep); run = i + 1; }
    }
    put(o, p + run, n - run);
}

/* Paragraph text, with the highlight terms (HTML) wrapped in the highlight markup. */
static void put_text(EngineCtx *ctx, Out *o, const char *p, size_t n)
{
    if (ctx->xml || ctx->nTerms == 0) { put_escaped(o, ctx->xml, p, n); return; }
    size_t run = 0, i = 0;
    while (i < n) {
        int hit = -1; size_t hl = 0;
        for (int t = 0; t < ctx->nTerms; t++) {
            size_t tl = strlen(ctx->terms[t]);
            if (tl && tl <= n - i && strncasecmp(p + i, ctx->terms[t], tl) == 0) { hit = t; hl = tl; break; }
        }
        if (hit < 0) { i++; continue; }
        put_escaped(o, 0, p + run, i - run);
        puts_(o, ctx->hlStart ? ctx->hlStart : "<b>");
        put_escaped(o, 0, p + i, hl);
        puts_(o, ctx->hlEnd ? ctx->hlEnd : "</b>");
        i += hl; run = i;
    }
    put_escaped(o, 0, p + run, n - run);
}

static const char CSS_TEXT[] = "body { font-family: sans-serif; }\nh1 { font-size: 1.5em; }\np { margin: 0 0 0.5em 0; }\n";

/* Asks the application (fpGetAnchor) for an anchor; empty when it gives none. */
static void ask_anchor(const KVCallbacks *cb, int type, const char *html, size_t cbHtml, char *buf, int max)
{
    buf[0] = 0;
    if (cb && cb->fpGetAnchor && !cb->fpGetAnchor(NULL, type, buf, max, html, (unsigned int)cbHtml))
        buf[0] = 0;
    buf[max - 1] = 0;
}

/* Writes the style sheet to an auxiliary output the application supplies; the name goes to *name. */
static int write_aux_css(EngineCtx *ctx, const KVCallbacks *cb, char *name, int max)
{
    if (!cb || !cb->fpGetAuxOutput) return 0;
    ask_anchor(cb, ANCHOR_CSS, CSS_TEXT, strlen(CSS_TEXT), name, max);
    if (!name[0]) snprintf(name, max, "export.css");
    KVOutputStream aux;
    memset(&aux, 0, sizeof aux);
    if (!cb->fpGetAuxOutput(NULL, ANCHOR_CSS, name, &aux) || !aux.fpWrite) return 0;
    aux.fpWrite(&aux, (const unsigned char *)CSS_TEXT, (unsigned int)strlen(CSS_TEXT));
    if (aux.fpClose) aux.fpClose(&aux);
    add_file(ctx, name);
    return 1;
}

static const KVStyle *find_style(EngineCtx *ctx, const char *name)
{
    for (int i = 0; i < ctx->nStyles; i++) {
        const KVSTR *s = &ctx->styles[i].StyleName;
        if (s->pcString && (size_t)s->cbString == strlen(name) && memcmp(s->pcString, name, s->cbString) == 0)
            return &ctx->styles[i];
    }
    return NULL;
}

static int write_document(EngineCtx *ctx, const Buffer *b, Out *o, const char *top, const char *bottom,
                          int styleSheetType, const KVCallbacks *cb)
{
    int xml = ctx->xml;
    size_t start = text_start(b);
    const char *text = (const char *)b->data + start;
    size_t len = b->len - start;

    /* first non-empty line: the title and heading */
    size_t ts = 0, te = 0, titleLine = (size_t)-1, lineStart = 0;
    for (size_t i = 0; i <= len; i++) {
        if (i == len || text[i] == '\n') {
            size_t e = i, s = lineStart;
            while (e > s && (text[e - 1] == '\r' || text[e - 1] == ' ' || text[e - 1] == '\t')) e--;
            while (s < e && (text[s] == ' ' || text[s] == '\t')) s++;
            if (e > s) { ts = s; te = e; titleLine = lineStart; break; }
            lineStart = i + 1;
        }
    }

    char cssName[256] = "";
    int auxCss = 0;
    if ((!xml && styleSheetType == 2) || (xml && styleSheetType == 1))
        auxCss = write_aux_css(ctx, cb, cssName, sizeof cssName);

    if (top) {
        puts_(o, top);
    } else if (!xml) {
        puts_(o, "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>");
        put_escaped(o, 0, text + ts, te - ts);
        puts_(o, "</title>\n");
        if (ctx->styleSheetRef) { puts_(o, "<link rel=\"stylesheet\" type=\"text/css\" href=\""); put_escaped(o, 0, ctx->styleSheetRef, strlen(ctx->styleSheetRef)); puts_(o, "\">\n"); }
        if (auxCss) { puts_(o, "<link rel=\"stylesheet\" type=\"text/css\" href=\""); put_escaped(o, 0, cssName, strlen(cssName)); puts_(o, "\">\n"); }
        else if (styleSheetType != 0) { puts_(o, "<style>\n"); puts_(o, CSS_TEXT); puts_(o, "</style>\n"); }
        puts_(o, "</head>\n<body>\n");
    } else {
        puts_(o, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
        const char *ref = ctx->styleSheetRef ? ctx->styleSheetRef : (auxCss ? cssName : NULL);
        if (ref) { puts_(o, "<?xml-stylesheet type=\"text/css\" href=\""); put_escaped(o, 1, ref, strlen(ref)); puts_(o, "\"?>\n"); }
        puts_(o, "<document>\n");
    }

    /* the application's own markup at the start of the body (only for its own streams) */
    if (o->kv && cb && cb->fpUserCB) cb->fpUserCB(NULL, "body-start", o->kv, NULL);

    const KVStyle *normal = find_style(ctx, "Normal");
    size_t ls = 0;
    for (size_t i = 0; i <= len && !o->failed; i++) {
        if (i < len && text[i] != '\n') continue;
        size_t e = i;
        while (e > ls && text[e - 1] == '\r') e--;
        if (cb && cb->fpContinue && !cb->fpContinue(NULL, len ? (int)(ls * 100 / len) : 100))
            return KVERR_processCancelled;
        if (e > ls) {
            if (ls == titleLine) {
                char anchor[64];
                ask_anchor(cb, ANCHOR_H1, text + ts, te - ts, anchor, sizeof anchor);
                if (!xml) {
                    puts_(o, "<h1>");
                    if (anchor[0]) { puts_(o, "<a name=\""); put_escaped(o, 0, anchor, strlen(anchor)); puts_(o, "\"></a>"); }
                    put_text(ctx, o, text + ts, te - ts);
                    puts_(o, "</h1>\n");
                } else {
                    puts_(o, "<heading level=\"1\"");
                    if (anchor[0]) { puts_(o, " id=\""); put_escaped(o, 1, anchor, strlen(anchor)); puts_(o, "\""); }
                    puts_(o, ">");
                    put_escaped(o, 1, text + ts, te - ts);
                    puts_(o, "</heading>\n");
                }
            } else if (normal && (normal->dwFlags & 512)) {
                /* KVSTYLE_DELETECONTENT: the paragraph is dropped */
            } else if (normal) {
                put(o, normal->MarkupStart.pcString, normal->MarkupStart.pcString ? normal->MarkupStart.cbString : 0);
                put_text(ctx, o, text + ls, e - ls);
                put(o, normal->MarkupEnd.pcString, normal->MarkupEnd.pcString ? normal->MarkupEnd.cbString : 0);
                puts_(o, "\n");
            } else {
                puts_(o, "<p>");
                put_text(ctx, o, text + ls, e - ls);
                puts_(o, "</p>\n");
            }
        }
        ls = i + 1;
    }
    if (cb && cb->fpContinue && !cb->fpContinue(NULL, 100)) return KVERR_processCancelled;

    if (bottom) puts_(o, bottom);
    else puts_(o, xml ? "</document>\n" : "</body>\n</html>\n");
    return o->failed ? KVError_OpenOutputFileFailed : KVERR_Success;
}

BOOL engine_convert(EngineCtx *ctx, const char *inFile, KVInputStream *in, const char *outFile, KVOutputStream *out,
                    const KVTemplatePrefix *tmpl, const KVOptionsPrefix *opts, const KVCallbacks *cb, int *pError)
{
    int err = KVERR_Success;
    Buffer b = { NULL, 0 };
    const char *top = tmpl ? tmpl->MainTop : NULL, *bottom = tmpl ? tmpl->MainBottom : NULL;
    int styleSheetType = opts ? opts->StyleSheetType : (ctx->xml ? 0 : 1);

    if (!ctx) { if (pError) *pError = KVError_InvalidArgs; return FALSE; }
    clear_files(ctx);

    /* no input given: the session's (StartOOPSession), with the settings handed over there */
    if (!inFile && !in) {
        if (!ctx->session) { if (pError) *pError = KVError_InvalidArgs; return FALSE; }
        inFile = ctx->sessionFile;
        in = ctx->sessionHasStream ? &ctx->sessionStream : NULL;
        top = ctx->sessionTop; bottom = ctx->sessionBottom; styleSheetType = ctx->sessionStyleSheetType;
    }
    err = inFile ? engine_read_file(inFile, &b) : engine_read_stream(in, &b);
    if (err == KVERR_Success && b.len == 0) err = KVError_ZeroFile;
    if (err == KVERR_Success) {
        AutoDetectInfo info;
        engine_detect(&b, &info);
        if (!(info.ulAttributes & KVAttr_Convertible)) err = KVERR_FormatNotSupported;
        else if (info.eFormat == FMT_Html) html_text(&b);
    }
    if (err == KVERR_Success) {
        Out o = { out, NULL, 0 };
        if (!out) {
            o.f = outFile ? fopen(outFile, "wb") : NULL;
            if (!o.f) err = KVERR_CreateOutputFileFailed;
        }
        if (err == KVERR_Success) {
            err = write_document(ctx, &b, &o, top, bottom, styleSheetType, cb);
            if (o.f) {
                if (fclose(o.f) != 0 && err == KVERR_Success) err = KVError_OpenOutputFileFailed;
                add_file(ctx, outFile);
            } else if (out && out->fpClose) {
                out->fpClose(out);
            }
        }
    }
    free(b.data);
    if (pError) *pError = err;
    return err == KVERR_Success;
}

static int read_input(KVInputStream *in, Buffer *b)
{
    int err = engine_read_stream(in, b);
    if (err == KVERR_Success && b->len == 0) err = KVError_ZeroFile;
    return err;
}

BOOL engine_stream_info(EngineCtx *ctx, KVInputStream *in, AutoDetectInfo *info)
{
    Buffer b;
    if (!ctx || !info || read_input(in, &b) != KVERR_Success) { free(b.data); return FALSE; }
    engine_detect(&b, info);
    free(b.data);
    return TRUE;
}

/* Summary of a text input: title (first line), lines, words, characters. */
BOOL engine_summary(EngineCtx *ctx, KVInputStream *in, KVSummaryInfoEx *s, BOOL bFree)
{
    if (!ctx) return FALSE;
    if (bFree) {
        free_summary(ctx);
        if (s) { s->nElem = 0; s->pElem = NULL; }
        return TRUE;
    }
    if (!s) return FALSE;
    Buffer b;
    AutoDetectInfo info;
    if (read_input(in, &b) != KVERR_Success) { free(b.data); return FALSE; }
    engine_detect(&b, &info);
    if (!(info.ulAttributes & KVAttr_Convertible)) { free(b.data); return FALSE; }
    if (info.eFormat == FMT_Html) html_text(&b);

    size_t start = text_start(&b);
    const char *t = (const char *)b.data + start;
    size_t n = b.len - start;
    long lines = 0, words = 0, chars = 0;
    int inWord = 0;
    size_t ts = 0, te = 0; int haveTitle = 0; size_t ls = 0;
    for (size_t i = 0; i < n; i++) {
        unsigned char c = (unsigned char)t[i];
        if ((c & 0xC0) != 0x80) chars++;
        int space = (c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f');
        if (!space && !inWord) words++;
        inWord = !space;
        if (c == '\n' || i == n - 1) {
            lines++;
            if (!haveTitle) {
                size_t e = (c == '\n') ? i : i + 1, st = ls;
                while (e > st && (t[e - 1] == '\r' || t[e - 1] == ' ' || t[e - 1] == '\t')) e--;
                while (st < e && (t[st] == ' ' || t[st] == '\t')) st++;
                if (e > st) { ts = st; te = e; haveTitle = 1; }
            }
            ls = i + 1;
        }
    }
    if (te - ts > 255) te = ts + 255;

    free_summary(ctx);
    ctx->summary = calloc(4, sizeof(KVSumInfoElemEx));
    if (!ctx->summary) { free(b.data); return FALSE; }
    ctx->nSummary = 4;
    char *title = malloc(te - ts + 1);
    if (title) { memcpy(title, t + ts, te - ts); title[te - ts] = 0; }
    ctx->summary[0] = (KVSumInfoElemEx){ title != NULL, KV_String, title, "Title" };
    ctx->summary[1] = (KVSumInfoElemEx){ 1, KV_Int4, (void *)(intptr_t)lines, "Lines" };
    ctx->summary[2] = (KVSumInfoElemEx){ 1, KV_Int4, (void *)(intptr_t)words, "Words" };
    ctx->summary[3] = (KVSumInfoElemEx){ 1, KV_Int4, (void *)(intptr_t)chars, "Characters" };
    s->nElem = ctx->nSummary;
    s->pElem = ctx->summary;
    free(b.data);
    return TRUE;
}

/* Config: nType is one KVCFG_* bit. String options carry their text in p. */
int engine_config(EngineCtx *ctx, int nType, int nValue, void *p)
{
    if (!ctx || nType == 0 || (nType & (nType - 1)) != 0) return KVError_InvalidArgs;
    switch (nType) {
    case 0x00000040: /* KVCFG_SETTEMPDIRECTORY */
        if (!p) return KVError_InvalidArgs;
        free(ctx->tempDir); ctx->tempDir = strdup(p); return KVERR_Success;
    case 0x00800000: /* KVCFG_SETPASSWORD */
        if (!p) return KVError_InvalidArgs;
        free(ctx->password); ctx->password = strdup(p); return KVERR_Success;
    case 0x00000080: /* KVCFG_SETXMLCONFIGINFO: accepted, nothing in plain text uses it */
        return p ? KVERR_Success : KVError_InvalidArgs;
    case 0x01000000: /* KVCFG_PDFINVISTEXTTOGGLE (HTML; string) */
        if (!ctx->xml) {
            if (!p) return KVError_InvalidArgs;
            free(ctx->pdfToggle); ctx->pdfToggle = strdup(p); return KVERR_Success;
        }
        break;
    }
    ctx->flags[__builtin_ctz((unsigned)nType)] = (unsigned)nValue;
    return KVERR_Success;
}

BOOL engine_set_stylesheet(EngineCtx *ctx, const char *name, const char *ref)
{
    if (!ctx) return FALSE;
    free(ctx->styleSheetRef);
    ctx->styleSheetRef = dupstr(ref ? ref : name);
    return TRUE;
}

BOOL engine_start_session(EngineCtx *ctx, KVInputStream *in, const char *file, const KVTemplatePrefix *tmpl,
                          const KVOptionsPrefix *opts, int *pPID, int *pError)
{
    if (!ctx || (!in && !file)) { if (pError) *pError = KVError_InvalidArgs; return FALSE; }
    if (file && access(file, R_OK) != 0) { if (pError) *pError = KVError_InputFileNotFound; return FALSE; }
    clear_session(ctx);
    ctx->session = 1;
    ctx->sessionFile = dupstr(file);
    if (!file) { ctx->sessionStream = *in; ctx->sessionHasStream = 1; }
    ctx->sessionTop = dupstr(tmpl ? tmpl->MainTop : NULL);
    ctx->sessionBottom = dupstr(tmpl ? tmpl->MainBottom : NULL);
    ctx->sessionStyleSheetType = opts ? opts->StyleSheetType : (ctx->xml ? 0 : 1);
    if (pPID) *pPID = (int)getpid();
    if (pError) *pError = KVERR_Success;
    return TRUE;
}

BOOL engine_end_session(EngineCtx *ctx, int *pError)
{
    if (!ctx || !ctx->session) { if (pError) *pError = KVError_InvalidArgs; return FALSE; }
    clear_session(ctx);
    if (pError) *pError = KVERR_Success;
    return TRUE;
}

int engine_set_highlight(EngineCtx *ctx, const KVHTMLHighlight *hl)
{
    if (!ctx || !hl || hl->nTerms < 0 || (hl->nTerms > 0 && !hl->ppTerms)) return KVError_InvalidArgs;
    clear_highlight(ctx);
    ctx->terms = calloc(hl->nTerms ? hl->nTerms : 1, sizeof(char *));
    if (!ctx->terms) return KVERR_OutOfCore;
    for (int i = 0; i < hl->nTerms; i++)
        if (hl->ppTerms[i] && hl->ppTerms[i][0]) ctx->terms[ctx->nTerms++] = strdup(hl->ppTerms[i]);
    ctx->hlStart = dupstr(hl->pszMarkupStart);
    ctx->hlEnd = dupstr(hl->pszMarkupEnd);
    return KVERR_Success;
}

char **engine_file_list(EngineCtx *ctx, int *pn)
{
    if (pn) *pn = ctx ? ctx->nFiles : 0;
    return (ctx && ctx->nFiles) ? ctx->files : NULL;
}

/* Interface-table anchor entry: a default anchor name for a type. */
BOOL engine_get_anchor(void *cc, int type, char *psz, int max, const char *html, unsigned int cb)
{
    (void)cc; (void)html; (void)cb;
    if (!psz || max <= 0) return FALSE;
    snprintf(psz, max, "anchor%d", type);
    return TRUE;
}

/* File-backed streams of the interface table (the FILE* rides in the private-data slot). */
static unsigned int f_read(KVInputStream *s, unsigned char *p, unsigned int n) { return (unsigned int)fread(p, 1, n, (FILE *)s->pInputStreamPrivateData); }
static BOOL f_iseek(KVInputStream *s, int64_t off, int whence) { return fseeko((FILE *)s->pInputStreamPrivateData, off, whence) == 0; }
static int64_t f_itell(KVInputStream *s) { return ftello((FILE *)s->pInputStreamPrivateData); }
static BOOL f_iopen(KVInputStream *s) { return s->pInputStreamPrivateData != NULL; }
static BOOL f_iclose(KVInputStream *s) { (void)s; return TRUE; }
static unsigned int f_write(KVOutputStream *s, const unsigned char *p, unsigned int n) { return (unsigned int)fwrite(p, 1, n, (FILE *)s->pOutputStreamPrivateData); }
static BOOL f_oseek(KVOutputStream *s, int64_t off, int whence) { return fseeko((FILE *)s->pOutputStreamPrivateData, off, whence) == 0; }
static int64_t f_otell(KVOutputStream *s) { return ftello((FILE *)s->pOutputStreamPrivateData); }
static BOOL f_oopen(KVOutputStream *s) { return s->pOutputStreamPrivateData != NULL; }
static BOOL f_oclose(KVOutputStream *s) { return fflush((FILE *)s->pOutputStreamPrivateData) == 0; }

BOOL engine_file_input_create(const char *name, KVInputStream *in)
{
    FILE *f = (name && in) ? fopen(name, "rb") : NULL;
    if (!f) return FALSE;
    *in = (KVInputStream){ f, f_iopen, f_read, f_iseek, f_itell, f_iclose };
    return TRUE;
}

BOOL engine_file_input_free(KVInputStream *in)
{
    if (!in || !in->pInputStreamPrivateData) return FALSE;
    fclose((FILE *)in->pInputStreamPrivateData);
    in->pInputStreamPrivateData = NULL;
    return TRUE;
}

BOOL engine_file_output_create(const char *name, KVOutputStream *out)
{
    FILE *f = (name && out) ? fopen(name, "wb") : NULL;
    if (!f) return FALSE;
    *out = (KVOutputStream){ f, f_oopen, f_write, f_oseek, f_otell, f_oclose };
    return TRUE;
}

BOOL engine_file_output_free(KVOutputStream *out)
{
    if (!out || !out->pOutputStreamPrivateData) return FALSE;
    fclose((FILE *)out->pOutputStreamPrivateData);
    out->pOutputStreamPrivateData = NULL;
    return TRUE;
}
