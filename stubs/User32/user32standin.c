/* Stand-in for the window-manager calls of user32 that the Office add-in (part 052) makes, for code run under Mono on
 * Linux, where there is no user32: windows registered and created by class name (the add-in's hidden message windows),
 * found by class and title, and sent messages, which reach the window procedure the class was registered with (or the
 * one set since with SetWindowLongPtr). No window is ever shown and there are no other programs' windows (FindWindowEx
 * for a host's main window finds none).
 * The clipboard calls succeed without a clipboard; key states are "up". Unicode entry points take UTF-16 strings,
 * the others UTF-8 (Mono's marshalling of CharSet.Ansi). A failing RegisterClass sets errno, which Mono hands to
 * Marshal.GetLastWin32Error. The search tray program (part 041) registers a hot key (kept, never pressed: no keyboard
 * reaches it) and sets its window's extended style (kept and read back). The Outlook add-in (part 005) enumerates
 * windows and asks their class, title, parent and size (those it made here; any other handle, e.g. a WinForms
 * control's, is unknown: FALSE / NULL / 0), the foreground, active and focus windows (the last one made foreground
 * or focused, NULL before that), and posts messages (handed to the window procedure: there is no message loop). Its
 * filing pane's keyboard hook is kept until unhooked, never called (no keyboard reaches it, as the hot keys). Another
 * program's window (the DMS desktop client's, which the host example makes) is one of these windows too. The offline
 * DMS (part 040) tells the client's windows of a check-in: it finds them by class, enumerates windows and asks their
 * class and process, and posts each a global atom holding the document's id: kernel32's global atom table is here too,
 * one per process (on Windows all programs share it). */
#include <errno.h>
#include <stdint.h>
#include <stddef.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wch;
typedef intptr_t (*wndproc_fn)(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam);

/* WNDCLASSW as the caller lays it out. */
typedef struct {
    uint32_t style;
    wndproc_fn proc;
    int32_t cls_extra, wnd_extra;
    void *instance, *icon, *cursor, *background;
    const wch *menu_name, *class_name;
} wndclass_w;

#define MAX_NAME 256
#define MAX_CLASSES 64
#define MAX_WINDOWS 256
#define FIRST_ATOM 0xC000
#define FIRST_HWND 0x1000
#define ERROR_CLASS_ALREADY_EXISTS 1410
#define ERROR_CANNOT_FIND_WND_CLASS 1407

static struct { char name[MAX_NAME]; wndproc_fn proc; int used; } classes[MAX_CLASSES];
static struct { char cls[MAX_NAME]; char title[MAX_NAME]; wndproc_fn proc; int used; int x, y, width, height; void *parent; } windows[MAX_WINDOWS];

