/* Stand-in for the Windows CE OS library coredll.dll, as Mono loads it on Linux, with only the
 * functions that the project calls.
 * - Registry: plain files under the folder that COREDLL_REGISTRY names (default ~/.coredll). A key
 *   is a folder; a value is a file that holds its type on the first line and its data below it
 *   (text for strings, decimal for DWORDs). A new folder is first filled from registry.seed,
 *   which lies beside this library.
 * - Hot keys: RegisterHotKey grabs an X key; a press queues WM_HOTKEY, which PeekMessage hands
 *   to the window. The hardware keys VK_APP1 to VK_APP6 (0xC1 to 0xC6) are the X keys F9 to F14.
 * - GDI: the screen DC reads the X display; a DIB section keeps its BITMAPINFOHEADER first.
 * - The clipboard keeps what is set. Speaker and soft keyboard: plain stand-ins. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define REG_DWORD 4

/* ---- registry ---- */

static const char *hives[] = { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" };
static char *keys[256]; /* the folders of the open keys, by handle */

static void make_folders(char *path)
{
    char *p;
    for (p = strchr(path + 1, '/'); p; p = strchr(p + 1, '/')) {
        *p = 0;
        mkdir(path, 0755);
        *p = '/';
    }
    mkdir(path, 0755);
}

static int write_value(const char *key, const char *name, int type, const char *text)
{
    char path[4096];
    FILE *f;
    snprintf(path, sizeof path, "%s/%s", key, name);
    f = fopen(path, "w");
    if (!f)
        return ERROR_FILE_NOT_FOUND;
    fprintf(f, "%d\n%s", type, text);
    fclose(f);
    return 0;
}

static void seed(const char *folder)
{
    char file[4096], key[4096], line[1024], *p;
    Dl_info self;
    FILE *f;
    make_folders(strcpy(key, folder));
    dladdr((void *)seed, &self);
    snprintf(file, sizeof file, "%s", self.dli_fname);
    p = strrchr(file, '/');
    strcpy(p ? p + 1 : file, "registry.seed");
    f = fopen(file, "r");
    while (f && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n]")] = 0;
        if (line[0] == '[') {
            snprintf(key, sizeof key, "%s/%s", folder, line + 1);
            for (p = key; *p; p++)
                if (*p == '\\')
                    *p = '/';
            make_folders(key);
        } else if (line[0] != '#' && (p = strchr(line, '=')) != NULL) {
            *p = 0;
            write_value(key, line, 1, p + 1);
        }
    }
    if (f)
        fclose(f);
}

/* The folder of a key and subkey; a new registry folder is seeded first. */
static void key_path(char *out, unsigned key, const char *sub)
{
    const char *env = getenv("COREDLL_REGISTRY");
    char folder[4096], *p;
    snprintf(folder, sizeof folder, "%s%s", env ? env : getenv("HOME"), env ? "" : "/.coredll");
    if (access(folder, F_OK) != 0)
        seed(folder);
    if (key >= 0x80000000u)
        snprintf(out, 4096, "%s/%s", folder, hives[(key - 0x80000000u) & 3]);
    else
        snprintf(out, 4096, "%s", keys[key & 255] ? keys[key & 255] : "");
    if (sub && *sub) {
        p = out + strlen(out);
        snprintf(p, 4096 - (p - out), "/%s", sub);
        for (; *p; p++)
            if (*p == '\\')
                *p = '/';
    }
}

