/*
 * Stand-in for the Win32 functions that FFXISwitchMon's WinAPI class declares (user32.dll,
 * gdi32.dll, kernel32.dll), written over Xlib and mapped for Mono with dllmap in App.config.
 * Windows are X top-level windows (children of the root), a class name is the WM_CLASS class,
 * the foreground window is raised and given the input focus, maximize remembers the geometry
 * in a window property and fills the screen, restore puts it back, the desktop is the root
 * window and the tick count comes from the monotonic clock. StretchBlt stands in for a
 * renderer: it draws nothing, returns success and, when WINAPI_LOG names a file, appends a
 * line with its arguments there.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int (*EnumWindowCallBack)(Window hwnd, int lParam);

static Display *display;
static XErrorHandler previous_handler;

static int ignore_error(Display *d, XErrorEvent *e) { return 0; }

/* Opens the connection on first use; X errors (a window that went away) are ignored. */
static Display *begin(void)
{
    if (!display) display = XOpenDisplay(NULL);
    if (display) previous_handler = XSetErrorHandler(ignore_error);
    return display;
}

static void end(void)
{
    XSync(display, False);
    XSetErrorHandler(previous_handler);
}

int EnumWindows(EnumWindowCallBack callback, int lParam)
{
    Window root, parent, *children = NULL;
    unsigned int count = 0, i;
    if (!begin()) return 0;
    XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, &count);
    end();
    for (i = 0; i < count; i++)
        if (!callback(children[i], lParam)) break;
    if (children) XFree(children);
    return 1;
}

int GetClassName(Window hwnd, char *name, int max)
{
    XClassHint hint = { NULL, NULL };
    int length = 0;
    if (max <= 0 || !begin()) return 0;
    name[0] = 0;
    if (XGetClassHint(display, hwnd, &hint) && hint.res_class) {
        strncpy(name, hint.res_class, max - 1);
        name[max - 1] = 0;
        length = strlen(name);
    }
    if (hint.res_name) XFree(hint.res_name);
    if (hint.res_class) XFree(hint.res_class);
    end();
    return length;
}

int SetForegroundWindow(Window hwnd)
{
    if (!begin()) return 0;
    XRaiseWindow(display, hwnd);
    XSetInputFocus(display, hwnd, RevertToParent, CurrentTime);
    end();
    return 1;
}

static Atom restore_atom(void)
{
    return XInternAtom(display, "_WINAPI_RESTORE_GEOMETRY", False);
}

/* Non-zero when the window holds a geometry saved by SW_MAXIMIZE; fills geometry[4] if given. */
static int saved_geometry(Window hwnd, long *geometry)
{
    Atom type;
    int format, found = 0;
    unsigned long count, after;
    unsigned char *data = NULL;
    if (XGetWindowProperty(display, hwnd, restore_atom(), 0, 4, False, XA_CARDINAL, &type, &format,
                           &count, &after, &data) == Success && data) {
        found = (count == 4);
        if (found && geometry) memcpy(geometry, data, 4 * sizeof(long));
        XFree(data);
    }
    return found;
}

int IsZoomed(Window hwnd)
{
    int zoomed;
    if (!begin()) return 0;
    zoomed = saved_geometry(hwnd, NULL);
    end();
    return zoomed;
}

#define SW_SHOWNORMAL 1
#define SW_MAXIMIZE 3
#define SW_RESTORE 9

int ShowWindow(Window hwnd, int command)
{
    XWindowAttributes attributes;
    long geometry[4];
    int wasvisible;
    if (!begin()) return 0;
    if (!XGetWindowAttributes(display, hwnd, &attributes)) {
        end();
        return 0;
    }
    wasvisible = attributes.map_state == IsViewable;
    if (command == SW_MAXIMIZE) {
        if (!saved_geometry(hwnd, NULL)) {
            geometry[0] = attributes.x;
            geometry[1] = attributes.y;
            geometry[2] = attributes.width;
            geometry[3] = attributes.height;
            XChangeProperty(display, hwnd, restore_atom(), XA_CARDINAL, 32, PropModeReplace,
                            (unsigned char *)geometry, 4);
        }
        XMoveResizeWindow(display, hwnd, 0, 0, DisplayWidth(display, DefaultScreen(display)),
                          DisplayHeight(display, DefaultScreen(display)));
    } else if ((command == SW_RESTORE || command == SW_SHOWNORMAL) && saved_geometry(hwnd, geometry)) {
        XMoveResizeWindow(display, hwnd, geometry[0], geometry[1], geometry[2], geometry[3]);
        XDeleteProperty(display, hwnd, restore_atom());
    }
    XMapWindow(display, hwnd);
    end();
    return wasvisible;
}

Window GetDesktopWindow(void)
{
    Window root;
    if (!begin()) return 0;
    root = DefaultRootWindow(display);
    end();
    return root;
}

unsigned int GetTickCount(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (unsigned int)(now.tv_sec * 1000 + now.tv_nsec / 1000000);
}

int StretchBlt(void *hdcDest, int xDest, int yDest, int wDest, int hDest, void *hdcSrc, int xSrc,
               int ySrc, int wSrc, int hSrc, unsigned int rop)
{
    const char *path = getenv("WINAPI_LOG");
    FILE *log;
    if (path && *path && (log = fopen(path, "a"))) {
        fprintf(log, "StretchBlt dest=%p %d,%d %dx%d src=%p %d,%d %dx%d rop=%08x\n", hdcDest, xDest,
                yDest, wDest, hDest, hdcSrc, xSrc, ySrc, wSrc, hSrc, rop);
        fclose(log);
    }
    return 1;
}
