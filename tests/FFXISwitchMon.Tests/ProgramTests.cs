using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FFXISwitchMon;
using Xunit;

/// <summary>Job 1: the program starts from Program.Main and the tray's Exit saves and quits.</summary>
public class ProgramTests {
    /// <summary>
    /// Runs Program.Main on its own thread with a saved set holding one visible magnifier, finds
    /// the fMonitor that Main created through the magnifier it reopened, and clicks the tray's
    /// Exit. Returns the monitor after Main has returned.
    /// </summary>
    private static fMonitor RunProgram(TestEnvironment env) {
        env.Settings("<key name=\"sets\"><value name=\"LastSet\" type=\"string\">Two</value><key name=\"One\" />"
            + "<key name=\"Two\"><value name=\"ABCDEFGH\" type=\"binary\">" + Convert.ToBase64String(new MagData(null, "ABCDEFGH").StateData) + "</value></key></key>");
        Thread main = new Thread(delegate() {
            typeof(fMonitor).Assembly.GetType("FFXISwitchMon.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        });
        main.SetApartmentState(ApartmentState.STA);
        main.IsBackground = true;
        main.Start();

        fMagnifier magnifier = null;
        Assert.True(SpinWait.SpinUntil(delegate { return (magnifier = TestEnvironment.OpenForm<fMagnifier>()) != null; }, 20000));
        fMonitor monitor = (fMonitor)TestEnvironment.Get(magnifier, "m_parent");
        magnifier.BeginInvoke(new MethodInvoker(((ToolStripMenuItem)TestEnvironment.Get(monitor, "miExit")).PerformClick));
        Assert.True(main.Join(20000));
        return monitor;
    }

    private static bool s_ran;
    private static fMonitor s_monitor;
    private static Options s_saved;

    /// <summary>
    /// Main may only run before any other window exists in the process, so the first
    /// TestEnvironment runs it, and this also fills Program's tables that fOptions and fMenu read.
    /// </summary>
    internal static void RunProgramOnce() {
        if (s_ran) return;
        s_ran = true;
        using (TestEnvironment env = new TestEnvironment()) {
            s_monitor = RunProgram(env);
            s_saved = new Options(env.SettingsFile);
        }
    }

    [Fact]
    public void StartsFromMainAndExitSavesSettings() {
        using (new TestEnvironment()) {
            Assert.Equal("Pad1", s_monitor.ActiveJoystick.Name);
            Assert.Equal("Two", s_monitor.MagManager.ActiveSet.Name);
            Options saved = s_saved;
            Assert.Equal("Two", saved.OpenSubKey("sets").GetValue<string>("LastSet"));
            // The magnifier was open at Exit, so it stays visible for the next start.
            Assert.True(new MagData(null, "ABCDEFGH", saved.OpenSubKey("sets").OpenSubKey("Two").GetValue<byte[]>("ABCDEFGH")).Visible);
        }
    }
}
