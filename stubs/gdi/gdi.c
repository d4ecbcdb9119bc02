/*
 * Stand-in for the Windows GDI calls of VELSATO.Printer.EasyPrinterComm.CopyToBpp (user32
 * GetDC/ReleaseDC, gdi32 CreateCompatibleDC, DeleteDC, SelectObject, BitBlt, CreateDIBSection,
 * DeleteObject), which Mono does not have. It does the conversion over libgdiplus, where a
 * bitmap handle (what Bitmap.GetHbitmap returns and Image.FromHbitmap takes) is a GpBitmap*.
 * CreateDIBSection makes a 1 bit per pixel GDI+ bitmap with the requested palette; a DC holds the
 * bitmap selected into it; BitBlt copies the source DC's bitmap into the destination's, each
 * pixel mapped to the nearest palette entry.
 * VELSATO.dll.config maps gdi32.dll and user32.dll to this library.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef void GpImage;
typedef int GpStatus;
typedef struct { int X, Y, Width, Height; } GpRect;
/* libgdiplus fills in more than the GDI+ fields: the record of a locked bitmap that Mono passes */
typedef struct { unsigned int Width, Height; int Stride; int PixelFormat; void *Scan0; uintptr_t Reserved; unsigned char more[128]; } BitmapData;
typedef struct { unsigned int Flags, Count; uint32_t Entries[256]; } ColorPalette;

GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, GpImage **bitmap);
GpStatus GdipSetImagePalette(GpImage *image, const ColorPalette *palette);
GpStatus GdipGetImagePaletteSize(GpImage *image, int *size);
GpStatus GdipGetImagePalette(GpImage *image, ColorPalette *palette, int size);
GpStatus GdipGetImagePixelFormat(GpImage *image, int *format);
GpStatus GdipGetImageWidth(GpImage *image, unsigned int *width);
GpStatus GdipGetImageHeight(GpImage *image, unsigned int *height);
GpStatus GdipBitmapLockBits(GpImage *bitmap, const GpRect *rect, unsigned int flags, int format, BitmapData *data);
GpStatus GdipBitmapUnlockBits(GpImage *bitmap, BitmapData *data);
GpStatus GdipDisposeImage(GpImage *image);

#define LOCK_READ  1
#define LOCK_WRITE 2
#define FORMAT_1BPP_INDEXED 0x00030101
#define FORMAT_32BPP_ARGB   0x0026200A
#define SRCCOPY 0x00CC0020

typedef struct { GpImage *selected; } DC;

typedef struct {
    uint32_t biSize; int32_t biWidth, biHeight; uint16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage; int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant; uint32_t cols[256];
} BITMAPINFO;

static DC screen;

void *GetDC(void *hwnd) { (void)hwnd; return &screen; }

int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }

void *CreateCompatibleDC(void *hdc) { (void)hdc; return calloc(1, sizeof(DC)); }

int DeleteDC(void *hdc)
{
    if (hdc != &screen)
        free(hdc);
    return 1;
}

void *SelectObject(void *hdc, void *hgdiobj)
{
    DC *dc = hdc;
    void *previous = dc->selected;
    dc->selected = hgdiobj;
    return previous;
}

int DeleteObject(void *hObject) { return GdipDisposeImage(hObject) == 0; }

void *CreateDIBSection(void *hdc, const BITMAPINFO *bmi, unsigned int usage, void **bits, void *hSection, unsigned int offset)
{
    GpImage *bitmap = NULL;
    ColorPalette palette;
    BitmapData data;
    GpRect all;
    int height = bmi->biHeight < 0 ? -bmi->biHeight : bmi->biHeight;
    unsigned int i;

    (void)hdc; (void)usage; (void)hSection; (void)offset;
    *bits = NULL;
    if (bmi->biBitCount != 1 || GdipCreateBitmapFromScan0(bmi->biWidth, height, 0, FORMAT_1BPP_INDEXED, NULL, &bitmap) != 0)
        return NULL;
    palette.Flags = 0;
    palette.Count = bmi->biClrUsed != 0 ? bmi->biClrUsed : 2;
    /* an RGBQUAD read as a little-endian number is 0x00RRGGBB */
    for (i = 0; i < palette.Count && i < 256; i++)
        palette.Entries[i] = 0xFF000000u | (bmi->cols[i] & 0x00FFFFFFu);
    GdipSetImagePalette(bitmap, &palette);
    all.X = 0; all.Y = 0; all.Width = bmi->biWidth; all.Height = height;
    memset(&data, 0, sizeof(data));
    if (GdipBitmapLockBits(bitmap, &all, LOCK_READ, FORMAT_1BPP_INDEXED, &data) == 0) {
        *bits = data.Scan0;
        GdipBitmapUnlockBits(bitmap, &data);
    }
    return bitmap;
}