/* UTF-16 to UTF-8 (names are short; anything longer is cut). */
static void from_utf16(const wch *s, char *out)
{
    size_t n = 0;
    out[0] = 0;
    if (!s)
        return;
    for (; *s && n + 4 < MAX_NAME; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | (c >> 6)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[n++] = (char)(0xE0 | (c >> 12)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xF0 | (c >> 18)); out[n++] = (char)(0x80 | ((c >> 12) & 0x3F)); out[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
}

/* Only the handle's low 32 bits count: some callers pass it as an int. */
static void *handle(int i);

static int window_index(void *hwnd)
{
    intptr_t i = (intptr_t)(uint32_t)(uintptr_t)hwnd - FIRST_HWND;
    return (i >= 0 && i < MAX_WINDOWS && windows[i].used) ? (int)i : -1;
}

uint16_t RegisterClassW(const wndclass_w *wc)
{
    char name[MAX_NAME];
    int i, free_slot = -1;
    from_utf16(wc ? wc->class_name : NULL, name);
    for (i = 0; i < MAX_CLASSES; i++) {
        if (classes[i].used && strcmp(classes[i].name, name) == 0) {
            errno = ERROR_CLASS_ALREADY_EXISTS;
            return 0;
        }
        if (!classes[i].used && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0 || !name[0]) {
        errno = ERROR_CANNOT_FIND_WND_CLASS;
        return 0;
    }
    strcpy(classes[free_slot].name, name);
    classes[free_slot].proc = wc->proc;
    classes[free_slot].used = 1;
    return (uint16_t)(FIRST_ATOM + free_slot);
}

void *CreateWindowExW(uint32_t ex_style, const wch *class_name, const wch *window_name, uint32_t style, int x, int y,
                      int width, int height, void *parent, void *menu, void *instance, void *param)
{
    char cls[MAX_NAME];
    int c, w;
    from_utf16(class_name, cls);
    for (c = 0; c < MAX_CLASSES; c++)
        if (classes[c].used && strcmp(classes[c].name, cls) == 0)
            break;
    if (c == MAX_CLASSES) {
        errno = ERROR_CANNOT_FIND_WND_CLASS;
        return NULL;
    }
    for (w = 0; w < MAX_WINDOWS; w++)
        if (!windows[w].used)
            break;
    if (w == MAX_WINDOWS)
        return NULL;
    strcpy(windows[w].cls, cls);
    from_utf16(window_name, windows[w].title);
    windows[w].proc = classes[c].proc;
    windows[w].used = 1;
    windows[w].x = x; windows[w].y = y; windows[w].width = width; windows[w].height = height;
    windows[w].parent = parent;
    return (void *)(intptr_t)(FIRST_HWND + w);
}

intptr_t DefWindowProcW(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    return 0;
}

int DestroyWindow(void *hwnd)
{
    int i = window_index(hwnd);
    if (i < 0)
        return 0;
    windows[i].used = 0;
    return 1;
}

/* The first window after `after` whose class and title match (a null name matches any). */
static void *find(void *after, const char *cls, const char *title)
{
    int i = after ? window_index(after) + 1 : 0;
    for (; i >= 0 && i < MAX_WINDOWS; i++) {
        if (!windows[i].used)
            continue;
        if (cls && strcmp(windows[i].cls, cls) != 0)
            continue;
        if (title && strcmp(windows[i].title, title) != 0)
            continue;
        return (void *)(intptr_t)(FIRST_HWND + i);
    }
    return NULL;
}

int32_t FindWindow(const char *cls, const char *title) { return (int32_t)(intptr_t)find(NULL, cls, title); }
int32_t FindWindowA(const char *cls, const char *title) { return FindWindow(cls, title); }

void *FindWindowEx(void *parent, void *after, const char *cls, const char *title)
{
    /* Only top-level windows exist here: none has children. */
    return parent ? NULL : find(after, cls, title);
}
void *FindWindowExA(void *parent, void *after, const char *cls, const char *title) { return FindWindowEx(parent, after, cls, title); }

/* The message goes straight to the window procedure, as SendMessage does for a window of the calling thread. wParam and
 * lParam are pointer-sized, as user32's WPARAM and LPARAM (WM_COPYDATA's lParam is a COPYDATASTRUCT's address). */
intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    int i = window_index(hwnd);
    if (i < 0 || !windows[i].proc)
        return 0;
    return windows[i].proc(handle(i), msg, wparam, lparam);
}
intptr_t SendMessageA(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return SendMessage(hwnd, msg, wparam, lparam); }

uint32_t GetWindowThreadProcessId(void *hwnd, uint32_t *process_id)
{
    if (process_id)
        *process_id = 0;
    return 0;
}

void *SetParent(void *child, void *new_parent) { return NULL; }

int OpenClipboard(void *hwnd) { return 1; }
int EmptyClipboard(void) { return 1; }
int CloseClipboard(void) { return 1; }

int16_t GetKeyState(uint32_t virtual_key) { return 0; }

#define MAX_HOTKEYS 32
#define MAX_LONGS 64

static struct { void *hwnd; int32_t id; int used; } hotkeys[MAX_HOTKEYS];
static struct { void *hwnd; int32_t index; int32_t value; int used; } longs[MAX_LONGS];

int RegisterHotKey(void *hwnd, int32_t id, int32_t modifiers, int32_t key)
{
    for (int i = 0; i < MAX_HOTKEYS; i++)
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id)
            return 0;
    for (int i = 0; i < MAX_HOTKEYS; i++)
        if (!hotkeys[i].used) {
            hotkeys[i].hwnd = hwnd; hotkeys[i].id = id; hotkeys[i].used = 1;
            return 1;
        }
    return 0;
}

int UnregisterHotKey(void *hwnd, int32_t id)
{
    for (int i = 0; i < MAX_HOTKEYS; i++)
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            hotkeys[i].used = 0;
            return 1;
        }
    return 0;
}