static int is_folder(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

static unsigned open_key(const char *path)
{
    unsigned i;
    for (i = 1; i < 255 && keys[i]; i++)
        ;
    keys[i] = strdup(path);
    return i;
}

static int utf8_to_utf16(const char *s, uint16_t *out)
{
    int n = 0;
    unsigned c;
    while ((c = (unsigned char)*s++) != 0) {
        if (c >= 0xE0 && s[0] && s[1]) {
            c = (c & 0x0F) << 12 | (s[0] & 0x3F) << 6 | (s[1] & 0x3F);
            s += 2;
        } else if (c >= 0xC0 && s[0]) {
            c = (c & 0x1F) << 6 | (*s++ & 0x3F);
        }
        if (out)
            out[n] = (uint16_t)c;
        n++;
    }
    return n;
}

/* Writes the UTF-16 string as UTF-8 into out, which has room for 3 bytes a character and the end. */
static void utf16_to_utf8(char *out, const uint16_t *s, int n)
{
    int i;
    for (i = 0; i < n && s[i]; i++) {
        unsigned c = s[i];
        if (c < 0x80) {
            *out++ = (char)c;
        } else if (c < 0x800) {
            *out++ = (char)(0xC0 | c >> 6);
            *out++ = (char)(0x80 | (c & 0x3F));
        } else {
            *out++ = (char)(0xE0 | c >> 12);
            *out++ = (char)(0x80 | (c >> 6 & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *out = 0;
}

int RegOpenKeyEx(unsigned key, const char *sub, int options, int sam, unsigned *result)
{
    char path[4096];
    key_path(path, key, sub);
    if (!is_folder(path))
        return ERROR_FILE_NOT_FOUND;
    *result = open_key(path);
    return 0;
}

int RegCreateKeyEx(unsigned key, const char *sub, int reserved, const char *cls, int options, int sam,
                   void *security, unsigned *result, int *disposition)
{
    char path[4096];
    key_path(path, key, sub);
    *disposition = is_folder(path) ? 2 : 1;
    make_folders(path);
    *result = open_key(path);
    return 0;
}

int RegCloseKey(unsigned key)
{
    if (key < 256) {
        free(keys[key]);
        keys[key] = NULL;
    }
    return 0;
}

static int only_folders(const struct dirent *entry)
{
    return entry->d_type == DT_DIR && entry->d_name[0] != '.';
}

static int by_name(const struct dirent **a, const struct dirent **b)
{
    return strcmp((*a)->d_name, (*b)->d_name);
}

int RegEnumKeyEx(unsigned key, int index, uint16_t *name, int *length, int reserved, void *cls, int clsLength, int reserved2)
{
    char path[4096];
    struct dirent **list;
    int count, i, result = ERROR_NO_MORE_ITEMS;
    key_path(path, key, NULL);
    count = scandir(path, &list, only_folders, by_name);
    if (index >= 0 && index < count) {
        i = utf8_to_utf16(list[index]->d_name, NULL);
        result = i < *length ? 0 : ERROR_MORE_DATA;
        if (result == 0)
            name[utf8_to_utf16(list[index]->d_name, name)] = 0;
        *length = i;
    }
    for (i = 0; i < count; i++)
        free(list[i]);
    if (count >= 0)
        free(list);
    return result;
}

int RegQueryValueEx(unsigned key, const char *name, int reserved, int *type, unsigned char *data, int *size)
{
    char path[4096], text[8192];
    size_t n;
    int needed;
    int32_t number;
    FILE *f;
    key_path(path, key, NULL);
    snprintf(path + strlen(path), sizeof path - strlen(path), "/%s", name);
    f = is_folder(path) ? NULL : fopen(path, "r");
    if (!f || fscanf(f, "%d", type) != 1 || fgetc(f) != '\n') {
        if (f)
            fclose(f);
        return ERROR_FILE_NOT_FOUND;
    }
    n = fread(text, 1, sizeof text - 1, f);
    text[n] = 0;
    fclose(f);
    needed = *type == REG_DWORD ? 4 : 2 * (utf8_to_utf16(text, NULL) + 1);
    if (!data || *size < needed) {
        *size = needed;
        return data ? ERROR_MORE_DATA : 0;
    }
    *size = needed;
    if (*type == REG_DWORD) {
        number = (int32_t)strtol(text, NULL, 10);
        memcpy(data, &number, 4);
    } else {
        ((uint16_t *)data)[utf8_to_utf16(text, (uint16_t *)data)] = 0;
    }
    return 0;
}

int RegSetValueExW(unsigned key, const char *name, int reserved, int type, const unsigned char *data, int size)
{
    char path[4096], *text = malloc(3 * (size / 2) + 16);
    int32_t value;
    int result;
    key_path(path, key, NULL);
    if (type == REG_DWORD) {
        memcpy(&value, data, 4);
        snprintf(text, 16, "%d", value);
    } else {
        utf16_to_utf8(text, (const uint16_t *)data, size / 2);
    }
    result = write_value(path, name, type, text);
    free(text);
    return result;
}

/* ---- X display: hot keys and messages ---- */

static Display *display;

static Display *x_display(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

struct message {
    void *hwnd;
    unsigned message;
    intptr_t wParam, lParam;
};

static struct hotkey {
    void *hwnd;
    int id, keycode;
    unsigned modifiers, vk;
} hotkeys[8];
static struct message queue[16];
static int queued;

int RegisterHotKey(void *hwnd, int id, unsigned modifiers, unsigned vk)
{
    Display *d = x_display();
    int code, i;
    if (!d || vk < 0xC1 || vk > 0xC6)
        return 0;
    code = XKeysymToKeycode(d, XK_F9 + (vk - 0xC1));
    for (i = 0; i < 7 && hotkeys[i].hwnd && hotkeys[i].keycode != code; i++)
        ;
    hotkeys[i] = (struct hotkey){ hwnd, id, code, modifiers, vk };
    XGrabKey(d, code, AnyModifier, DefaultRootWindow(d), True, GrabModeAsync, GrabModeAsync);
    XFlush(d);
    return 1;
}

int UnregisterFunc1(unsigned modifiers, int id)
{
    int i;
    for (i = 0; i < 8; i++)
        if (hotkeys[i].hwnd && hotkeys[i].id == id && hotkeys[i].modifiers == modifiers) {
            XUngrabKey(display, hotkeys[i].keycode, AnyModifier, DefaultRootWindow(display));
            XFlush(display);
            hotkeys[i].hwnd = NULL;
        }
    return 1;
}

int PeekMessage(struct message *out, void *hwnd, unsigned filterMin, unsigned filterMax, unsigned remove)
{
    XEvent event;
    int i;
    while (display && XPending(display)) {
        XNextEvent(display, &event);
        for (i = 0; i < 8; i++)
            if (event.type == KeyPress && hotkeys[i].hwnd && hotkeys[i].keycode == (int)event.xkey.keycode && queued < 16)
                queue[queued++] = (struct message){ hotkeys[i].hwnd, 0x0312, hotkeys[i].id,
                                                    (intptr_t)(hotkeys[i].vk << 16 | hotkeys[i].modifiers) };
    }
    for (i = 0; i < queued; i++)
        if (!hwnd || queue[i].hwnd == hwnd) {
            *out = queue[i];
            queued--;
            memmove(queue + i, queue + i + 1, (queued - i) * sizeof *queue);
            return 1;
        }
    return 0;
}

/* ---- GDI ---- */

struct bitmap {
    unsigned char info[40]; /* BITMAPINFOHEADER */
    unsigned char *bits;
};

struct dc {
    int screen;
    struct bitmap *selected;
};

int GetDeviceCaps(void *hdc, int index)
{
    if (index == 88 || index == 90) /* LOGPIXELSX, LOGPIXELSY */
        return 96;
    if (!x_display())
        return 0;
    if (index == 8) /* HORZRES */
        return DisplayWidth(display, DefaultScreen(display));
    return index == 10 ? DisplayHeight(display, DefaultScreen(display)) : 0; /* VERTRES */
}

void *GetDC(void *hwnd)
{
    struct dc *dc = calloc(1, sizeof *dc);
    dc->screen = 1;
    return dc;
}

void *CreateCompatibleDC(void *hdc)
{
    return calloc(1, sizeof(struct dc));
}

int ReleaseDC(void *hwnd, struct dc *dc)
{
    free(dc);
    return 1;
}

int DeleteDC(struct dc *dc)
{
    free(dc);
    return 1;
}

void *SelectObject(struct dc *dc, void *object)
{
    void *old = dc->selected;
    dc->selected = object;
    return old;
}

int DeleteObject(struct bitmap *bitmap)
{
    if (bitmap)
        free(bitmap->bits);
    free(bitmap);
    return 1;
}

static void bitmap_size(const struct bitmap *b, int32_t *width, int32_t *height, int *bytesPerPixel, int *stride)
{
    int16_t bits;
    memcpy(width, b->info + 4, 4);
    memcpy(height, b->info + 8, 4);
    memcpy(&bits, b->info + 14, 2);
    *bytesPerPixel = bits / 8;
    *stride = (*width * bits + 31) / 32 * 4;
}

void *CreateDIBSection(void *hdc, const unsigned char *info, unsigned usage, unsigned char **bits, void *section, unsigned offset)
{
    struct bitmap *b = malloc(sizeof *b);
    int32_t width, height;
    int bytesPerPixel, stride;
    memcpy(b->info, info, 40);
    bitmap_size(b, &width, &height, &bytesPerPixel, &stride);
    b->bits = *bits = calloc(abs(height), stride);
    return b;
}

int BitBlt(struct dc *dest, int x, int y, int width, int height, struct dc *source, int sx, int sy, unsigned rop)
{
    struct bitmap *b = dest->selected;
    int32_t bw, bh;
    int bytesPerPixel, stride, i, j, row;
    unsigned long pixel;
    unsigned char *p;
    XImage *image;
    if (!b || !source->screen || !x_display())
        return 0;
    image = XGetImage(display, DefaultRootWindow(display), sx, sy, width, height, AllPlanes, ZPixmap);
    if (!image)
        return 0;
    bitmap_size(b, &bw, &bh, &bytesPerPixel, &stride);
    for (j = 0; j < height; j++)
        for (i = 0; i < width; i++) {
            row = bh > 0 ? bh - 1 - (y + j) : y + j; /* a positive height is bottom-up */
            if (x + i >= bw || row < 0 || row >= abs(bh) || bytesPerPixel < 3)
                continue;
            pixel = XGetPixel(image, i, j);
            p = b->bits + row * stride + (x + i) * bytesPerPixel;
            p[0] = pixel & 0xFF;
            p[1] = pixel >> 8 & 0xFF;
            p[2] = pixel >> 16 & 0xFF;
        }
    XDestroyImage(image);
    return 1;
}

/* ---- clipboard ---- */

static unsigned clipboardFormat;
static void *clipboardData;

int OpenClipboard(void *owner)
{
    return 1;
}

int CloseClipboard(void)
{
    return 1;
}

int EmptyClipboard(void)
{
    if (clipboardFormat == 2) /* CF_BITMAP */
        DeleteObject(clipboardData);
    clipboardFormat = 0;
    clipboardData = NULL;
    return 1;
}

void *SetClipboardData(unsigned format, void *data)
{
    clipboardFormat = format;
    clipboardData = data;
    return data;
}

void *GetClipboardData(unsigned format)
{
    return format == clipboardFormat ? clipboardData : NULL;
}

/* ---- speaker and soft keyboard ---- */

/* A wave file, or a wave in memory with SND_MEMORY (4), plays silently; anything else fails. */
int PlaySound(const char *sound, void *module, int flags)
{
    char head[4] = "";
    FILE *f;
    if (!sound)
        return 0;
    if (flags & 4)
        return memcmp(sound, "RIFF", 4) == 0;
    f = fopen(sound, "rb");
    if (!f)
        return 0;
    fread(head, 1, 4, f);
    fclose(f);
    return memcmp(head, "RIFF", 4) == 0;
}

void MessageBeep(unsigned type)
{
}

void SipShowIM(unsigned flags)
{
}
