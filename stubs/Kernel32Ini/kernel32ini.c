/* Stand-in for the Windows profile (INI file) functions of kernel32: GetPrivateProfileStringW and
 * WritePrivateProfileStringW, for code that reads and writes its own .ini files under Mono on Linux.
 * Strings cross as UTF-16 (CharSet.Unicode). The file is plain text, one "[section]" or "key=value" per line;
 * sections and keys match case-insensitively, as on Windows. When MONO_IOMAP is set, backslashes in the path
 * become slashes, as Mono's managed file functions then do. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wch;

static char *to_utf8(const wch *s)
{
    size_t n = 0, i, o = 0;
    char *r;
    if (!s) return NULL;
    while (s[n]) n++;
    r = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00); i++;
            r = realloc(r, n * 4 + 1);
        }
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = 0xC0 | (c >> 6); r[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { r[o++] = 0xE0 | (c >> 12); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
        else { r[o++] = 0xF0 | (c >> 18); r[o++] = 0x80 | ((c >> 12) & 0x3F); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
    }
    r[o] = 0;
    return r;
}

/* Copies UTF-8 text into a UTF-16 buffer of size units (terminated); returns the units written. */
static int to_utf16(const char *s, wch *out, int size)
{
    const unsigned char *p = (const unsigned char *)s;
    int o = 0;
    if (size <= 0) return 0;
    while (*p && o < size - 1) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = (c & 7) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= (*p++ & 0x3F); }
        else if (c >= 0xE0) { c = (c & 15) << 12; c |= (*p++ & 0x3F) << 6; c |= (*p++ & 0x3F); }
        else if (c >= 0xC0) { c = (c & 31) << 6; c |= (*p++ & 0x3F); }
        if (c >= 0x10000) {
            if (o + 2 >= size) break;
            c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 0x3FF);
        } else out[o++] = (wch)c;
    }
    out[o] = 0;
    return o;
}

static char *file_path(const wch *path)
{
    char *p = to_utf8(path), *q;
    if (p && getenv("MONO_IOMAP")) for (q = p; *q; q++) if (*q == '\\') *q = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t') s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

typedef struct { char **v; int n; } lines_t;

static lines_t read_lines(const char *path)
{
    lines_t L = { NULL, 0 };
    FILE *f = fopen(path, "rb");
    char buf[8192];
    if (!f) return L;
    while (fgets(buf, sizeof buf, f)) {
        size_t k = strlen(buf);
        while (k && (buf[k - 1] == '\n' || buf[k - 1] == '\r')) buf[--k] = 0;
        L.v = realloc(L.v, sizeof(char *) * (L.n + 1));
        L.v[L.n++] = strdup(buf);
    }
    fclose(f);
    return L;
}

static void free_lines(lines_t *L)
{
    int i;
    for (i = 0; i < L->n; i++) free(L->v[i]);
    free(L->v);
}

/* The section a "[name]" line opens, or NULL. */
static int is_section(const char *line, const char *name)
{
    char tmp[8192], *t;
    strncpy(tmp, line, sizeof tmp - 1); tmp[sizeof tmp - 1] = 0;
    t = trim(tmp);
    if (*t != '[') return 0;
    t++;
    { char *e = strchr(t, ']'); if (!e) return 0; *e = 0; }
    return name == NULL || strcasecmp(trim(t), name) == 0;
}

/* The value when the line is "key=value" for the key, else NULL (points into a static buffer). */
static const char *key_value(const char *line, const char *key)
{
    static char tmp[8192];
    char *eq, *k;
    strncpy(tmp, line, sizeof tmp - 1); tmp[sizeof tmp - 1] = 0;
    eq = strchr(tmp, '=');
    if (!eq) return NULL;
    *eq = 0;
    k = trim(tmp);
    if (strcasecmp(k, key) != 0) return NULL;
    return trim(eq + 1);
}

int GetPrivateProfileStringW(const wch *section, const wch *key, const wch *def, wch *out, int size, const wch *path)
{
    char *p = file_path(path), *s = to_utf8(section), *k = to_utf8(key), *d = to_utf8(def);
    lines_t L = read_lines(p);
    const char *found = NULL;
    int i, in = 0, n;
    for (i = 0; i < L.n && !found && s && k; i++) {
        if (is_section(L.v[i], NULL)) { in = is_section(L.v[i], s); continue; }
        if (in) found = key_value(L.v[i], k);
    }
    n = to_utf16(found ? found : (d ? d : ""), out, size);
    free_lines(&L); free(p); free(s); free(k); free(d);
    return n;
}

int64_t WritePrivateProfileStringW(const wch *section, const wch *key, const wch *value, const wch *path)
{
    char *p = file_path(path), *s = to_utf8(section), *k = to_utf8(key), *v = to_utf8(value);
    lines_t L = read_lines(p);
    FILE *f;
    int i, in = 0, sec_end = -1, key_at = -1, sec_seen = 0;
    if (!p || !s) { free_lines(&L); free(p); free(s); free(k); free(v); return 0; }
    for (i = 0; i < L.n; i++) {
        if (is_section(L.v[i], NULL)) {
            in = is_section(L.v[i], s);
            if (in) { sec_seen = 1; sec_end = i + 1; }
            continue;
        }
        if (in) {
            if (k && key_at < 0 && key_value(L.v[i], k)) key_at = i;
            { char tmp[8192]; strncpy(tmp, L.v[i], sizeof tmp - 1); tmp[sizeof tmp - 1] = 0; if (*trim(tmp)) sec_end = i + 1; }
        }
    }
    f = fopen(p, "wb");
    if (!f) { free_lines(&L); free(p); free(s); free(k); free(v); return 0; }
    for (i = 0; i < L.n; i++) {
        if (i == key_at) {
            if (v) fprintf(f, "%s=%s\r\n", k, v);   /* replace; a NULL value deletes the key */
            continue;
        }
        fprintf(f, "%s\r\n", L.v[i]);
        if (sec_seen && key_at < 0 && k && v && i + 1 == sec_end) fprintf(f, "%s=%s\r\n", k, v);
    }
    if (!sec_seen && k && v) fprintf(f, "[%s]\r\n%s=%s\r\n", s, k, v);
    fclose(f);
    free_lines(&L); free(p); free(s); free(k); free(v);
    return 1;
}
