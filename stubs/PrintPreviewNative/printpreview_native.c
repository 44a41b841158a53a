/*
 * Stand-in, for Linux under Mono, for the native calls of 014 PrintPreview that only Windows and
 * the vendor's helper DLL provide: vmprcommonwrapper.dll (EMF page data and fonts), winspool.drv
 * (printers and their DEVMODE), kernel32.dll (global memory), user32.dll (DestroyIcon) and
 * prntvpt.dll (print tickets). PrintPreview.exe.config maps those DLL names to this library.
 * Written from the callers in 014_PrintPreview/src/PrintPreview only.
 *
 * - Printers are the CUPS destinations (libcups); a DEVMODE is the 220-byte DEVMODEW.
 * - Global memory handles are plain heap blocks (Mono's Marshal.AllocHGlobal is malloc).
 * - Icons are libgdiplus images (Mono's Bitmap.GetHicon makes one), freed with GdipDisposeImage.
 * - A non-image page of a job holds an enhanced metafile, optionally followed by other data.
 * - There is no print-ticket provider here: PTOpenProvider fails, which the caller handles.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef uint16_t WCHAR;

/* ---- DEVMODEW ---------------------------------------------------------------------------- */
#pragma pack(push, 2)
typedef struct {
    WCHAR dmDeviceName[32];
    int16_t dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    uint32_t dmFields;
    int16_t dmOrientation, dmPaperSize, dmPaperLength, dmPaperWidth, dmScale, dmCopies,
            dmDefaultSource, dmPrintQuality, dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    WCHAR dmFormName[32];
    int16_t dmLogPixels;
    uint32_t dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmNup, dmDisplayFrequency, dmICMMethod,
             dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth,
             dmPanningHeight;
} DEVMODEW;
#pragma pack(pop)
_Static_assert(sizeof(DEVMODEW) == 220, "DEVMODEW is 220 bytes");

enum { DM_ORIENTATION = 0x1, DM_PAPERSIZE = 0x2, DM_PAPERLENGTH = 0x4, DM_PAPERWIDTH = 0x8,
       DM_SCALE = 0x10, DM_COPIES = 0x100, DM_DEFAULTSOURCE = 0x200, DM_PRINTQUALITY = 0x400,
       DM_COLOR = 0x800, DM_DUPLEX = 0x1000, DM_YRESOLUTION = 0x2000, DM_TTOPTION = 0x4000,
       DM_COLLATE = 0x8000 };
enum { DM_OUT_BUFFER = 2, DM_IN_PROMPT = 4, DM_IN_BUFFER = 8 };
enum { IDOK = 1, DMPAPER_LETTER = 1, DMPAPER_A4 = 9 };

/* ---- libcups (the few declarations used; linked against libcups.so.2) ---------------------- */
typedef struct { char *name, *value; } cups_option_t;
typedef struct { char *name, *instance; int is_default, num_options; cups_option_t *options; } cups_dest_t;
extern cups_dest_t *cupsGetNamedDest(void *http, const char *name, const char *instance);
extern const char *cupsGetOption(const char *name, int num_options, cups_option_t *options);
extern void cupsFreeDests(int num_dests, cups_dest_t *dests);

/* ---- libgdiplus (linked against libgdiplus) ------------------------------------------------ */
typedef struct { int X, Y, Width, Height; } GpRect;
extern int GdipDisposeImage(void *image);
extern int GdipLoadImageFromFile(const WCHAR *file, void **image);
extern int GdipGetVisibleClipBoundsI(void *graphics, GpRect *rect);
extern int GdipGetDC(void *graphics, void **hdc);
extern int GdipReleaseDC(void *graphics, void *hdc);
extern int GdipDrawImageI(void *graphics, void *image, int x, int y);
extern int GdipDrawImageRectI(void *graphics, void *image, int x, int y, int width, int height);