static int nearest(const ColorPalette *palette, uint32_t argb)
{
    int r = (argb >> 16) & 0xFF, g = (argb >> 8) & 0xFF, b = argb & 0xFF;
    int best = 0, bestDistance = 0x7FFFFFFF;
    unsigned int i;

    for (i = 0; i < palette->Count; i++) {
        uint32_t c = palette->Entries[i];
        int dr = r - (int)((c >> 16) & 0xFF), dg = g - (int)((c >> 8) & 0xFF), db = b - (int)(c & 0xFF);
        int distance = dr * dr + dg * dg + db * db;
        if (distance < bestDistance) {
            bestDistance = distance;
            best = (int)i;
        }
    }
    return best;
}

int BitBlt(void *hdcDst, int xDst, int yDst, int w, int h, void *hdcSrc, int xSrc, int ySrc, int rop)
{
    GpImage *dst = ((DC *)hdcDst)->selected, *src = ((DC *)hdcSrc)->selected;
    unsigned int dstW, dstH, srcW, srcH;
    int format, paletteSize = 0, x, y, ok = 0;
    ColorPalette palette;
    BitmapData in, out;
    GpRect srcRect, dstRect;

    if (rop != SRCCOPY || dst == NULL || src == NULL)
        return 0;
    GdipGetImageWidth(dst, &dstW); GdipGetImageHeight(dst, &dstH);
    GdipGetImageWidth(src, &srcW); GdipGetImageHeight(src, &srcH);
    /* only the part that lies in both bitmaps is copied */
    if (w > (int)dstW - xDst) w = (int)dstW - xDst;
    if (w > (int)srcW - xSrc) w = (int)srcW - xSrc;
    if (h > (int)dstH - yDst) h = (int)dstH - yDst;
    if (h > (int)srcH - ySrc) h = (int)srcH - ySrc;
    if (w <= 0 || h <= 0)
        return 0;
    GdipGetImagePixelFormat(dst, &format);
    if (format != FORMAT_1BPP_INDEXED)
        return 0;
    memset(&palette, 0, sizeof(palette));
    if (GdipGetImagePaletteSize(dst, &paletteSize) != 0 || paletteSize > (int)sizeof(palette)
        || GdipGetImagePalette(dst, &palette, paletteSize) != 0)
        return 0;
    srcRect.X = xSrc; srcRect.Y = ySrc; srcRect.Width = w; srcRect.Height = h;
    dstRect.X = xDst; dstRect.Y = yDst; dstRect.Width = w; dstRect.Height = h;
    memset(&in, 0, sizeof(in));
    memset(&out, 0, sizeof(out));
    if (GdipBitmapLockBits(src, &srcRect, LOCK_READ, FORMAT_32BPP_ARGB, &in) != 0)
        return 0;
    if (GdipBitmapLockBits(dst, &dstRect, LOCK_READ | LOCK_WRITE, format, &out) == 0) {
        for (y = 0; y < h; y++) {
            const uint32_t *from = (const uint32_t *)((const unsigned char *)in.Scan0 + (size_t)y * in.Stride);
            unsigned char *to = (unsigned char *)out.Scan0 + (size_t)y * out.Stride;
            for (x = 0; x < w; x++) {
                int index = nearest(&palette, from[x]);
                if (index)
                    to[x / 8] |= (unsigned char)(0x80 >> (x % 8));
                else
                    to[x / 8] &= (unsigned char)~(0x80 >> (x % 8));
            }
        }
        GdipBitmapUnlockBits(dst, &out);
        ok = 1;
    }
    GdipBitmapUnlockBits(src, &in);
    return ok;
}
