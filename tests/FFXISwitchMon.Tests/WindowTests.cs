/*
 * Drives fMonitor through real xterm game windows to check how it gathers them, switches between
 * them and maximizes them. Each test builds a TestEnvironment, opens games, then creates an
 * fMonitor and calls ExecuteCommand with switching and zoom commands. Results are checked both
 * against the monitor's WindowList, CurrentWindow and events and against what the X server reports
 * for focus and geometry. Settings that change the gather mode are written before the monitor is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FFXISwitchMon;
using Xunit;

/// <summary>Jobs 2 to 5: finding game windows, switching next and previous, maximizing.</summary>
public class WindowTests {
    /// <summary>
    /// Mapping to handles lets the list be compared with the handles OpenGame returns.
    /// </summary>
    private static List<IntPtr> Handles(fMonitor monitor) {
        return monitor.WindowList.ConvertAll(delegate(FFXIWindow w) { return w.hwnd; });
    }

    /// <summary>
    /// Clicks the monitor's private Refresh menu item, just as a user would.
    /// </summary>
    private static void Refresh(fMonitor monitor) {
        ((ToolStripMenuItem)TestEnvironment.Get(monitor, "miRefresh")).PerformClick();
    }

    [Fact]
    public void FindsTheGameWindows() {
        // Both games are opened before the monitor exists, so they are already in WindowList when
        // it is built, and no window is current until a switch.
        using (TestEnvironment env = new TestEnvironment()) {
            IntPtr one = env.OpenGame("Game 1");
            IntPtr two = env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                Assert.Equal(2, monitor.WindowList.Count);
                Assert.Contains(one, Handles(monitor));
                Assert.Contains(two, Handles(monitor));
                Assert.Equal("FFXiClass", monitor.WindowList[0].classname);
                Assert.Null(monitor.CurrentWindow);
            }
        }
    }

    [Fact]
    public void RefreshAddsNewAndDropsGoneWindowsKeepingOrderAndFlags() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                List<FFXIWindow> added = new List<FFXIWindow>(), removed = new List<FFXIWindow>();
                monitor.WindowAdded += added.Add;
                monitor.WindowRemoved += removed.Add;
                List<FFXIWindow> before = new List<FFXIWindow>(monitor.WindowList);
                // The flag on the second window is set here so the later check can show it
                // survives a refresh.
                before[1].unallowactivate = true;
                // From no current window, Next lands on the first window.
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                Assert.Same(before[0], monitor.CurrentWindow);

                IntPtr three = env.OpenGame("Game 3");
                // Gather mode 0: nothing is found until the user refreshes.
                TestEnvironment.Pump(300);
                Assert.Equal(2, monitor.WindowList.Count);
                Refresh(monitor);
                // The refresh keeps the two known windows as the same objects in the same order
                // and appends the new one.
                Assert.Equal(new List<FFXIWindow> { before[0], before[1], added[0] }, monitor.WindowList);
                Assert.Equal(three, added[0].hwnd);
                Assert.True(monitor.WindowList[1].unallowactivate);

                // Kills the first game opened, which is before[0], the current window.
                env.CloseGame(0);
                Refresh(monitor);
                // The second refresh adds nothing, removes only the closed window, and clears
                // CurrentWindow because that window was the current one.
                Assert.Single(added);
                Assert.Equal(new List<FFXIWindow> { before[0] }, removed);
                Assert.Equal(new List<FFXIWindow> { before[1], added[0] }, monitor.WindowList);
                Assert.Null(monitor.CurrentWindow);
            }
        }
    }

    [Fact]
    public void GatherModeOneRefreshesOnATimer() {
        using (TestEnvironment env = new TestEnvironment()) {
            // Mode 1 with a 100 ms interval; the second game is opened after the monitor is built,
            // so only the timer can find it within Pump's default five seconds.
            env.Settings("<value name=\"gathermode\" type=\"int\">1</value><value name=\"gatherinterval\" type=\"int\">100</value>");
            env.OpenGame("Game 1");
            using (fMonitor monitor = new fMonitor()) {
                env.OpenGame("Game 2");
                Assert.True(TestEnvironment.Pump(delegate { return monitor.WindowList.Count == 2; }));
            }
        }
    }

    [Fact]
    public void GatherModeTwoRefreshesWhenSwitching() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.Settings("<value name=\"gathermode\" type=\"int\">2</value>");
            using (fMonitor monitor = new fMonitor()) {
                // The game is opened after the monitor is built, so it is found only by the
                // refresh the switch triggers.
                IntPtr game = env.OpenGame("Game 1");
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                Assert.Equal(game, monitor.CurrentWindow.hwnd);
            }
        }
    }

    [Fact]
    public void NextBringsTheNextWindowToTheFront() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                List<FFXIWindow> changed = new List<FFXIWindow>();
                monitor.WindowChanged += changed.Add;
                // Two Next commands from no current window select window 0 and then window 1, so
                // the changed events equal WindowList.
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                Assert.Same(monitor.WindowList[1], monitor.CurrentWindow);
                // Focus is read from the X server to show the window really came to the front.
                Assert.Equal(monitor.WindowList[1].hwnd, TestEnvironment.X.Focus());
                Assert.Equal(new List<FFXIWindow>(monitor.WindowList), changed);
            }
        }
    }

    [Fact]
    public void PreviousBringsThePreviousWindowToTheFront() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                // From no current window, Previous starts at the last window.
                monitor.ExecuteCommand(ActionCommand.ActivatePrev);
                Assert.Same(monitor.WindowList[1], monitor.CurrentWindow);
                monitor.ExecuteCommand(ActionCommand.ActivatePrev);
                Assert.Same(monitor.WindowList[0], monitor.CurrentWindow);
                Assert.Equal(monitor.WindowList[0].hwnd, TestEnvironment.X.Focus());
            }
        }
    }

    [Fact]
    public void SwitchingWrapsAndSkipsDeniedWindows() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            env.OpenGame("Game 3");
            using (fMonitor monitor = new fMonitor()) {
                List<FFXIWindow> list = monitor.WindowList;
                list[1].unallowactivate = true;
                List<FFXIWindow> seen = new List<FFXIWindow>();
                for (int i = 0; i < 3; i++) {
                    monitor.ExecuteCommand(ActionCommand.ActivateNext);
                    seen.Add(monitor.CurrentWindow);
                }
                // Trace: Next goes to 0, skips denied 1 to reach 2, then wraps past the end back
                // to 0; Previous from 0 wraps to 2.
                Assert.Equal(new List<FFXIWindow> { list[0], list[2], list[0] }, seen);
                monitor.ExecuteCommand(ActionCommand.ActivatePrev);
                Assert.Same(list[2], monitor.CurrentWindow);

                // With every window denied nothing happens.
                list[0].unallowactivate = list[2].unallowactivate = true;
                bool changed = false;
                monitor.WindowChanged += delegate { changed = true; };
                // With all three denied, neither direction finds a target, so no WindowChanged
                // event fires and the current window stays.
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                monitor.ExecuteCommand(ActionCommand.ActivatePrev);
                Assert.False(changed);
                Assert.Same(list[2], monitor.CurrentWindow);
            }
        }
    }

    [Fact]
    public void ZoomMaximizesAndRestoresTheCurrentWindow() {
        using (TestEnvironment env = new TestEnvironment()) {
            IntPtr game = env.OpenGame("Game 1");
            System.Drawing.Rectangle normal = TestEnvironment.X.Geometry(game);
            using (fMonitor monitor = new fMonitor()) {
                // With no current window yet, zoom leaves the game's size alone.
                monitor.ExecuteCommand(ActionCommand.ToggleZoom);
                Assert.Equal(normal, TestEnvironment.X.Geometry(game));
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                monitor.ExecuteCommand(ActionCommand.ToggleZoom);
                // Maximized means the game fills the primary screen from its top-left corner; a
                // second toggle restores the geometry measured before.
                Assert.Equal(new System.Drawing.Rectangle(System.Drawing.Point.Empty, Screen.PrimaryScreen.Bounds.Size), TestEnvironment.X.Geometry(game));
                monitor.ExecuteCommand(ActionCommand.ToggleZoom);
                Assert.Equal(normal, TestEnvironment.X.Geometry(game));
            }
        }
    }
}
