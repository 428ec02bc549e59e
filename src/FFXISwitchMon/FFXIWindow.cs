/*
 * Holds a window handle, its class name and two boolean flags.
 */
using System;

namespace FFXISwitchMon {
    public class FFXIWindow {
        public IntPtr hwnd;
        public string classname;
        public bool dirty;
        public bool unallowactivate;
    }
}
