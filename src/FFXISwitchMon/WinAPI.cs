/*
 * Declares the Win32 calls and constants the program uses: stretched copying between device
 * contexts, walking top-level windows and reading their class names, and bringing windows forward,
 * maximizing and restoring them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FFXISwitchMon {
    /// <summary>
    /// Win32 functions used by the monitor, the magnifiers and the menu.
    /// </summary>
    public static class WinAPI {
        /// <summary>
        /// ShowWindow commands; ToggleZoom picks between them with IsZoomed.
        /// </summary>
        public const int SW_MAXIMIZE = 3;
        public const int SW_RESTORE = 9;

        /// <summary>
        /// Raster code that copies source pixels to the destination unchanged.
        /// </summary>
        public enum RasterOperation : uint {
            SRCCOPY = 0x00CC0020,
        }

        [DllImport("gdi32.dll")]
        public static extern bool StretchBlt(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest,
            IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, RasterOperation dwRop);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Milliseconds since system start as an int, so it wraps around.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetTickCount();

        /// <summary>
        /// Calls the callback once per top-level window until it returns false; the delegate must
        /// stay referenced for the call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumWindowCallBack lpEnumFunc, int lParam);

        /// <summary>
        /// Copies at most nMaxCount characters, truncating longer class names.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool IsZoomed(IntPtr hWnd);
    }
}
