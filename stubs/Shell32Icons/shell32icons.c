/* Stand-in for the Windows shell's file-type icon lookup (shell32 SHGetFileInfo with SHGFI_ICON) and user32's
 * DestroyIcon, for code run under Mono on Linux. Mono's System.Drawing takes an icon handle to be a GDI+ bitmap (as
 * its Icon.Handle gives one), so the icon is made with libgdiplus, which Mono has already loaded and started: a plain
 * document page, 16x16 for SHGFI_SMALLICON, else 32x32, whatever the file type (there is no shell to ask).
 * Only SHFILEINFO.hIcon is filled. DestroyIcon frees such a handle. */
#include <dlfcn.h>
#include <stdint.h>
#include <stddef.h>

#define SHGFI_ICON 0x100
#define SHGFI_SMALLICON 0x1
#define PIXEL_FORMAT_32BPP_ARGB 0x26200A

typedef int (*create_bitmap_fn)(int width, int height, int stride, int format, void *scan0, void **bitmap);
typedef int (*set_pixel_fn)(void *bitmap, int x, int y, uint32_t argb);
typedef int (*create_hicon_fn)(void *bitmap, void **hicon);
typedef int (*dispose_image_fn)(void *image);

static void *gdiplus(const char *name)
{
    static void *lib;
    if (!lib)
        lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
    if (!lib)
        lib = dlopen("libgdiplus.so", RTLD_NOW | RTLD_GLOBAL);
    return lib ? dlsym(lib, name) : NULL;
}

/* A white page with a grey edge and a folded top-right corner. */
static uint32_t page_pixel(int x, int y, int size)
{
    int left = size / 8, right = size - size / 8 - 1, top = 0, bottom = size - 1, fold = size / 4;
    if (x < left || x > right || y < top || y > bottom)
        return 0x00000000;
    if (x > right - fold + (y - top))
        return 0x00000000;
    if (x == left || x == right || y == top || y == bottom || x == right - fold + (y - top))
        return 0xFF808080;
    return 0xFFFFFFFF;
}

void *SHGetFileInfo(const void *path, uint32_t attributes, void *info, uint32_t size, uint32_t flags)
{
    create_bitmap_fn create = (create_bitmap_fn)gdiplus("GdipCreateBitmapFromScan0");
    set_pixel_fn set_pixel = (set_pixel_fn)gdiplus("GdipBitmapSetPixel");
    create_hicon_fn create_hicon = (create_hicon_fn)gdiplus("GdipCreateHICONFromBitmap");
    dispose_image_fn dispose = (dispose_image_fn)gdiplus("GdipDisposeImage");
    void *bitmap = NULL, *hicon = NULL;
    int side = (flags & SHGFI_SMALLICON) ? 16 : 32, x, y;
    (void)path; (void)attributes;
    if (!info || size < sizeof(void *) || !(flags & SHGFI_ICON) || !create || !set_pixel || !create_hicon || !dispose)
        return NULL;
    if (create(side, side, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0 || !bitmap)
        return NULL;
    for (y = 0; y < side; y++)
        for (x = 0; x < side; x++)
            set_pixel(bitmap, x, y, page_pixel(x, y, side));
    if (create_hicon(bitmap, &hicon) != 0)
        hicon = NULL;
    dispose(bitmap);
    *(void **)info = hicon;
    return hicon ? (void *)1 : NULL;
}

int DestroyIcon(void *hicon)
{
    dispose_image_fn dispose = (dispose_image_fn)gdiplus("GdipDisposeImage");
    if (!hicon || !dispose)
        return 0;
    return dispose(hicon) == 0;
}
