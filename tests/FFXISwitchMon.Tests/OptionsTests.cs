/*
 * Drives the Options dialog from the tray's miOptions item and checks several things. Saved values
 * reach the monitor at once: the bind table, the poll timer and the radial menu. They also load
 * back into a new dialog after a restart. Each test's work happens in a WhenShown callback that
 * runs while the dialog is open and ends by pressing OK or Cancel. Controls and handlers are
 * reached by their private names, and the menu layout rows carry the command name in Tag and the
 * menu text in the second column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FFXISwitchMon;
using Xunit;

/// <summary>Job 10: the Options dialog loads, saves and the program applies what it saved.</summary>
public class OptionsTests {
    private static T Control<T>(fOptions options, string name) {
        return (T)TestEnvironment.Get(options, name);
    }

    /// <summary>
    /// The callback is registered before the menu item is clicked, because the dialog opens during
    /// the click.
    /// </summary>
    private static void ShowOptions(fMonitor monitor, Action<fOptions> act) {
        TestEnvironment.WhenShown<fOptions>(act);
        ((ToolStripMenuItem)TestEnvironment.Get(monitor, "miOptions")).PerformClick();
    }

    private static List<string> MenuLayout(fOptions options) {
        List<string> layout = new List<string>();
        foreach (ListViewItem item in Control<ListView>(options, "lvMenuLayout").Items) {
            // Each row becomes text such as "+ActivateNext=Go\nNow": the sign shows whether the
            // row is checked, then come the command and its menu text.
            layout.Add((item.Checked ? "+" : "-") + item.Tag + "=" + item.SubItems[1].Text);
        }
        return layout;
    }

    /// <summary>Selects a row as the user would, on the list's own tab.</summary>
    private static void Select(ListView list, int index) {
        ((TabControl)list.Parent.Parent.Parent).SelectedTab = (TabPage)list.Parent.Parent;
        // Clears the old selection first, so the handlers that act on the selected row see only
        // this one.
        list.SelectedItems.Clear();
        list.Items[index].Selected = true;
    }

    [Fact]
    public void SavedOptionsShowAgainAfterRestartAndAreApplied() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                bool updated = false;
                // Records whether the monitor raised OptionsUpdated when OK saved the options.
                monitor.OptionsUpdated += delegate { updated = true; };
                ShowOptions(monitor, delegate(fOptions options) {
                    Control<RadioButton>(options, "rDetectPoll").Checked = true;
                    Control<TextBox>(options, "txtPollInterval").Text = "250";
                    Control<TextBox>(options, "txtMagInterval").Text = "40";
                    Control<NumericUpDown>(options, "udMenuOpacity").Value = 60;
                    Control<NumericUpDown>(options, "udMenuSensitivity").Value = 7000;
                    Control<NumericUpDown>(options, "udMenuDrawRate").Value = 20;
                    Control<CheckBox>(options, "chkMenuPlayAudio").Checked = false;
                    Control<Button>(options, "cmdMenuTextColor").BackColor = System.Drawing.Color.Red;
                    // Zoom goes first, Previous is left out, Next is renamed.
                    ListView layout = Control<ListView>(options, "lvMenuLayout");
                    // Row 2 ends up first after the two Up clicks, as the reloaded layout shows
                    // ToggleZoom at the top.
                    Select(layout, 2);
                    TestEnvironment.Call(options, "tbbMenuLayoutUp_Click", null, EventArgs.Empty);
                    TestEnvironment.Call(options, "tbbMenuLayoutUp_Click", null, EventArgs.Empty);
                    // After the moves, row 2 is ActivatePrev; unchecking it drops Previous from
                    // the menu.
                    layout.Items[2].Checked = false;
                    Select(layout, 1);
                    TestEnvironment.WhenShown<fInputBox>(delegate(fInputBox box) {
                        ((TextBox)TestEnvironment.Get(box, "txtInput")).Text = "Go\\nNow";
                        box.DialogResult = DialogResult.OK;
                    });
                    TestEnvironment.Call(options, "lvMenuLayout_DoubleClick", null, EventArgs.Empty);
                    // Next gets button 3 through Assign.
                    Select(Control<ListView>(options, "lvGamepadBindList"), 0);
                    // Button index 2 is pressed once the assign dialog shows; the dialog binds it
                    // to row 0, Next, and lists it as "Button 3".
                    TestEnvironment.WhenShown<fAssignButton>(delegate { env.Pad("Pad1", 32767, 32767, 2); });
                    Control<Button>(options, "cmdGamepadAssign").PerformClick();
                    Control<Button>(options, "cmdOK").PerformClick();
                });

                Assert.True(updated);
                // The bind table keys on the zero-based index, so the button shown as "Button 3"
                // is key 2.
                Assert.Equal(ActionCommand.ActivateNext, monitor.BindList[2]);
                Timer gather = (Timer)TestEnvironment.Get(monitor, "tGather");
                // Choosing poll detection turns on the gather timer with the interval typed in the
                // dialog.
                Assert.True(gather.Enabled);
                Assert.Equal(250, gather.Interval);

                // The radial menu takes the new order and title.
                env.Pad("Pad1");
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
                // Only checked rows are shown, in layout order. "%magstate%" shows as Show and
                // "%curset%" as the active set, Default. With one set, "%nextset%" shows "(none)".
                Assert.Equal(new List<string> { "Zoom", "Go\nNow", "Show\nDefault", "Next:\n(none)" }, TestEnvironment.MenuTexts());
                monitor.ExecuteCommand(ActionCommand.OpenMenu);
            }

            // A second monitor and dialog read only the saved settings, standing in for a restart.
            using (fMonitor monitor = new fMonitor())
            using (fOptions options = new fOptions(monitor)) {
                Assert.True(Control<RadioButton>(options, "rDetectPoll").Checked);
                Assert.Equal("250", Control<TextBox>(options, "txtPollInterval").Text);
                Assert.Equal("40", Control<TextBox>(options, "txtMagInterval").Text);
                Assert.Equal(60, Control<NumericUpDown>(options, "udMenuOpacity").Value);
                Assert.Equal(7000, Control<NumericUpDown>(options, "udMenuSensitivity").Value);
                Assert.Equal(20, Control<NumericUpDown>(options, "udMenuDrawRate").Value);
                Assert.False(Control<CheckBox>(options, "chkMenuPlayAudio").Checked);
                // Compared by ARGB, since a colour read back from settings need not equal the
                // named Red.
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), Control<Button>(options, "cmdMenuTextColor").BackColor.ToArgb());
                Assert.Equal("Button 3", Control<ListView>(options, "lvGamepadBindList").Items[0].SubItems[1].Text);
                // The unchecked row moves after the checked ones, and menu texts keep their
                // backslash-n form in the list.
                Assert.Equal(new List<string> { "+ToggleZoom=Zoom", "+ActivateNext=Go\\nNow", "+ToggleMagnifiers=%magstate%\\n%curset%", "+CycleSets=Next:\\n%nextset%", "-ActivatePrev=Previous" }, MenuLayout(options));
            }
        }
    }

    [Fact]
    public void OrderStringSkipsBadEntriesAndSavesCheckedItemsInOrder() {
        using (TestEnvironment env = new TestEnvironment()) {
            // With "3|x|0", the x is skipped and items 3 and 0 come first and checked. The rest
            // follow unchecked in item order: 1, 2, 4.
            env.Settings("<key name=\"menu\"><value name=\"order\" type=\"string\">3|x|0</value></key>");
            using (fMonitor monitor = new fMonitor()) {
                ShowOptions(monitor, delegate(fOptions options) {
                    Assert.Equal(new List<string> { "+ToggleMagnifiers", "+ActivateNext", "-ActivatePrev", "-ToggleZoom", "-CycleSets" },
                        MenuLayout(options).ConvertAll(delegate(string s) { return s.Substring(0, s.IndexOf('=')); }));
                    // Row 4 is CycleSets. Checking it appends item 4 after 3 and 0, giving
                    // "3|0|4"; unchecked items are not written.
                    Control<ListView>(options, "lvMenuLayout").Items[4].Checked = true;
                    Control<Button>(options, "cmdOK").PerformClick();
                });
                Assert.Equal("3|0|4", monitor.Config.OpenSubKey("menu").GetValue<string>("order"));
            }
        }
    }

    [Fact]
    public void OkWithFewerThanTwoMenuItemsWarnsAndStaysOpen() {
        using (TestEnvironment env = new TestEnvironment()) {
            // The order names a single item, one fewer than the dialog accepts.
            env.Settings("<key name=\"menu\"><value name=\"order\" type=\"string\">2</value></key>");
            using (fMonitor monitor = new fMonitor()) {
                bool warned = false, stayed = false;
                ShowOptions(monitor, delegate(fOptions options) {
                    // The warning box is found by its form type name and closed as if the user
                    // dismissed it.
                    TestEnvironment.WhenShown<Form>(delegate(Form box) {
                        warned = true;
                        box.Close();
                    }, "MessageBoxForm");
                    Control<Button>(options, "cmdOK").PerformClick();
                    // Checked right after OK, while the callback still runs: the dialog must still
                    // be open and visible.
                    stayed = !options.IsDisposed && options.Visible;
                    // Cancel closes the dialog, so ShowOptions returns.
                    Control<Button>(options, "cmdCancel").PerformClick();
                });
                Assert.True(warned && stayed);
            }
        }
    }

    [Fact]
    public void EmptyIntervalBoxKeepsItsSettingAndTheRestIsSaved() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                ShowOptions(monitor, delegate(fOptions options) {
                    Control<RadioButton>(options, "rDetectPoll").Checked = true;
                    // An empty box leaves gatherinterval unset, yet OK still saves the other
                    // values and applies poll detection.
                    Control<TextBox>(options, "txtPollInterval").Text = "";
                    Control<TextBox>(options, "txtMagInterval").Text = "40";
                    Control<Button>(options, "cmdOK").PerformClick();
                });
                Assert.False(monitor.Config.Exists("gatherinterval"));
                Assert.Equal(40, monitor.Config.GetValue<int>("maginterval"));
                Assert.True(((Timer)TestEnvironment.Get(monitor, "tGather")).Enabled);
            }
        }
    }

    [Fact]
    public void CancelKeepsTheOldValues() {
        using (TestEnvironment env = new TestEnvironment()) {
            using (fMonitor monitor = new fMonitor()) {
                ShowOptions(monitor, delegate(fOptions options) {
                    Control<TextBox>(options, "txtPollInterval").Text = "250";
                    Control<Button>(options, "cmdCancel").PerformClick();
                });
                Assert.False(monitor.Config.Exists("gatherinterval"));
                // The monitor wrote no settings file during startup or Cancel, since none exists
                // afterwards.
                Assert.False(System.IO.File.Exists(env.SettingsFile));
            }
        }
    }

    [Fact]
    public void DenyInTheWindowListIsHonouredBySwitching() {
        using (TestEnvironment env = new TestEnvironment()) {
            env.OpenGame("Game 1");
            env.OpenGame("Game 2");
            using (fMonitor monitor = new fMonitor()) {
                ShowOptions(monitor, delegate(fOptions options) {
                    ListView windows = Control<ListView>(options, "lvWindowList");
                    Select(windows, 0);
                    // Toggling marks the selected window as denied, shown as "D" in the third
                    // column.
                    TestEnvironment.Call(options, "miToggleAllowState_Click", null, EventArgs.Empty);
                    Assert.Equal("D", windows.Items[0].SubItems[2].Text);
                    Control<Button>(options, "cmdOK").PerformClick();
                });
                // With the first window denied, two steps forward must end on the second window.
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                monitor.ExecuteCommand(ActionCommand.ActivateNext);
                Assert.Same(monitor.WindowList[1], monitor.CurrentWindow);
            }
        }
    }
}