static int long_slot(void *hwnd, int32_t index, int create)
{
    for (int i = 0; i < MAX_LONGS; i++)
        if (longs[i].used && longs[i].hwnd == hwnd && longs[i].index == index)
            return i;
    if (create)
        for (int i = 0; i < MAX_LONGS; i++)
            if (!longs[i].used) {
                longs[i].hwnd = hwnd; longs[i].index = index; longs[i].value = 0; longs[i].used = 1;
                return i;
            }
    return -1;
}

int32_t GetWindowLong(void *hwnd, int32_t index)
{
    int i = long_slot(hwnd, index, 0);
    return i < 0 ? 0 : longs[i].value;
}

int32_t SetWindowLong(void *hwnd, int32_t index, int32_t value)
{
    int i = long_slot(hwnd, index, 1);
    if (i < 0)
        return 0;
    int32_t previous = longs[i].value;
    longs[i].value = value;
    return previous;
}

/* GWLP_WNDPROC (-4) gives a window made here another procedure, which its messages then reach; other indexes are kept
 * as SetWindowLong keeps them. */
static intptr_t set_window_long_ptr(void *hwnd, int32_t index, intptr_t value)
{
    int i = window_index(hwnd);
    if (index == -4) {
        if (i < 0)
            return 0;
        intptr_t previous = (intptr_t)windows[i].proc;
        windows[i].proc = (wndproc_fn)value;
        return previous;
    }
    return SetWindowLong(hwnd, index, (int32_t)value);
}
intptr_t SetWindowLongPtrW(void *hwnd, int32_t index, intptr_t value) { return set_window_long_ptr(hwnd, index, value); }
int32_t SetWindowLongW(void *hwnd, int32_t index, int32_t value) { return (int32_t)set_window_long_ptr(hwnd, index, value); }

/* Window enumeration, names, sizes and relations, over the windows made here. */
typedef int (*enum_fn)(void *hwnd, intptr_t lparam);
typedef struct { int32_t left, top, right, bottom; } rect32;
typedef struct { int32_t x, y; } point32;

static void *foreground, *focus;

static void *handle(int i) { return (void *)(intptr_t)(FIRST_HWND + i); }

static int enum_children(void *parent, enum_fn proc, intptr_t lparam)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (windows[i].used && windows[i].parent == parent && !proc(handle(i), lparam))
            return 0;
    return 1;
}

int EnumWindows(enum_fn proc, intptr_t lparam) { enum_children(NULL, proc, lparam); return 1; }
int EnumChildWindows(void *parent, enum_fn proc, intptr_t lparam) { enum_children(parent, proc, lparam); return 1; }

static int copy_name(const char *name, char *buf, int max)
{
    int n = (int)strlen(name);
    if (!buf || max <= 0)
        return 0;
    if (n >= max)
        n = max - 1;
    memcpy(buf, name, (size_t)n);
    buf[n] = 0;
    return n;
}

int GetClassName(void *hwnd, char *buf, int max) { int i = window_index(hwnd); return i < 0 ? 0 : copy_name(windows[i].cls, buf, max); }
int GetWindowText(void *hwnd, char *buf, int max) { int i = window_index(hwnd); return i < 0 ? 0 : copy_name(windows[i].title, buf, max); }
int GetWindowTextLength(void *hwnd) { int i = window_index(hwnd); return i < 0 ? 0 : (int)strlen(windows[i].title); }

int GetClientRect(void *hwnd, rect32 *r)
{
    int i = window_index(hwnd);
    if (i < 0 || !r)
        return 0;
    r->left = 0; r->top = 0; r->right = windows[i].width; r->bottom = windows[i].height;
    return 1;
}

int GetWindowRect(void *hwnd, rect32 *r)
{
    int i = window_index(hwnd);
    if (i < 0 || !r)
        return 0;
    r->left = windows[i].x; r->top = windows[i].y; r->right = windows[i].x + windows[i].width; r->bottom = windows[i].y + windows[i].height;
    return 1;
}

