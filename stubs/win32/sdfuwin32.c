/* Stand-in for the few user32, kernel32 and msvcrt functions that the suite declares with
 * DllImport (PostMessageW, SendNotifyMessageW, ShowWindow, RegisterWindowMessageW, Sleep,
 * wcscpy_s). Mono maps those DLL names here (Core.dll.config); the window functions are handed
 * to the managed side (stubs/win32/CWin32StandIn.cs), which puts the messages on Mono's own
 * window-message queue. */
#include <stddef.h>
#include <stdint.h>
#include <unistd.h>

typedef int (*post_fn)(void *hwnd, uint32_t msg, void *wparam, void *lparam);
typedef uint32_t (*register_fn)(const uint16_t *name);
typedef int (*show_fn)(void *hwnd, int cmd);

static post_fn g_post;
static register_fn g_register;
static show_fn g_show;

void sdfu_set_callbacks(post_fn post, register_fn reg, show_fn show)
{
    g_post = post;
    g_register = reg;
    g_show = show;
}

int PostMessageW(void *hwnd, uint32_t msg, void *wparam, void *lparam)
{
    return g_post ? g_post(hwnd, msg, wparam, lparam) : 0;
}

int SendNotifyMessageW(void *hwnd, uint32_t msg, void *wparam, void *lparam)
{
    return g_post ? g_post(hwnd, msg, wparam, lparam) : 0;
}

uint32_t RegisterWindowMessageW(const uint16_t *name)
{
    return g_register ? g_register(name) : 0;
}

int ShowWindow(void *hwnd, int cmd)
{
    return g_show ? g_show(hwnd, cmd) : 0;
}

void Sleep(uint32_t milliseconds)
{
    usleep((useconds_t)milliseconds * 1000);
}

/* Windows' wide characters are 16 bits; returns 0, or 34 (ERANGE) with an empty result when
 * the source does not fit. */
int wcscpy_s(uint16_t *dest, uint32_t count, const uint16_t *src)
{
    uint32_t i;
    if (dest == NULL || src == NULL || count == 0)
        return 22;
    for (i = 0; i < count; i++) {
        dest[i] = src[i];
        if (src[i] == 0)
            return 0;
    }
    dest[0] = 0;
    return 34;
}
