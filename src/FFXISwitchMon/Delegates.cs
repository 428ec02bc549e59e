/*
 * Declares shared delegate signatures: a window enumeration callback returning bool, plus void
 * handlers receiving a magnifier set, magnifier state, window, window handle or nothing.
 */
using System.Windows.Forms;

namespace FFXISwitchMon
{
    public delegate bool EnumWindowCallBack(System.IntPtr hwnd, int lParam);
    public delegate void MagnifierSetCallback(MagSet set);
    public delegate void MagnifierStateCallback(MagData state);
    public delegate void windowevent(FFXIWindow window);
    public delegate void genericevent();
    public delegate void windowchanged(System.IntPtr hWnd);
}
