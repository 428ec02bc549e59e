/*
 * Drives fMonitor through the pad stub to check several behaviours: bound buttons run their
 * commands, the bind table merges settings with the default menu button, and only the chosen pad
 * is read. It also checks that the radial menu and the assign dialog react to held and released
 * buttons. Each test fills the environment's settings before it creates fMonitor, so the monitor
 * starts from that state, and the monitor is disposed before the environment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FFXISwitchMon;
using Joy;
using Xunit;

/// <summary>Jobs 8 and 9: pad bindings, the radial menu and the assign dialog.</summary>
public class GamepadTests {
    // The click sound is off: the test host's folder holds no audio file.
    private const string NOSOUND = "<value name=\"menusound\" type=\"int\">0</value>";

    [Fact]
    public void BoundButtonRunsItsCommand() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.Settings("<value name=\"buttonflipnext\" type=\"int\">2</value>");
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                // The first press has no current window to step from, so Next lands on
                // WindowList[0]; the second press steps to WindowList[1].
                env.Click("Pad1", 2);
                Assert.Same(monitor.WindowList[0], monitor.CurrentWindow);
                env.Click("Pad1", 2);
                Assert.Same(monitor.WindowList[1], monitor.CurrentWindow);
                // Unbound buttons do nothing.
                env.Click("Pad1", 3);
                Assert.Same(monitor.WindowList[1], monitor.CurrentWindow);
            }
        }
    }

    [Fact]
    public void BindTableHoldsAssignedButtonsAndTheMenuDefault() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.Settings("<value name=\"buttonflipprev\" type=\"int\">0</value><value name=\"buttonmaxtoggle\" type=\"int\">-1</value>");
            using (fMonitor monitor = new fMonitor()) {
                // Button 0 holds the set value, -1 for buttonmaxtoggle leaves that command out,
                // and button 5 comes from the menu default. No other command gets a button unless
                // the settings name one.
                Assert.Equal(new Dictionary<int, ActionCommand> { { 0, ActionCommand.ActivatePrev }, { 5, ActionCommand.OpenMenu } }, monitor.BindList);
            }
        }
    }

    [Fact]
    public void LastPadIsUsedAndSwitchingPadsMovesTheButtons() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.Pad("Pad2");
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            // The GUID is read before the monitor exists. The stub derives it from the pad's name,
            // so it matches the one the monitor finds later. Index 1 relies on Pad2 following
            // Pad1, which the stub's ordinal file sort gives.
            Guid pad2 = new Joysticks()[1].ID;
            env.Settings("<value name=\"buttonflipnext\" type=\"int\">1</value><value name=\"lastjoy\" type=\"guid\">" + pad2 + "</value>");
            using (fMonitor monitor = new fMonitor()) {
                Assert.Equal("Pad2", monitor.ActiveJoystick.Name);
                // A press on a pad that is not active must change nothing.
                env.Click("Pad1", 1);
                Assert.Null(monitor.CurrentWindow);
                env.Click("Pad2", 1);
                Assert.Same(monitor.WindowList[0], monitor.CurrentWindow);

                // Switching the active pad moves the bindings to Pad1 and disables Pad2, so Pad2's
                // button 1 is ignored from here on.
                monitor.ActiveJoystick = monitor.Joysticks[0];
                env.Click("Pad2", 1);
                Assert.Same(monitor.WindowList[0], monitor.CurrentWindow);
                Assert.False(monitor.Joysticks[1].Enabled);
                env.Click("Pad1", 1);
                Assert.Same(monitor.WindowList[1], monitor.CurrentWindow);
            }
        }
    }

    [Fact]
    public void MenuButtonOpensTheMenuAndReleaseRunsTheChosenWedge() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.Settings(NOSOUND);
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                // Button 5, the default menu button, is held with the stick centred; the menu
                // opens on the press, without waiting for release.
                env.Pad("Pad1", 32767, 32767, 5);
                Assert.True(TestEnvironment.Pump(delegate { return TestEnvironment.OpenForm<fMenu>() != null; }));
                fMenu menu = TestEnvironment.OpenForm<fMenu>();
                // Stick up picks the top wedge, "Next"; the user drags the menu elsewhere.
                env.Pad("Pad1", 32767, 0, 5);
                // Keeps messages flowing with the stick held up, so the direction is seen before
                // the button is released.
                TestEnvironment.Pump(300);
                menu.Location = new System.Drawing.Point(200, 150);
                // Releasing button 5 with the stick still up closes the menu and runs the top
                // wedge. Next from no current window gives WindowList[0].
                env.Pad("Pad1", 32767, 0);
                Assert.True(TestEnvironment.Pump(delegate { return menu.IsDisposed; }));
                Assert.Same(monitor.WindowList[0], monitor.CurrentWindow);

                // It opens where it was left; released in the dead zone it only closes.
                env.Pad("Pad1", 32767, 32767, 5);
                Assert.True(TestEnvironment.Pump(delegate { return TestEnvironment.OpenForm<fMenu>() != null; }));
                menu = TestEnvironment.OpenForm<fMenu>();
                Assert.Equal(new System.Drawing.Point(200, 150), menu.Location);
                TestEnvironment.Pump(300);
                // With no stick values or buttons given, the pad is centred with nothing held.
                // Release in the dead zone closes the menu and leaves the current window alone.
                env.Pad("Pad1");
                Assert.True(TestEnvironment.Pump(delegate { return menu.IsDisposed; }));
                Assert.Same(monitor.WindowList[0], monitor.CurrentWindow);
            }
        }
    }

    [Fact]
    public void OpenMenuDrawsWithoutPilingUpFrames() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
                TestEnvironment.Pump(500);
                // The upper bound is 40 MiB, that is 40 << 20 = 41,943,040 bytes, over three
                // seconds of an open menu.
                Assert.InRange(TestEnvironment.MemoryGrowth(3000), long.MinValue, 40L << 20);
                // A second OpenMenu closes the menu again, as the toggle test below shows, so no
                // form outlives the test.
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
            }
        }
    }

    [Fact]
    public void MenuLeavesOutOrderEntriesThatNameNoItem() {
        using (TestEnvironment env = new TestEnvironment()) {
            // The order string lists item numbers separated by bars. "x" is not a number and 5 is
            // past the five items, so both are dropped, leaving 1 then 0: Previous, then Next.
            env.Settings("<key name=\"menu\"><value name=\"order\" type=\"string\">1|x|5|0</value></key>");
            using (fMonitor monitor = new fMonitor()) {
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
                Assert.Equal(new List<string> { "Previous", "Next" }, TestEnvironment.MenuTexts());
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
            }
        }
    }

    [Fact]
    public void ToggleMenuCommandOpensAndClosesOneMenu() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
                fMenu menu = TestEnvironment.OpenForm<fMenu>();
                Assert.True(menu.Visible);
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
                Assert.True(menu.IsDisposed);
                Assert.Null(TestEnvironment.OpenForm<fMenu>());
            }
        }
    }

    [Fact]
    public void AssignWaitsForAButtonOrCancel() {
        using (TestEnvironment env = new TestEnvironment()) {
            Joystick pad = new Joysticks()[0];
            // GetButton reads the pad's state, and the stub throws on CurrentJoystickState while a
            // pad is not acquired.
            pad.Acquire();
            int button;
            // Button 4 is pressed only once the dialog is showing, so the dialog sees the press
            // and returns it as a zero-based index.
            TestEnvironment.WhenShown<fAssignButton>(delegate { env.Pad("Pad1", 32767, 32767, 4); });
            Assert.Equal(DialogResult.OK, fAssignButton.GetButton(null, pad, out button));
            Assert.Equal(4, button);

            TestEnvironment.WhenShown<fAssignButton>(delegate(fAssignButton dialog) { ((Button)TestEnvironment.Get(dialog, "cmdCancel")).PerformClick(); });
            Assert.Equal(DialogResult.Cancel, fAssignButton.GetButton(null, pad, out button));
            pad.Unacquire();
        }
    }
}
