/*
 * Checks magnifiers and the sets that group them through fMonitor's MagManager. It covers opening
 * one on the current game window, toggling and cycling sets, and the tray's set menu. It also
 * checks that a magnifier's saved state survives a round trip. The helpers reach private tray
 * items and handlers by name through TestEnvironment, so renaming those members breaks the tests.
 * Most tests start the monitor with no game windows and work through the set and magnifier objects
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using FFXISwitchMon;
using Xunit;

/// <summary>Jobs 6, 7, 11 and 12: magnifiers and magnifier sets.</summary>
public class MagnifierTests {
    private static void Tray(fMonitor monitor, string item) {
        ((ToolStripMenuItem)TestEnvironment.Get(monitor, item)).PerformClick();
    }

    /// <summary>
    /// The set menu's items are built by its DropDownOpening handler, so the handler is called by
    /// hand before the items are read.
    /// </summary>
    private static ToolStripItemCollection SetMenu(fMonitor monitor) {
        ToolStripMenuItem sets = (ToolStripMenuItem)TestEnvironment.Get(monitor, "miMagSets");
        TestEnvironment.Call(monitor, "miMagSets_DropDownOpening", sets, EventArgs.Empty);
        return sets.DropDownItems;
    }

    /// <summary>
    /// Gives null when no item has that text, which is how the removal test checks that a set is
    /// gone.
    /// </summary>
    private static ToolStripItem SetMenuItem(fMonitor monitor, string text) {
        foreach (ToolStripItem item in SetMenu(monitor)) {
            if (item.Text == text) return item;
        }
        return null;
    }

    /// <summary>
    /// Fails unless the set holds exactly one magnifier, then returns that magnifier's state.
    /// </summary>
    private static MagData OnlyState(MagSet set) {
        Assert.Single(set.Windows);
        foreach (KeyValuePair<string, MagData> item in set) return item.Value;
        return null;
    }

    [Fact]
    public void NewMagnifierOpensOnTheCurrentGameWindow() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.OpenGame("Game 1");
            using (fMonitor monitor = new fMonitor()) {
                // Makes Game 1 current, so the new magnifier has a target window.
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                Tray(monitor, "miNewMagnifier");
                MagData state = OnlyState(monitor.MagManager.ActiveSet);
                Assert.True(state.Visible && state.window.Visible);
                Assert.Equal(monitor.CurrentWindow.hwnd, (IntPtr)TestEnvironment.Get(state.window, "hWndTarget"));
                // Its timer draws from the source with StretchBlt, half the window's size at zoom 50.
                Assert.True(TestEnvironment.Pump(delegate { return File.Exists(Path.Combine(env.Folder, "winapi.log")); }));
                System.Drawing.Size client = state.window.ClientSize;
                // A client area of 400x300 at zoom 50 gives the expected text "0,0 200x150": the
                // source rectangle starts at the origin, at half the client size.
                Assert.Contains(string.Format("0,0 {0}x{1}", client.Width / 2, client.Height / 2), File.ReadAllText(Path.Combine(env.Folder, "winapi.log")));

                // KillWindow both removes the state from the active set and disposes its window.
                state.KillWindow();
                Assert.Empty(monitor.MagManager.ActiveSet.Windows);
                Assert.True(state.window.IsDisposed);
            }
        }
    }

    [Fact]
    public void OpenMagnifierDrawsWithoutPilingUpFrames() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                monitor.MagManager.OpenNext();
                // A larger window makes each frame larger, so frames that are not freed would push
                // the growth past the 40 MiB bound sooner.
                OnlyState(monitor.MagManager.ActiveSet).window.Size = new System.Drawing.Size(800, 600);
                TestEnvironment.Pump(500);
                Assert.InRange(TestEnvironment.MemoryGrowth(3000), long.MinValue, 40L << 20);
            }
        }
    }

    [Fact]
    public void ToggleMagnifiersHidesAndShowsTheActiveSet() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                monitor.MagManager.OpenNext();
                MagData state = OnlyState(monitor.MagManager.ActiveSet);
                monitor.ExecuteCommand(ActionCommand.ToggleMagnifiers);
                Assert.False(state.Visible);
                // Hidden magnifiers do not count as open.
                Assert.False(monitor.MagManager.AnyOpen());
                monitor.ExecuteCommand(ActionCommand.ToggleMagnifiers);
                Assert.True(state.Visible && state.window.Visible);
            }
        }
    }

    [Fact]
    public void CycleSetsSwitchesSetsAndEachSetKeepsItsMagnifiers() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                MagSet first = monitor.MagManager.ActiveSet;
                monitor.MagManager.OpenNext();
                MagData state = OnlyState(first);
                MagSet second = monitor.MagManager.CreateSet("Second");

                monitor.ExecuteCommand(ActionCommand.CycleSets);
                Assert.Same(second, monitor.MagManager.ActiveSet);
                // Switching sets disposes the old set's windows.
                Assert.True(state.window.IsDisposed);
                // Closed by the switch, not by the user: it comes back with its set.
                Assert.True(state.Visible);
                // New magnifiers go to the new set, which started empty.
                monitor.MagManager.OpenNext();
                Assert.NotNull(OnlyState(second).window);

                monitor.ExecuteCommand(ActionCommand.CycleSets);
                Assert.Same(first, monitor.MagManager.ActiveSet);
                // state.window now refers to a new window, since the one checked above was
                // disposed by the first switch.
                Assert.True(state.window.Visible);
                // Leaving a set disposes that set's windows while keeping their states.
                Assert.True(OnlyState(second).window.IsDisposed);
            }
        }
    }

    [Fact]
    public void SetMenuListsCreatesActivatesAndRemovesSets() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                // The set menu marks the active set with a check; the startup set is named
                // Default.
                Assert.True(((ToolStripMenuItem)SetMenuItem(monitor, "Default")).Checked);

                TestEnvironment.WhenShown<fInputBox>(delegate(fInputBox box) {
                    ((TextBox)TestEnvironment.Get(box, "txtInput")).Text = "Raid";
                    ((Button)TestEnvironment.Get(box, "cmdOK")).PerformClick();
                });
                // A set made through the menu starts empty and does not become the active set.
                SetMenuItem(monitor, "New Set...").PerformClick();
                MagSet raid = monitor.MagManager.GetSet("Raid");
                Assert.Empty(raid.Windows);
                Assert.False(((ToolStripMenuItem)SetMenuItem(monitor, "Raid")).Checked);

                SetMenuItem(monitor, "Raid").PerformClick();
                Assert.Same(raid, monitor.MagManager.ActiveSet);
                Assert.True(((ToolStripMenuItem)SetMenuItem(monitor, "Raid")).Checked);

                // Remove Set removes the active set, and Default becomes active in its place.
                SetMenuItem(monitor, "Remove Set").PerformClick();
                Assert.Null(SetMenuItem(monitor, "Raid"));
                Assert.Equal("Default", monitor.MagManager.ActiveSet.Name);
                // The last set stays.
                SetMenuItem(monitor, "Remove Set").PerformClick();
                Assert.Equal(1, monitor.MagManager.SetCount);
            }
        }
    }

    [Fact]
    public void StateDataRoundTripsEveryField() {
        // Every field is set away from the value a new state would be expected to have, so a field
        // that is lost or mixed up in StateData fails the comparison.
        MagData state = new MagData(null, "ABCDEFGH");
        // The -5 and 70000 values show that position fields keep negatives and values above 65535.
        state.Left = -5; state.Top = 70000; state.Width = 300; state.Height = 200;
        state.Zoom = 25; state.OffsetX = 11; state.OffsetY = -12;
        state.Visible = false; state.AlwaysOnTop = false; state.BorderLess = true; state.Unlocked = false;
        MagData copy = new MagData(null, "ABCDEFGH", state.StateData);
        Assert.Equal(state.StateData, copy.StateData);
        Assert.Equal(new object[] { -5, 70000, 300, 200, 25, 11, -12, false, false, true, false },
            new object[] { copy.Left, copy.Top, copy.Width, copy.Height, copy.Zoom, copy.OffsetX, copy.OffsetY, copy.Visible, copy.AlwaysOnTop, copy.BorderLess, copy.Unlocked });
        // Loading from StateData leaves the state clean; only a later change marks it dirty.
        Assert.False(copy.isDirty);
        copy.Zoom = 30;
        Assert.True(copy.isDirty);
    }

    [Fact]
    public void LockedStateKeepsVisibleWhenItsWindowCloses() {
        MagData state = new MagData(null, "ABCDEFGH");
        // While StateLocked is true, setting Visible to false is ignored, so a closing window does
        // not mark its magnifier hidden.
        state.StateLocked = true;
        state.Visible = false;
        Assert.True(state.Visible);
        state.StateLocked = false;
        state.Visible = false;
        Assert.False(state.Visible);
    }

    [Fact]
    public void SetsCycleInOrderAndRemovingTheActiveSetActivatesAnother() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                MagSets sets = monitor.MagManager;
                MagSet one = sets.ActiveSet, two = sets.CreateSet("Two"), three = sets.CreateSet("Three");
                List<MagSet> seen = new List<MagSet>();
                // Activating the next set three times from the first set wraps around: two, three,
                // then one.
                for (int i = 0; i < 3; i++) {
                    sets.ActivateNextSet();
                    seen.Add(sets.ActiveSet);
                }
                Assert.Equal(new List<MagSet> { two, three, one }, seen);
                // FindNextSet only names the set after the active one; it does not activate it.
                Assert.Same(two, sets.FindNextSet());

                // Gives Default a magnifier before Default is removed.
                sets.OpenNext();
                Assert.True(sets.RemoveSet(one));
                Assert.Same(two, sets.ActiveSet);
                Assert.Null(sets.GetSet("Default"));
                // Removing a set also deletes its key under "sets" in the config.
                Assert.DoesNotContain("Default", monitor.Config.OpenSubKey("sets").GetSubKeyNames());
            }
        }
    }
}