void *GetParent(void *hwnd) { int i = window_index(hwnd); return i < 0 ? NULL : windows[i].parent; }

#define GW_HWNDFIRST 0
#define GW_HWNDNEXT 2
#define GW_OWNER 4
#define GW_CHILD 5

/* The next window (from index `from`) with the given parent. */
static void *sibling(int from, void *parent)
{
    for (int i = from; i >= 0 && i < MAX_WINDOWS; i++)
        if (windows[i].used && windows[i].parent == parent)
            return handle(i);
    return NULL;
}

void *GetWindow(void *hwnd, uint32_t cmd)
{
    int i = window_index(hwnd);
    if (i < 0)
        return NULL;
    switch (cmd) {
    case GW_HWNDFIRST: return sibling(0, windows[i].parent);
    case GW_HWNDNEXT: return sibling(i + 1, windows[i].parent);
    case GW_OWNER: return windows[i].parent;
    case GW_CHILD: return sibling(0, hwnd);
    default: return NULL;
    }
}

int SetForegroundWindow(void *hwnd) { if (window_index(hwnd) < 0) return 0; foreground = hwnd; return 1; }
int BringWindowToTop(void *hwnd) { return SetForegroundWindow(hwnd); }
void *GetForegroundWindow(void) { return window_index(foreground) < 0 ? NULL : foreground; }
void *GetActiveWindow(void) { return GetForegroundWindow(); }
void *GetFocus(void) { return window_index(focus) < 0 ? GetForegroundWindow() : focus; }
void *SetFocus(void *hwnd) { void *previous = GetFocus(); focus = hwnd; return previous; }
int IsGUIThread(int convert) { return 1; }

int PostMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    int i = window_index(hwnd);
    if (i < 0 || !windows[i].proc)
        return 0;
    windows[i].proc(hwnd, msg, wparam, lparam);
    return 1;
}

int GetCursorPos(point32 *p) { if (p) { p->x = 0; p->y = 0; } return 1; }
void *WindowFromPoint(point32 p) { return NULL; }

#define MAX_HOOKS 16
static struct { void *proc; int used; } hooks[MAX_HOOKS];

int32_t SetWindowsHookEx(int32_t id, void *proc, void *instance, int32_t thread)
{
    for (int i = 0; i < MAX_HOOKS; i++)
        if (!hooks[i].used) { hooks[i].proc = proc; hooks[i].used = 1; return i + 1; }
    return 0;
}

int UnhookWindowsHookEx(int32_t hook)
{
    if (hook < 1 || hook > MAX_HOOKS || !hooks[hook - 1].used)
        return 0;
    hooks[hook - 1].used = 0;
    return 1;
}

/* kernel32's global atoms: a string (up to 255 bytes, matched in any case) gets a number from 0xC000 up; adding it again
 * counts one more reference, and each GlobalDeleteAtom releases one (0 on success, the atom when it is unknown). An atom
 * is 16 bits; callers declare it as int or ushort, so it travels in 32 bits and only its low 16 bits are read. */
#define MAX_ATOMS 256
#define FIRST_STRING_ATOM 0xC000

static struct { char name[MAX_NAME]; int count; } atoms[MAX_ATOMS];

uint32_t GlobalAddAtom(const char *name)
{
    int i, free_slot = -1;
    if (!name || !name[0] || strlen(name) >= MAX_NAME)
        return 0;
    for (i = 0; i < MAX_ATOMS; i++) {
        if (atoms[i].count && strcasecmp(atoms[i].name, name) == 0) {
            atoms[i].count++;
            return FIRST_STRING_ATOM + i;
        }
        if (!atoms[i].count && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0)
        return 0;
    strcpy(atoms[free_slot].name, name);
    atoms[free_slot].count = 1;
    return FIRST_STRING_ATOM + free_slot;
}

uint32_t GlobalDeleteAtom(uint32_t atom)
{
    int i = (int)(atom & 0xFFFF) - FIRST_STRING_ATOM;
    if (i < 0 || i >= MAX_ATOMS || !atoms[i].count)
        return atom & 0xFFFF;
    atoms[i].count--;
    return 0;
}