static void utf16_to_utf8(const WCHAR *in, char *out, size_t size)
{
    size_t n = 0;
    for (; in && *in && n + 4 < size; in++) {
        uint32_t c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++in - 0xDC00);
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | c >> 6; out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | c >> 12; out[n++] = 0x80 | (c >> 6 & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | c >> 18; out[n++] = 0x80 | (c >> 12 & 0x3F); out[n++] = 0x80 | (c >> 6 & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

/* ---- winspool.drv -------------------------------------------------------------------------- */
typedef struct {
    WCHAR name[32];       /* as a DEVMODE holds it */
    int16_t paper;        /* the destination's default media, 0 when unknown */
} printer_t;

/* Opens a CUPS destination by name; fails (0) for a printer CUPS does not know. */
int OpenPrinterW(const WCHAR *name, void **handle, void *defaults)
{
    char utf8[1024];
    (void)defaults;
    *handle = NULL;
    utf16_to_utf8(name, utf8, sizeof utf8);
    cups_dest_t *dest = cupsGetNamedDest(NULL, utf8, NULL);
    if (!dest)
        return 0;
    printer_t *p = calloc(1, sizeof *p);
    for (int i = 0; i < 31 && name[i]; i++)
        p->name[i] = name[i];
    const char *media = cupsGetOption("media", dest->num_options, dest->options);
    if (media && strstr(media, "a4")) p->paper = DMPAPER_A4;
    else if (media && strstr(media, "letter")) p->paper = DMPAPER_LETTER;
    cupsFreeDests(1, dest);
    *handle = p;
    return 1;
}

int ClosePrinter(void *handle)
{
    if (!handle)
        return 0;
    free(handle);
    return 1;
}

/* Copies the settings that dmFields flags in `in` over `out`. */
static void merge_devmode(DEVMODEW *out, const DEVMODEW *in)
{
    uint32_t f = in->dmFields;
#define TAKE(flag, field) if (f & (flag)) out->field = in->field
    TAKE(DM_ORIENTATION, dmOrientation); TAKE(DM_PAPERSIZE, dmPaperSize);
    TAKE(DM_PAPERLENGTH, dmPaperLength); TAKE(DM_PAPERWIDTH, dmPaperWidth);
    TAKE(DM_SCALE, dmScale); TAKE(DM_COPIES, dmCopies); TAKE(DM_DEFAULTSOURCE, dmDefaultSource);
    TAKE(DM_PRINTQUALITY, dmPrintQuality); TAKE(DM_COLOR, dmColor); TAKE(DM_DUPLEX, dmDuplex);
    TAKE(DM_YRESOLUTION, dmYResolution); TAKE(DM_TTOPTION, dmTTOption); TAKE(DM_COLLATE, dmCollate);
#undef TAKE
    out->dmFields |= f;
}

/*
 * mode 0: the size of the printer's full DEVMODE. With DM_OUT_BUFFER: the printer's defaults,
 * with DM_IN_BUFFER the settings of `in` merged over them, written to `out`. DM_IN_PROMPT would
 * show the driver's dialog; this host has none, so the settings stand as given. Returns IDOK.
 */
int DocumentPropertiesW(void *hwnd, void *hPrinter, const WCHAR *deviceName, DEVMODEW *out,
                        const DEVMODEW *in, int mode)
{
    printer_t *p = hPrinter;
    (void)hwnd; (void)deviceName;
    if (!p)
        return -1;
    if (mode == 0)
        return sizeof(DEVMODEW);
    if ((mode & DM_OUT_BUFFER) && out) {
        memset(out, 0, sizeof *out);
        memcpy(out->dmDeviceName, p->name, sizeof p->name);
        out->dmSpecVersion = 0x0401;
        out->dmSize = sizeof(DEVMODEW);
        out->dmFields = DM_ORIENTATION | DM_COPIES | DM_COLLATE | (p->paper ? DM_PAPERSIZE : 0);
        out->dmOrientation = 1;
        out->dmPaperSize = p->paper;
        out->dmCopies = 1;
        if ((mode & DM_IN_BUFFER) && in)
            merge_devmode(out, in);
    }
    return IDOK;
}

/* ---- kernel32.dll -------------------------------------------------------------------------- */
void *GlobalLock(void *handle) { return handle; }
int GlobalUnlock(void *handle) { (void)handle; return 0; }   /* 0: no lock left */
void *GlobalFree(void *handle) { free(handle); return NULL; } /* NULL: freed */

/* ---- user32.dll ---------------------------------------------------------------------------- */
int DestroyIcon(void *icon) { return icon && GdipDisposeImage(icon) == 0; }

/* ---- prntvpt.dll --------------------------------------------------------------------------- */
#define E_NOTIMPL ((int)0x80004001)
#define E_INVALIDARG ((int)0x80070057)
int PTOpenProvider(const WCHAR *printer, int version, void **provider)
{
    (void)printer; (void)version;
    *provider = NULL;
    return E_NOTIMPL;
}
int PTCloseProvider(void *provider) { return provider ? E_NOTIMPL : E_INVALIDARG; }
int PTConvertDevModeToPrintTicket(void *provider, int cb, void *devmode, int scope, void *stream)
{
    (void)cb; (void)devmode; (void)scope; (void)stream;
    return provider ? E_NOTIMPL : E_INVALIDARG;
}
int PTConvertPrintTicketToDevMode(void *provider, void *stream, int type, int scope, int *cb,
                                  void **devmode, void **errorMessage)
{
    (void)stream; (void)type; (void)scope;
    *cb = 0; *devmode = NULL; *errorMessage = NULL;
    return provider ? E_NOTIMPL : E_INVALIDARG;
}
int PTReleaseMemory(void *p) { free(p); return 0; }

/* ---- vmprcommonwrapper.dll ----------------------------------------------------------------- */
#define EMR_HEADER 1
#define EMR_EOF 14
#define EMR_EXTCREATEFONTINDIRECTW 82
#define ENHMETA_SIGNATURE 0x464D4520

typedef struct { int fonts; } emf_font_t;

static uint32_t u32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* The size of the enhanced metafile a page's data starts with, or -1 when there is none. */
int GetEMFDataSize(const uint8_t *data, int len)
{
    if (!data || len < 88 || u32(data) != EMR_HEADER || u32(data + 40) != ENHMETA_SIGNATURE)
        return -1;
    uint32_t size = u32(data + 48);
    return size >= 88 && size <= (uint32_t)len ? (int)size : -1;
}

/* Copies the page's metafile to `out`; returns its size, also when `out` is too small (not copied). */
int GetEMFData(const uint8_t *data, int len, uint8_t *out, int outLen)
{
    int size = GetEMFDataSize(data, len);
    if (size > 0 && size <= outLen)
        memcpy(out, data, size);
    return size;
}

void *CreateEMFFont(void) { return calloc(1, sizeof(emf_font_t)); }
void DeleteEMFFont(void *font) { free(font); }

/*
 * Takes note of the fonts a page's metafile creates (its EXTCREATEFONTINDIRECTW records); the
 * faces themselves come from fontconfig here. Returns their count, -1 when there is no metafile.
 */
int InstallFonts(void *font, const uint8_t *data, int len)
{
    int size = GetEMFDataSize(data, len), count = 0;
    if (!font || size < 0)
        return -1;
    for (int at = 0; at + 8 <= size; ) {
        uint32_t type = u32(data + at), rec = u32(data + at + 4);
        if (rec < 8 || rec > (uint32_t)(size - at))
            break;
        if (type == EMR_EXTCREATEFONTINDIRECTW)
            count++;
        if (type == EMR_EOF)
            break;
        at += rec;
    }
    ((emf_font_t *)font)->fonts += count;
    return count;
}

/*
 * The print path: draws a page over the whole visible area of a printer device context (or at its
 * own size where the device reports no area). Under libgdiplus a Graphics' HDC is the GpGraphics
 * itself. An image page is an image file, any other page starts with a metafile; libgdiplus loads
 * either from a file. Returns 1 when drawn, else 0.
 */
int RenderPageData(void *hdc, int type, const uint8_t *data, int len, void *param)
{
    char path[] = "/tmp/printpreview-pageXXXXXX";
    WCHAR wpath[sizeof path];
    void *image = NULL;
    GpRect page;
    int size = (type & 0x08) ? len : GetEMFDataSize(data, len), drawn = 0;
    (void)param;
    if (!hdc || !data || size <= 0)
        return 0;
    int fd = mkstemp(path);
    if (fd < 0)
        return 0;
    int written = write(fd, data, size) == size;
    close(fd);
    for (size_t i = 0; i < sizeof path; i++)
        wpath[i] = (unsigned char)path[i];
    if (written && GdipLoadImageFromFile(wpath, &image) == 0) {
        /* the Graphics is locked while its HDC is out: draw between releasing and taking it again */
        void *again;
        GdipReleaseDC(hdc, hdc);
        if (GdipGetVisibleClipBoundsI(hdc, &page) == 0 && page.Width > 0 && page.Height > 0)
            drawn = GdipDrawImageRectI(hdc, image, page.X, page.Y, page.Width, page.Height) == 0;
        else /* libgdiplus's PostScript graphics report no visible area: the page at its own size */
            drawn = GdipDrawImageI(hdc, image, 0, 0) == 0;
        GdipGetDC(hdc, &again);
        GdipDisposeImage(image);
    }
    unlink(path);
    return drawn;
}

/* Hands a spooled job to another user; CUPS keeps a job's owner, so this reports failure. */
int SetJobOwner(const WCHAR *printer, int jobId, const WCHAR *user)
{
    (void)printer; (void)jobId; (void)user;
    return 0;
}
