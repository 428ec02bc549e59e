/*
 * Gives each test its own settings folder, pad folder and log path through process-wide
 * environment variables, starts and tracks xterm windows of class FFXiClass that stand in as game
 * windows, and tears all of it down in Dispose. The static helpers drive the WinForms message loop
 * from the test thread (Pump), look up forms and private members by reflection, and ask the X
 * server directly about focus, geometry and visibility. Because the environment variables are
 * shared by the whole process, test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FFXISwitchMon;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test's surroundings: its own settings folder (XDG_CONFIG_HOME), its own pad folder
/// (DIRECTINPUT_PADS) holding pad "Pad1", the game windows it opens (xterm of class FFXiClass)
/// and the forms it leaves open. All of it goes away on Dispose.
/// </summary>
public class TestEnvironment : IDisposable {
    public readonly string Folder;
    public readonly string PadFolder;
    private List<Process> m_games = new List<Process>();

    public TestEnvironment() {
        // This must run before the variables below are set: the first constructor call starts
        // Program.Main under its own TestEnvironment, and the nested constructor call returns at
        // once because RunProgramOnce sets its flag before building that environment.
        ProgramTests.RunProgramOnce();
        // A fresh GUID folder per test keeps settings and pads from leaking between tests; Dispose
        // deletes it.
        Folder = Path.Combine(Path.GetTempPath(), "ffxiswitchmon-" + Guid.NewGuid().ToString("N"));
        PadFolder = Path.Combine(Folder, "pads");
        Directory.CreateDirectory(PadFolder);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        Environment.SetEnvironmentVariable("DIRECTINPUT_PADS", PadFolder);
        Environment.SetEnvironmentVariable("WINAPI_LOG", Path.Combine(Folder, "winapi.log"));
        Pad("Pad1");
    }

    public string SettingsFile {
        get { return Path.Combine(Path.Combine(Folder, "FFXISwitchMon"), "settings.xml"); }
    }

    /// <summary>Writes a settings file before the program reads it.</summary>
    public void Settings(string xml) {
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        File.WriteAllText(SettingsFile, "<options>" + xml + "</options>");
    }

    /// <summary>Sets pad NAME's stick and held buttons, as a user editing the pad file would.</summary>
    public void Pad(string name, int x = 32767, int y = 32767, params int[] pressed) {
        string file = Path.Combine(PadFolder, name + ".pad");
        // For Pad("Pad1", 32767, 32767, 3) this writes "buttons 8", "x 32767", "y 32767" and
        // "pressed 3" on four lines; with no buttons pressed the last line is "pressed " with
        // nothing after it.
        File.WriteAllText(file + ".tmp", "buttons 8\nx " + x + "\ny " + y + "\npressed " + string.Join(" ", pressed) + "\n");
        // The content is written to a side file first and then copied over the pad file, so the
        // pad file is only ever rewritten from a complete text.
        File.Copy(file + ".tmp", file, true);
        File.Delete(file + ".tmp");
    }

    /// <summary>Presses and releases a button on pad NAME, letting the poll see both.</summary>
    public void Click(string name, int button) {
        Pad(name, 32767, 32767, button);
        Pump(250);
        Pad(name);
        Pump(250);
    }

    /// <summary>Opens a game window and waits until it is on screen; returns its handle.</summary>
    public IntPtr OpenGame(string title) {
        // Windows that already exist are remembered so only the one this call creates is returned.
        HashSet<IntPtr> before = new HashSet<IntPtr>(GameWindows());
        // Each game is placed 60 pixels further down and right than the one before: the first at
        // +100+100, the second at +160+160.
        Process game = Process.Start(new ProcessStartInfo("xterm", "-class FFXiClass -T \"" + title + "\" -geometry 40x8+" + (100 + 60 * m_games.Count) + "+" + (100 + 60 * m_games.Count)) { UseShellExecute = false });
        m_games.Add(game);
        IntPtr found = IntPtr.Zero;
        Pump(delegate {
            foreach (IntPtr hwnd in GameWindows()) {
                if (!before.Contains(hwnd) && X.Viewable(hwnd)) found = hwnd;
            }
            // If no new viewable window appears within 10 seconds the pump gives up and
            // IntPtr.Zero is returned.
            return found != IntPtr.Zero;
        }, 10000);
        return found;
    }

    public void CloseGame(int index) {
        // Index follows the order of OpenGame calls, so 0 is the first game opened.
        m_games[index].Kill();
        m_games[index].WaitForExit();
        // The short pump lets the window's disappearance reach the program before the test goes
        // on.
        Pump(200);
    }

    public static List<IntPtr> GameWindows() {
        List<IntPtr> list = new List<IntPtr>();
        WinAPI.EnumWindows(delegate(IntPtr hwnd, int lParam) {
            StringBuilder name = new StringBuilder(64);
            WinAPI.GetClassName(hwnd, name, 64);
            if (name.ToString() == "FFXiClass") list.Add(hwnd);
            // Returning true asks the enumeration to continue, so every window is visited.
            return true;
        }, 0);
        return list;
    }

    public static bool Pump(Func<bool> until, int timeout = 5000) {
        Stopwatch watch = Stopwatch.StartNew();
        // The condition is tested before any pumping, so a condition already true returns at once
        // with true.
        while (!until()) {
            if (watch.ElapsedMilliseconds > timeout) return false;
            // Processing queued messages on this thread lets forms, WinForms timers and
            // BeginInvoke calls run while the test waits.
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return true;
    }

    public static void Pump(int milliseconds) {
        Stopwatch watch = Stopwatch.StartNew();
        // The extra second of timeout keeps the time limit from ending the wait before the
        // elapsed-time condition does.
        Pump(delegate { return watch.ElapsedMilliseconds >= milliseconds; }, milliseconds + 1000);
    }

    /// <summary>How much the process's memory grows while events are pumped for the given time.</summary>
    public static long MemoryGrowth(int milliseconds) {
        Process process = Process.GetCurrentProcess();
        long before = process.WorkingSet64;
        Pump(milliseconds);
        // Process caches its counters, so without Refresh the second reading would equal the
        // first; the result is negative if memory shrank.
        process.Refresh();
        return process.WorkingSet64 - before;
    }

    /// <summary>The wedge texts of the open radial menu, in order.</summary>
    public static List<string> MenuTexts() {
        List<string> wedges = new List<string>();
        // Reads the private menuitems array of the open fMenu; with no fMenu open, OpenForm
        // returns null and the lookup throws.
        foreach (object item in (Array)Get(OpenForm<fMenu>(), "menuitems")) {
            wedges.Add((string)item.GetType().GetProperty("MenuText").GetValue(item, null));
        }
        return wedges;
    }

    public static T OpenForm<T>() where T : Form {
        foreach (Form form in Application.OpenForms) {
            if (form is T) return (T)form;
        }
        return null;
    }

    /// <summary>Runs act on the first T that opens, for a dialog shown modally afterwards.</summary>
    public static void WhenShown<T>(Action<T> act, string typename = null) where T : Form {
        // A WinForms timer ticks on the UI thread, so it keeps firing while a modal dialog runs
        // its own message loop.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate {
            T form = null;
            foreach (Form open in Application.OpenForms) {
                // The loop keeps overwriting form, so of several matching visible forms the last
                // in OpenForms order is taken; typename narrows the match to one exact class name.
                if (open is T && open.Visible && (typename == null || open.GetType().Name == typename)) form = (T)open;
            }
            if (form != null) {
                // The timer is disposed before act runs, so act is called only once.
                timer.Dispose();
                act(form);
            }
        };
        timer.Start();
    }

    public static object Get(object target, string field) {
        // Only the object's own runtime type is searched; private fields declared in a base class
        // are not found this way.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    public static object Call(object target, string method, params object[] args) {
        // Public methods are not matched because the flags ask only for non-public instance
        // methods.
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    public void Dispose() {
        // The forms are copied into a list first because disposing a form removes it from
        // Application.OpenForms during the loop.
        foreach (Form form in new List<Form>(OpenFormsList())) form.Dispose();
        foreach (Process game in m_games) {
            if (!game.HasExited) game.Kill();
            game.WaitForExit();
        }
        // Waits up to three seconds for the killed games' windows to vanish so the next test
        // starts with none.
        Pump(delegate { return GameWindows().Count == 0; }, 3000);
        // A folder still in use is left behind rather than failing the test.
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }

    private static IEnumerable<Form> OpenFormsList() {
        foreach (Form form in Application.OpenForms) yield return form;
    }

    /// <summary>Xlib calls that look at the screen the way a user would.</summary>
    public static class X {
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XGetInputFocus(IntPtr display, out IntPtr focus, out int revert);
        [DllImport("libX11.so.6")] private static extern int XGetGeometry(IntPtr display, IntPtr window, out IntPtr root, out int x, out int y, out uint width, out uint height, out uint border, out uint depth);
        [DllImport("libX11.so.6")] private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, IntPtr attributes);

        /// <summary>
        /// One display connection, opened with a null name (taken from the DISPLAY variable by
        /// Xlib), is shared by all the calls below.
        /// </summary>
        private static IntPtr s_display = XOpenDisplay(IntPtr.Zero);

        public static IntPtr Focus() {
            IntPtr focus;
            int revert;
            XGetInputFocus(s_display, out focus, out revert);
            return focus;
        }

        public static System.Drawing.Rectangle Geometry(IntPtr window) {
            IntPtr root;
            int x, y;
            uint width, height, border, depth;
            XGetGeometry(s_display, window, out root, out x, out y, out width, out height, out border, out depth);
            // Xlib reports x and y relative to the parent window and width and height without the
            // border.
            return new System.Drawing.Rectangle(x, y, (int)width, (int)height);
        }

        public static bool Viewable(IntPtr window) {
            // 256 bytes is enough room for the XWindowAttributes structure; the finally block
            // frees it on every path.
            IntPtr attributes = Marshal.AllocHGlobal(256);
            try {
                // map_state lies at byte 92 of XWindowAttributes on 64-bit; 2 is IsViewable.
                return XGetWindowAttributes(s_display, window, attributes) != 0 && Marshal.ReadInt32(attributes, 92) == 2;
            } finally {
                Marshal.FreeHGlobal(attributes);
            }
        }
    }
}
