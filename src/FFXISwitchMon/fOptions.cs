/*
 * Options dialog that edits the settings of an fMonitor: how game windows are detected, the
 * polling and refresh intervals, the preferred gamepad, a button binding per ActionCommand, and
 * the colors, behavior, titles and order of the on-screen menu. The constructor fills the bind
 * rows, then reads stored values into controls and fields, then builds the window, gamepad and
 * menu lists. That order matters: LoadConfig writes into the bind rows and fills the title and
 * order data that PopulateMenuActions lays out. While the form is open it follows the parent's
 * window events, and edits stay in fields and controls until it closes; every close not made
 * through Cancel runs SaveConfig, which writes them into the parent's Config.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Joy;

#endregion

namespace FFXISwitchMon
{
    public class fOptions : Form
    {
        /// <summary>
        /// Menu title per action, holding real newline characters; the list and the edit box show
        /// each newline as the two characters backslash and n. OpenMenu never gets an entry.
        /// </summary>
        private Dictionary<ActionCommand, string> menu_textlist = new Dictionary<ActionCommand, string>();
        /// <summary>
        /// Saved menu order as integer ActionCommand values, parsed from the '|'-separated "order"
        /// string; only the actions listed here start checked.
        /// </summary>
        private List<int> menu_orderlist = new List<int>();
        /// <summary>
        /// Zero-based button index per action, with -1 meaning unassigned; the list shows index n
        /// as "Button n+1". LoadConfig creates it with exactly six keys.
        /// </summary>
        private Dictionary<ActionCommand, int> forwardbindlist;
        /// <summary>
        /// True only when the menu key has no "order" value at all; PopulateMenuActions then checks
        /// every row, while a stored but empty order leaves every row unchecked.
        /// </summary>
        private bool isOrderNew;

        /// <summary>
        /// The call order is required: the bind rows must exist before LoadConfig labels them, and
        /// menu_textlist and menu_orderlist must be loaded before PopulateMenuActions reads them.
        /// </summary>
        public fOptions(fMonitor parent)
        {
            InitializeComponent();
            m_parent = parent;
            PopulateBindList();
            LoadConfig();
            PopulateWindowList();
            PopulateJoystickList();
            PopulateMenuActions();
            lblVersionText.Text = "FFXI Switch Monitor v1.1.0";
            Resize += fOptions_Resize;
        }

        private void fOptions_Resize(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine(Width + "/" + Height);
        }

        /// <summary>
        /// Clears the tracked control only if it is the one that left, so a leave event arriving
        /// after another control took focus doesn't wipe the newer entry.
        /// </summary>
        private void control_nofocus(object sender, EventArgs e)
        {
            if (m_focusedcontrol == sender)
            {
                m_focusedcontrol = null;
            }
        }

        private void control_focus(object sender, EventArgs e)
        {
            m_focusedcontrol = sender;
        }

        /// <summary>
        /// Builds the same four cells as PopulateWindowList: handle text, class name, flag text,
        /// then the current marker at sub-item 3, which m_parent_WindowChanged rewrites. The Tag
        /// keeps the window object for reference comparisons.
        /// </summary>
        private void m_parent_WindowAdded(FFXIWindow window)
        {
            ListViewItem lx = new ListViewItem(window.hwnd.ToString());
            lx.SubItems.Add(window.classname);
            lx.SubItems.Add(GetFlagText(window));

            if (m_parent.CurrentWindow == window)
            {
                lx.SubItems.Add("*");
            }
            else
            {
                lx.SubItems.Add("");
            }

            lx.Tag = window;

            lvWindowList.Items.Add(lx);
        }

        private void m_parent_WindowRemoved(FFXIWindow window)
        {
            // Walks backwards so RemoveAt doesn't shift unvisited rows, and removes every row
            // whose handle text matches, not just the first.
            for (int i = lvWindowList.Items.Count - 1; i >= 0; i--)
            {
                if (lvWindowList.Items[i].Text == window.hwnd.ToString())
                {
                    lvWindowList.Items.RemoveAt(i);
                }
            }
        }

        private void PopulateWindowList()
        {
            lvWindowList.Items.Clear();

            FFXIWindow currentwindow = m_parent.CurrentWindow;
            foreach (FFXIWindow window in m_parent.WindowList)
            {
                ListViewItem lx = new ListViewItem(window.hwnd.ToString());
                lx.SubItems.Add(window.classname);
                lx.SubItems.Add(GetFlagText(window));

                if (currentwindow == window)
                {
                    lx.SubItems.Add("*");
                }
                else
                {
                    lx.SubItems.Add("");
                }

                lx.Tag = window;

                lvWindowList.Items.Add(lx);
            }
        }

        /// <summary>
        /// "D" for a window with unallowactivate set, "-" otherwise.
        /// </summary>
        private string GetFlagText(FFXIWindow window)
        {
            string flags = "";

            if (window.unallowactivate)
            {
                flags = "D";
            }
            else
            {
                flags = "-";
            }

            return flags;
        }

        private void PopulateJoystickList()
        {
            lstJoysticks.Items.Clear();

            foreach (Joystick j in m_parent.Joysticks)
            {
                lstJoysticks.Items.Add(j);
            }

            lstJoysticks.SelectedItem = m_parent.ActiveJoystick;
        }

        private void PopulateBindList()
        {
            lvGamepadBindList.Items.Clear();

            // Adds one row per enum name with the "(unassigned)" placeholder; LoadConfig
            // overwrites it for any action bound to a button index of 0 or more.
            foreach (string s in Enum.GetNames(typeof (ActionCommand)))
            {
                ActionCommand ac = (ActionCommand) Enum.Parse(typeof (ActionCommand), s);

                ListViewItem lx = lvGamepadBindList.Items.Add(Program.ActionDescription[ac]);
                lx.SubItems.Add(@"(unassigned)");
                lx.Tag = ac;
            }
        }

        private void PopulateMenuActions()
        {
            lvMenuLayout.Items.Clear();

            // First adds every action except OpenMenu in enum order, then moves the rows into the
            // saved order.
            foreach (string s in Enum.GetNames(typeof (ActionCommand)))
            {
                ActionCommand ac = (ActionCommand) Enum.Parse(typeof (ActionCommand), s);

                if (ac == ActionCommand.OpenMenu)
                {
                    continue;
                }

                ListViewItem newlx = lvMenuLayout.Items.Add(Program.ActionDescription[ac]);
                newlx.SubItems.Add(menu_textlist[ac].Replace("\n", "\\n"));
                newlx.Tag = ac;
                newlx.Checked = (menu_orderlist.Count == 0 && isOrderNew);
            }

            // For each saved position i, the row whose action value matches is moved to index i
            // and checked. Example with actions A=0, B=1, C=2 and saved "2|0": C moves to index 0
            // giving C, A, B; A is already at index 1. C and A end up checked, and B stays
            // unchecked at the end. Saved values that match no row are ignored.
            for (int i = 0; i < menu_orderlist.Count; i++)
            {
                foreach (ListViewItem lx in lvMenuLayout.Items)
                {
                    if ((int) lx.Tag == menu_orderlist[i])
                    {
                        if (lx.Index != i)
                        {
                            try
                            {
                                lx.Remove();
                                lvMenuLayout.Items.Insert(i, lx);
                                lx.Checked = true;
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine("move ex: " + ex.Message);
                            }
                        }
                        else
                        {
                            lx.Checked = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Subscriptions made here are removed in fOptions_FormClosed.
        /// </summary>
        private void fOptions_Load(object sender, EventArgs e)
        {
            m_parent.WindowAdded += m_parent_WindowAdded;
            m_parent.WindowRemoved += m_parent_WindowRemoved;
            m_parent.WindowChanged += m_parent_WindowChanged;

            foreach (Joystick joystick in m_parent.Joysticks)
            {
                joystick.ButtonPressDown += joystick_ButtonPressDown;
            }
        }

        private void fOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
            // SaveConfig runs before the release check because it hands m_activejoy to the parent,
            // so a pad taken over there is not released below.
            if (!m_cancel)
            {
                SaveConfig();
            }
            // A pad acquired here that the parent didn't take over is released again.
            if (m_activejoy != null && m_activejoy != m_parent.ActiveJoystick)
            {
                m_activejoy.Unacquire();
            }
            m_parent.WindowAdded -= m_parent_WindowAdded;
            m_parent.WindowRemoved -= m_parent_WindowRemoved;
            m_parent.WindowChanged -= m_parent_WindowChanged;

            foreach (Joystick joystick in m_parent.Joysticks)
            {
                joystick.ButtonPressDown -= joystick_ButtonPressDown;
            }
        }

        /// <summary>
        /// Marks only the row whose Tag is the very same window object and clears the marker on
        /// every other row.
        /// </summary>
        private void m_parent_WindowChanged(FFXIWindow window)
        {
            foreach (ListViewItem lvi in lvWindowList.Items)
            {
                if (lvi.Tag == window)
                {
                    lvi.SubItems[3].Text = "*";
                }
                else
                {
                    lvi.SubItems[3].Text = "";
                }
            }
        }


        private void joystick_ButtonPressDown(Joystick Joystick, int ID)
        {
            // Button ID n selects item n+1 of the focused combo box, so button 0 selects item 1.
            if (m_focusedcontrol != null)
            {
                ComboBox cbox = ((ComboBox) m_focusedcontrol);
                cbox.SelectedIndex = ID + 1;
                return;
            }
        }

        private void LoadConfig()
        {
            // Missing keys fall back to the defaults given here.
            txtPollInterval.Text = m_parent.Config.GetValue<int>("gatherinterval", 1000).ToString();
            txtMagInterval.Text = m_parent.Config.GetValue<int>("maginterval", 30).ToString();

            m_gathermode = m_parent.Config.GetValue<int>("gathermode", 0);

            // 0 is manual refresh, 1 is polling and 2 is on window switch, the same values
            // GatherModeChanged produces. Any other value checks no radio button here, so
            // m_gathermode keeps that value and it is saved back unchanged.
            switch (m_gathermode)
            {
                case 0:
                    rDetectManually.Checked = true;
                    break;
                case 1:
                    rDetectPoll.Checked = true;
                    break;
                case 2:
                    rDetectOnSwitch.Checked = true;
                    break;
            }

            forwardbindlist = new Dictionary<ActionCommand, int>();
            // -1 is the unassigned default; OpenMenu alone defaults to index 5, which the list
            // shows as "Button 6".
            forwardbindlist[ActionCommand.ActivateNext] = m_parent.Config.GetValue<int>("buttonflipnext", -1);
            forwardbindlist[ActionCommand.ActivatePrev] = m_parent.Config.GetValue<int>("buttonflipprev", -1);
            forwardbindlist[ActionCommand.ToggleZoom] = m_parent.Config.GetValue<int>("buttonmaxtoggle", -1);
            forwardbindlist[ActionCommand.ToggleMagnifiers] = m_parent.Config.GetValue<int>("buttonmagtoggle", -1);
            forwardbindlist[ActionCommand.CycleSets] = m_parent.Config.GetValue<int>("buttoncycleset", -1);
            forwardbindlist[ActionCommand.OpenMenu] = m_parent.Config.GetValue<int>("buttonopenmenu", 5);



            // Looks up each bind row's action in forwardbindlist; rows holding a negative index
            // keep their placeholder text.
            for (int i = 0; i < lvGamepadBindList.Items.Count; i++)
            {
                int btn = forwardbindlist[(ActionCommand) lvGamepadBindList.Items[i].Tag];

                if (btn >= 0)
                {
                    lvGamepadBindList.Items[i].SubItems[1].Text = @"Button " + (btn + 1);
                }
            }

            //load menu
            cmdMenuBackgroundColor.BackColor =
                System.Drawing.Color.FromArgb(m_parent.Config.GetValue<int>("menucolorbg",
                                                                            System.Drawing.Color.SlateGray.ToArgb()));
            // Colors are stored as ARGB integers, the same form SaveConfig writes back with
            // ToArgb.
            cmdMenuBaseColor.BackColor =
                System.Drawing.Color.FromArgb(m_parent.Config.GetValue<int>("menucolorbase",
                                                                            System.Drawing.Color.White.ToArgb()));
            cmdMenuSelectorColor.BackColor =
                System.Drawing.Color.FromArgb(m_parent.Config.GetValue<int>("menucolorselector",
                                                                            System.Drawing.Color.White.ToArgb()));
            cmdMenuTextColor.BackColor =
                System.Drawing.Color.FromArgb(m_parent.Config.GetValue<int>("menucolortext",
                                                                            System.Drawing.Color.Black.ToArgb()));

            // A NumericUpDown throws when Value falls outside its range, so stored values must lie
            // within 0 to 100 for opacity, 1 to 30000 for sensitivity and 1 to 100 for draw rate.
            udMenuOpacity.Value = m_parent.Config.GetValue<int>("menuopacity", 80);

            udMenuSensitivity.Value = m_parent.Config.GetValue<int>("menusensitivity", 5000);
            udMenuDrawRate.Value = m_parent.Config.GetValue<int>("menudrawrate", 10);

            // Any stored value above zero turns the sound on; SaveConfig writes back only 1 or 0.
            chkMenuPlayAudio.Checked = m_parent.Config.GetValue<int>("menusound", 1) > 0;


            Options menu = m_parent.Config.OpenSubKey("menu");

            // Titles are stored as "action:" plus the enum name, with Program.DefaultMenuTitles as
            // the fallback. If reading one throws, the empty catch leaves no entry for that
            // action.
            foreach (string s in Enum.GetNames(typeof (ActionCommand)))
            {
                ActionCommand ac = (ActionCommand) Enum.Parse(typeof (ActionCommand), s);

                if (ac == ActionCommand.OpenMenu)
                {
                    continue;
                }

                try
                {
                    menu_textlist[ac] = menu.GetValue<string>("action:" + s, Program.DefaultMenuTitles[ac]);
                }
                catch
                {
                }
            }

            // The early return skips order parsing but comes after the titles have been loaded.
            if (!menu.Exists("order"))
            {
                isOrderNew = true;
                return;
            }
            string orderliststring = menu.GetValue<string>("order");


            // Example: "2|x|0" gives [2, 0], because the piece that fails to parse is dropped by
            // the empty catch. A null or empty string leaves the list empty while isOrderNew stays
            // false.
            if (orderliststring != "" && orderliststring != null)
            {
                string[] indexlist = orderliststring.Split('|');

                for (int i = 0; i < indexlist.Length; i++)
                {
                    try
                    {
                        menu_orderlist.Add(int.Parse(indexlist[i]));
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void SaveConfig()
        {
            // An interval box that doesn't hold integer text leaves its setting as it was.
            int interval;
            if (int.TryParse(txtPollInterval.Text, out interval)) m_parent.Config["gatherinterval"] = interval;
            m_parent.Config["gathermode"] = m_gathermode;
            if (int.TryParse(txtMagInterval.Text, out interval)) m_parent.Config["maginterval"] = interval;

            // Handing the chosen pad to the parent also records its ID under "lastjoy".
            if (m_activejoy != m_parent.ActiveJoystick)
            {
                m_parent.Config["lastjoy"] = m_activejoy.ID;
                m_parent.ActiveJoystick = m_activejoy;
            }

            m_parent.Config["buttonflipnext"] = forwardbindlist[ActionCommand.ActivateNext];
            m_parent.Config["buttonflipprev"] = forwardbindlist[ActionCommand.ActivatePrev];
            m_parent.Config["buttonmaxtoggle"] = forwardbindlist[ActionCommand.ToggleZoom];
            m_parent.Config["buttonmagtoggle"] = forwardbindlist[ActionCommand.ToggleMagnifiers];
            m_parent.Config["buttoncycleset"] = forwardbindlist[ActionCommand.CycleSets];
            m_parent.Config["buttonopenmenu"] = forwardbindlist[ActionCommand.OpenMenu];


            m_parent.Config["menucolorbg"] = cmdMenuBackgroundColor.BackColor.ToArgb();
            m_parent.Config["menucolorbase"] = cmdMenuBaseColor.BackColor.ToArgb();
            m_parent.Config["menucolorselector"] = cmdMenuSelectorColor.BackColor.ToArgb();
            m_parent.Config["menucolortext"] = cmdMenuTextColor.BackColor.ToArgb();
            // The NumericUpDown values are decimals and are cast to int for storage.
            m_parent.Config["menuopacity"] = (int) udMenuOpacity.Value;
            m_parent.Config["menusensitivity"] = (int) udMenuSensitivity.Value;
            m_parent.Config["menudrawrate"] = (int) udMenuDrawRate.Value;

            m_parent.Config["menusound"] = chkMenuPlayAudio.Checked ? 1 : 0;

            Options menu = m_parent.Config.OpenSubKey("menu");

            foreach (string s in Enum.GetNames(typeof (ActionCommand)))
            {
                ActionCommand ac = (ActionCommand) Enum.Parse(typeof (ActionCommand), s);

                if (ac == ActionCommand.OpenMenu)
                {
                    continue;
                }

                try
                {
                    menu["action:" + s] = menu_textlist[ac];
                }
                catch
                {
                }
            }
            // Joins the action values of checked rows in their current list order. Rows C=2
            // checked, A=0 checked and B=1 unchecked give "2|0". Unchecked rows are left out, so
            // on the next load they fall back to enum order after the checked ones.
            string orderliststring = "";
            for (int i = 0; i < lvMenuLayout.Items.Count; i++)
            {
                if (lvMenuLayout.Items[i].Checked)
                {
                    orderliststring += (orderliststring == "" ? "" : "|") + ((int) lvMenuLayout.Items[i].Tag);
                }
            }
            menu["order"] = orderliststring;
            // The menu subkey is saved on its own before the main Config.
            menu.Save();

            m_parent.Config.Save();
        }

        /// <summary>
        /// Does nothing when nothing is selected or the selection is already m_activejoy. The
        /// parent's own pad is never acquired or released here; any other pad is acquired while
        /// selected and released when replaced.
        /// </summary>
        private void SetActiveJoystick()
        {
            if (lstJoysticks.SelectedItem != null)
            {
                if (m_activejoy != lstJoysticks.SelectedItem)
                {
                    Joystick jlast = m_activejoy;

                    m_activejoy = (Joystick) lstJoysticks.SelectedItem;
                    if (jlast != null && jlast != m_parent.ActiveJoystick)
                    {
                        jlast.Unacquire();
                    }
                    if (m_activejoy != m_parent.ActiveJoystick)
                    {
                        m_activejoy.Acquire();
                    }
                    lblCurrentJoystick.Text = m_activejoy.Name;

                    if (m_activejoy != null)
                    {
                        // Runs on the first selection or when the button count changes. Any
                        // binding at or beyond the new count is reset. For example, index 9
                        // ("Button 10") becomes unassigned on an 8-button pad.
                        if (jlast == null || m_activejoy.NumberButtons != jlast.NumberButtons)
                        {
                            // The keys are copied first because assigning dictionary values while
                            // enumerating Keys throws InvalidOperationException.
                            List<ActionCommand> keylist = new List<ActionCommand>();

                            foreach (ActionCommand key in forwardbindlist.Keys)
                            {
                                keylist.Add(key);
                            }

                            foreach (ActionCommand key in keylist)
                            {
                                if (forwardbindlist[key] >= m_activejoy.NumberButtons)
                                {
                                    forwardbindlist[key] = -1;
                                    for (int i = 0; i < lvGamepadBindList.Items.Count; i++)
                                    {
                                        if (((ActionCommand) lvGamepadBindList.Items[i].Tag) == key)
                                        {
                                            lvGamepadBindList.Items[i].SubItems[1].Text = @"(unassigned)";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void lstJoysticks_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetActiveJoystick();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            m_cancel = true;
            // Set here rather than on the button, so the flag is set before the form closes.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each radio button's CheckedChanged runs this, and the mode is taken from whichever
        /// button is checked at that moment; the else branch stands for the on-switch choice.
        /// </summary>
        private void GatherModeChanged(object sender, EventArgs e)
        {
            if (rDetectManually.Checked)
            {
                m_gathermode = 0;
            }
            else if (rDetectPoll.Checked)
            {
                m_gathermode = 1;
            }
            else
            {
                m_gathermode = 2;
            }
        }

        /// <summary>
        /// Flips the deny flag on each selected window object right away and refreshes its flag
        /// cell (sub-item 2).
        /// </summary>
        private void miToggleAllowState_Click(object sender, EventArgs e)
        {
            if (lvWindowList.SelectedItems.Count > 0)
            {
                foreach (ListViewItem lx in lvWindowList.SelectedItems)
                {
                    FFXIWindow window = (FFXIWindow) lx.Tag;
                    window.unallowactivate = !window.unallowactivate;

                    lx.SubItems[2].Text = GetFlagText(window);
                }
            }
        }

        /// <summary>
        /// The four color buttons share one ColorDialog, preloaded with the button's current color;
        /// the new color is applied only when the dialog returns OK. The button's BackColor is the
        /// value that SaveConfig stores.
        /// </summary>
        private void cmdMenuBackgroundColor_Click(object sender, EventArgs e)
        {
            ccColor.Color = cmdMenuBackgroundColor.BackColor;
            DialogResult dlgresult = ccColor.ShowDialog();

            if (dlgresult == DialogResult.OK)
            {
                cmdMenuBackgroundColor.BackColor = ccColor.Color;
            }
        }

        private void cmdMenuBaseColor_Click(object sender, EventArgs e)
        {
            ccColor.Color = cmdMenuBaseColor.BackColor;
            DialogResult dlgresult = ccColor.ShowDialog();

            if (dlgresult == DialogResult.OK)
            {
                cmdMenuBaseColor.BackColor = ccColor.Color;
            }
        }

        private void cmdMenuSelectorColor_Click(object sender, EventArgs e)
        {
            ccColor.Color = cmdMenuSelectorColor.BackColor;
            DialogResult dlgresult = ccColor.ShowDialog();

            if (dlgresult == DialogResult.OK)
            {
                cmdMenuSelectorColor.BackColor = ccColor.Color;
            }
        }

        private void cmdMenuTextColor_Click(object sender, EventArgs e)
        {
            ccColor.Color = cmdMenuTextColor.BackColor;
            DialogResult dlgresult = ccColor.ShowDialog();

            if (dlgresult == DialogResult.OK)
            {
                cmdMenuTextColor.BackColor = ccColor.Color;
            }
        }


        private void tbbMenuLayoutUp_Click(object sender, EventArgs e)
        {
            // Zero selected rows is the case this check stops, since the list disallows multiple
            // selection.
            if (lvMenuLayout.SelectedItems.Count != 1)
            {
                MessageBox.Show(@"You must select an item from the list to perform that action.", @"Options",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The top row cannot move up.
            if (lvMenuLayout.SelectedItems[0].Index <= 0)
            {
                return;
            }

            ListViewItem lx = lvMenuLayout.SelectedItems[0];
            int i = lx.Index;
            // The row is removed and reinserted one place higher as the same item object, so its
            // checked state goes with it.
            lx.Remove();
            lvMenuLayout.Items.Insert(i - 1, lx);
            lx.EnsureVisible();
        }

        private void tbbMenuLayoutDown_Click(object sender, EventArgs e)
        {
            if (lvMenuLayout.SelectedItems.Count != 1)
            {
                MessageBox.Show(@"You must select an item from the list to perform that action.", @"Options",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The last row cannot move down.
            if (lvMenuLayout.SelectedItems[0].Index >= lvMenuLayout.Items.Count - 1)
            {
                return;
            }

            ListViewItem lx = lvMenuLayout.SelectedItems[0];
            int i = lx.Index;
            lx.Remove();
            lvMenuLayout.Items.Insert(i + 1, lx);
            lx.EnsureVisible();
        }

        private void lvMenuLayout_DoubleClick(object sender, EventArgs e)
        {
            if (lvMenuLayout.SelectedItems.Count != 1)
            {
                MessageBox.Show(@"You must select an item from the list to perform that action.", @"Options",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string result;

            ActionCommand ac = (ActionCommand) lvMenuLayout.SelectedItems[0].Tag;

            // The title is shown with newlines escaped. An entered backslash-n pair is turned back
            // into a newline for storage, while the list cell keeps the escaped text as typed.
            DialogResult dlgresult = fInputBox.GetTextResult("New Menu Title", menu_textlist[ac].Replace("\n", "\\n"),
                                                             out result);

            if (dlgresult == DialogResult.OK)
            {
                menu_textlist[ac] = result.Replace("\\n", "\n");
                lvMenuLayout.SelectedItems[0].SubItems[1].Text = result;
            }
        }

        private void lvMenuLayout_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Both carriage return and line feed are accepted as Enter and open the same title
            // edit as a double-click.
            if (e.KeyChar == '\n' || e.KeyChar == '\r')
            {
                lvMenuLayout_DoubleClick(sender, e);
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            int totalchecked = 0;
            foreach (ListViewItem lx in lvMenuLayout.Items)
            {
                if (lx.Checked)
                {
                    totalchecked++;
                }
            }
            // The dialog stays open unless at least two menu rows are checked, because fewer would
            // save an order with fewer than two entries.
            if (totalchecked < 2)
            {
                MessageBox.Show(@"You must select 2 or more menu items within the menu layout area", @"Options", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // Closing raises fOptions_FormClosed, which saves because m_cancel is still false.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdGamepadAssign_Click(object sender, EventArgs e)
        {
            if (m_activejoy == null)
            {
                MessageBox.Show(@"There are no active joysticks on the system.", @"Options", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            if (lvGamepadBindList.SelectedItems.Count != 1)
            {
                MessageBox.Show(@"You must select an item from the list to perform that action.", @"Options",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ListViewItem lastitem = lvGamepadBindList.SelectedItems[0];

            Int32 btn;

            // fAssignButton returns a zero-based button index, stored as is and shown one higher.
            DialogResult dlgresult = fAssignButton.GetButton(this, m_activejoy, out btn);

            if (dlgresult == DialogResult.OK)
            {
                forwardbindlist[(ActionCommand) lastitem.Tag] = btn;
                lastitem.SubItems[1].Text = @"Button " + (btn + 1);
            }
        }

        private void cmdGamepadUnassign_Click(object sender, EventArgs e)
        {
            if (lvGamepadBindList.SelectedItems.Count != 1)
            {
                MessageBox.Show(@"You must select an item from the list to perform that action.", @"Options",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ListViewItem lastitem = lvGamepadBindList.SelectedItems[0];

            // -1 marks the action as unassigned, the same value LoadConfig uses as its default.
            forwardbindlist[(ActionCommand) lastitem.Tag] = -1;
            lastitem.SubItems[1].Text = @"(unassigned)";
        }

        #region Designer

        /// <summary>
        /// Holds designer components such as the context menu; they are disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox gWindowList;
        private ListView lvWindowList;
        private GroupBox groupBox2;
        private ColumnHeader lvcHwnd;
        private ColumnHeader lvcClassName;
        private RadioButton rDetectManually;
        private TextBox txtPollInterval;
        private Label label1;
        private RadioButton rDetectPoll;
        private Label label2;
        private Label label4;
        private Label label3;
        private ComboBox lstJoysticks;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblCurrentJoystick;
        private GroupBox groupBox3;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button cmdOK;
        private Button cmdCancel;

        private GroupBox gMagnifierOptions;
        private TableLayoutPanel tableLayoutPanel3;
        private TextBox txtMagInterval;
        private Label label9;
        private ColumnHeader lvcFlags;
        private ColumnHeader lvcCurrent;

        /// <summary>
        /// Source of Config, the window list, the current window, the joysticks and the active
        /// joystick.
        /// </summary>
        private fMonitor m_parent;
        /// <summary>
        /// Pad chosen in this dialog. It can differ from the parent's ActiveJoystick until
        /// SaveConfig hands it over.
        /// </summary>
        private Joystick m_activejoy;
        private ContextMenuStrip mnuWindowActions;
        private ToolStripMenuItem miToggleAllowState;
        private RadioButton rDetectOnSwitch;

        /// <summary>
        /// Control that last gained focus through control_focus; joystick_ButtonPressDown treats it
        /// as a ComboBox.
        /// </summary>
        private object m_focusedcontrol;

        /// <summary>
        /// Set only by cmdCancel_Click; when true, fOptions_FormClosed skips SaveConfig.
        /// </summary>
        private bool m_cancel;

        /// <summary>
        /// Detection mode saved as "gathermode": 0 manual, 1 poll, 2 on window switch.
        /// </summary>
        private int m_gathermode;
        private Label lblVersionText;
        private TabControl tabOptions;
        private TabPage tpGeneral;
        private TabPage tpGamepad;
        private TabPage tpMenu;
        private GroupBox grpGamePad;
        private GroupBox groupBox1;
        private ListView lvMenuLayout;
        private ToolStrip tbMenuLayout;
        private ColumnHeader chTitle;
        private Label label13;
        private GroupBox groupBox4;
        private TableLayoutPanel tableLayoutPanel4;
        private Button cmdMenuBackgroundColor;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private Button cmdMenuBaseColor;
        private Button cmdMenuSelectorColor;
        private Button cmdMenuTextColor;
        private Label label18;
        private NumericUpDown udMenuOpacity;
        private GroupBox groupBox5;
        private TableLayoutPanel tableLayoutPanel5;
        private CheckBox chkMenuPlayAudio;
        private Label label19;
        private ColumnHeader chAction;
        private ColorDialog ccColor;
        private ListView lvGamepadBindList;
        private ColumnHeader chBindAction;
        private ColumnHeader chBindButton;
        private NumericUpDown udMenuSensitivity;
        private Label label20;
        private NumericUpDown udMenuDrawRate;
        private ToolStripButton tbbMenuLayoutUp;
        private ToolStripButton tbbMenuLayoutDown;
        private FlowLayoutPanel flowLayoutPanel2;
        private Button cmdGamepadAssign;
        private Button cmdGamepadUnassign;

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called with disposing true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///   Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (fOptions));
            gWindowList = new GroupBox();
            lvWindowList = new ListView();
            lvcHwnd = new ColumnHeader();
            lvcClassName = new ColumnHeader();
            lvcFlags = new ColumnHeader();
            lvcCurrent = new ColumnHeader();
            mnuWindowActions = new ContextMenuStrip(components);
            miToggleAllowState = new ToolStripMenuItem();
            groupBox2 = new GroupBox();
            rDetectOnSwitch = new RadioButton();
            label2 = new Label();
            txtPollInterval = new TextBox();
            label1 = new Label();
            rDetectPoll = new RadioButton();
            rDetectManually = new RadioButton();
            tableLayoutPanel2 = new TableLayoutPanel();
            label3 = new Label();
            label4 = new Label();
            lstJoysticks = new ComboBox();
            lblCurrentJoystick = new Label();
            groupBox3 = new GroupBox();
            lvGamepadBindList = new ListView();
            chBindAction = new ColumnHeader();
            chBindButton = new ColumnHeader();
            flowLayoutPanel2 = new FlowLayoutPanel();
            cmdGamepadAssign = new Button();
            cmdGamepadUnassign = new Button();
            flowLayoutPanel1 = new FlowLayoutPanel();
            cmdOK = new Button();
            cmdCancel = new Button();
            lblVersionText = new Label();
            gMagnifierOptions = new GroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            txtMagInterval = new TextBox();
            label9 = new Label();
            tabOptions = new TabControl();
            tpGeneral = new TabPage();
            tpGamepad = new TabPage();
            grpGamePad = new GroupBox();
            tpMenu = new TabPage();
            groupBox1 = new GroupBox();
            lvMenuLayout = new ListView();
            chAction = new ColumnHeader();
            chTitle = new ColumnHeader();
            tbMenuLayout = new ToolStrip();
            tbbMenuLayoutUp = new ToolStripButton();
            tbbMenuLayoutDown = new ToolStripButton();
            label13 = new Label();
            groupBox4 = new GroupBox();
            tableLayoutPanel4 = new TableLayoutPanel();
            cmdMenuBackgroundColor = new Button();
            label14 = new Label();
            label15 = new Label();
            label16 = new Label();
            label17 = new Label();
            cmdMenuBaseColor = new Button();
            cmdMenuSelectorColor = new Button();
            cmdMenuTextColor = new Button();
            label18 = new Label();
            udMenuOpacity = new NumericUpDown();
            groupBox5 = new GroupBox();
            tableLayoutPanel5 = new TableLayoutPanel();
            chkMenuPlayAudio = new CheckBox();
            label19 = new Label();
            udMenuSensitivity = new NumericUpDown();
            label20 = new Label();
            udMenuDrawRate = new NumericUpDown();
            ccColor = new ColorDialog();
            gWindowList.SuspendLayout();
            mnuWindowActions.SuspendLayout();
            groupBox2.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBox3.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            gMagnifierOptions.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tabOptions.SuspendLayout();
            tpGeneral.SuspendLayout();
            tpGamepad.SuspendLayout();
            grpGamePad.SuspendLayout();
            tpMenu.SuspendLayout();
            groupBox1.SuspendLayout();
            tbMenuLayout.SuspendLayout();
            groupBox4.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) udMenuOpacity).BeginInit();
            groupBox5.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) udMenuSensitivity).BeginInit();
            ((System.ComponentModel.ISupportInitialize) udMenuDrawRate).BeginInit();
            SuspendLayout();
            // 
            // gWindowList
            // 
            gWindowList.AutoSize = true;
            gWindowList.Controls.Add(lvWindowList);
            gWindowList.Controls.Add(groupBox2);
            gWindowList.Dock = DockStyle.Fill;
            gWindowList.Location = new System.Drawing.Point(3, 3);
            gWindowList.Name = "gWindowList";
            gWindowList.Padding = new Padding(5);
            gWindowList.Size = new System.Drawing.Size(386, 344);
            gWindowList.TabIndex = 0;
            gWindowList.TabStop = false;
            gWindowList.Text = "FFXI Window List";
            // 
            // lvWindowList
            // 
            lvWindowList.Columns.AddRange(new[]
                {
                    lvcHwnd,
                    lvcClassName,
                    lvcFlags,
                    lvcCurrent
                });
            lvWindowList.ContextMenuStrip = mnuWindowActions;
            lvWindowList.Dock = DockStyle.Fill;
            lvWindowList.FullRowSelect = true;
            lvWindowList.GridLines = true;
            lvWindowList.HideSelection = false;
            lvWindowList.Location = new System.Drawing.Point(5, 18);
            lvWindowList.Name = "lvWindowList";
            lvWindowList.Size = new System.Drawing.Size(376, 203);
            lvWindowList.TabIndex = 0;
            lvWindowList.UseCompatibleStateImageBehavior = false;
            lvWindowList.View = View.Details;
            // 
            // lvcHwnd
            // 
            lvcHwnd.DisplayIndex = 1;
            lvcHwnd.Text = @"hWnd";
            lvcHwnd.Width = 66;
            // 
            // lvcClassName
            // 
            lvcClassName.DisplayIndex = 2;
            lvcClassName.Text = @"Class Name";
            lvcClassName.Width = 153;
            // 
            // lvcFlags
            // 
            lvcFlags.DisplayIndex = 3;
            lvcFlags.Text = @"Flags";
            lvcFlags.Width = 68;
            // 
            // lvcCurrent
            // 
            lvcCurrent.DisplayIndex = 0;
            lvcCurrent.Text = @"*";
            lvcCurrent.Width = 23;
            // 
            // mnuWindowActions
            // 
            mnuWindowActions.Items.AddRange(new ToolStripItem[]
                {
                    miToggleAllowState
                });
            mnuWindowActions.Name = "mnuWindowActions";
            mnuWindowActions.Size = new System.Drawing.Size(215, 26);
            // 
            // miToggleAllowState
            // 
            miToggleAllowState.Name = "miToggleAllowState";
            miToggleAllowState.Size = new System.Drawing.Size(214, 22);
            miToggleAllowState.Text = @"Allow/Deny Window Switch";
            miToggleAllowState.Click += miToggleAllowState_Click;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rDetectOnSwitch);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(txtPollInterval);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(rDetectPoll);
            groupBox2.Controls.Add(rDetectManually);
            groupBox2.Dock = DockStyle.Bottom;
            groupBox2.Location = new System.Drawing.Point(5, 221);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(376, 118);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Detection Control";
            // 
            // rDetectOnSwitch
            // 
            rDetectOnSwitch.AutoSize = true;
            rDetectOnSwitch.Location = new System.Drawing.Point(6, 91);
            rDetectOnSwitch.Name = "rDetectOnSwitch";
            rDetectOnSwitch.Size = new System.Drawing.Size(166, 17);
            rDetectOnSwitch.TabIndex = 6;
            rDetectOnSwitch.TabStop = true;
            rDetectOnSwitch.Text = @"When I switch game windows";
            rDetectOnSwitch.UseVisualStyleBackColor = true;
            rDetectOnSwitch.CheckedChanged += GatherModeChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(149, 45);
            label2.Margin = new Padding(1, 0, 1, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(69, 13);
            label2.TabIndex = 5;
            label2.Text = @"(milliseconds)";
            // 
            // txtPollInterval
            // 
            txtPollInterval.Location = new System.Drawing.Point(87, 42);
            txtPollInterval.Name = "txtPollInterval";
            txtPollInterval.Size = new System.Drawing.Size(58, 20);
            txtPollInterval.TabIndex = 3;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(22, 45);
            label1.Margin = new Padding(0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(62, 13);
            label1.TabIndex = 4;
            label1.Text = @"Poll Interval";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rDetectPoll
            // 
            rDetectPoll.AutoSize = true;
            rDetectPoll.Location = new System.Drawing.Point(6, 19);
            rDetectPoll.Name = "rDetectPoll";
            rDetectPoll.Size = new System.Drawing.Size(177, 17);
            rDetectPoll.TabIndex = 1;
            rDetectPoll.Text = @"Poll the Window List Periodically";
            rDetectPoll.UseVisualStyleBackColor = true;
            rDetectPoll.CheckedChanged += GatherModeChanged;
            // 
            // rDetectManually
            // 
            rDetectManually.AutoSize = true;
            rDetectManually.Checked = true;
            rDetectManually.Location = new System.Drawing.Point(6, 68);
            rDetectManually.Name = "rDetectManually";
            rDetectManually.Size = new System.Drawing.Size(165, 17);
            rDetectManually.TabIndex = 1;
            rDetectManually.TabStop = true;
            rDetectManually.Text = @"Only when I manually Refresh";
            rDetectManually.UseVisualStyleBackColor = true;
            rDetectManually.CheckedChanged += GatherModeChanged;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Controls.Add(label3, 0, 0);
            tableLayoutPanel2.Controls.Add(label4, 1, 0);
            tableLayoutPanel2.Controls.Add(lstJoysticks, 0, 1);
            tableLayoutPanel2.Controls.Add(lblCurrentJoystick, 1, 1);
            tableLayoutPanel2.Dock = DockStyle.Top;
            tableLayoutPanel2.Location = new System.Drawing.Point(5, 18);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.Size = new System.Drawing.Size(376, 45);
            tableLayoutPanel2.TabIndex = 5;
            // 
            // label3
            // 
            label3.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(182, 13);
            label3.TabIndex = 1;
            label3.Text = @"Perferred Gamepad";
            // 
            // label4
            // 
            label4.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(191, 5);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(182, 13);
            label4.TabIndex = 2;
            label4.Text = @"Active Gamepad";
            // 
            // lstJoysticks
            // 
            lstJoysticks.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            lstJoysticks.FormattingEnabled = true;
            lstJoysticks.Location = new System.Drawing.Point(3, 21);
            lstJoysticks.Name = "lstJoysticks";
            lstJoysticks.Size = new System.Drawing.Size(182, 21);
            lstJoysticks.TabIndex = 0;
            lstJoysticks.SelectedIndexChanged += lstJoysticks_SelectedIndexChanged;
            // 
            // lblCurrentJoystick
            // 
            lblCurrentJoystick.AutoSize = true;
            lblCurrentJoystick.BorderStyle = BorderStyle.FixedSingle;
            lblCurrentJoystick.Dock = DockStyle.Fill;
            lblCurrentJoystick.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold,
                                                              System.Drawing.GraphicsUnit.Point, ((Byte) (0)));
            lblCurrentJoystick.Location = new System.Drawing.Point(191, 21);
            lblCurrentJoystick.Margin = new Padding(3);
            lblCurrentJoystick.Name = "lblCurrentJoystick";
            lblCurrentJoystick.Size = new System.Drawing.Size(182, 21);
            lblCurrentJoystick.TabIndex = 3;
            lblCurrentJoystick.Text = @"Unknown Gamepad";
            lblCurrentJoystick.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox3
            // 
            groupBox3.AutoSize = true;
            groupBox3.Controls.Add(lvGamepadBindList);
            groupBox3.Controls.Add(flowLayoutPanel2);
            groupBox3.Dock = DockStyle.Fill;
            groupBox3.Location = new System.Drawing.Point(3, 73);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(5);
            groupBox3.Size = new System.Drawing.Size(386, 319);
            groupBox3.TabIndex = 4;
            groupBox3.TabStop = false;
            groupBox3.Text = "Actions";
            // 
            // lvGamepadBindList
            // 
            lvGamepadBindList.Columns.AddRange(new[]
                {
                    chBindAction,
                    chBindButton
                });
            lvGamepadBindList.Dock = DockStyle.Fill;
            lvGamepadBindList.FullRowSelect = true;
            lvGamepadBindList.GridLines = true;
            lvGamepadBindList.HideSelection = false;
            lvGamepadBindList.Location = new System.Drawing.Point(5, 18);
            lvGamepadBindList.Name = "lvGamepadBindList";
            lvGamepadBindList.Size = new System.Drawing.Size(376, 267);
            lvGamepadBindList.TabIndex = 4;
            lvGamepadBindList.UseCompatibleStateImageBehavior = false;
            lvGamepadBindList.View = View.Details;
            // 
            // chBindAction
            // 
            chBindAction.Text = @"Action";
            chBindAction.Width = 238;
            // 
            // chBindButton
            // 
            chBindButton.Text = @"Button";
            chBindButton.Width = 108;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.AutoSize = true;
            flowLayoutPanel2.Controls.Add(cmdGamepadAssign);
            flowLayoutPanel2.Controls.Add(cmdGamepadUnassign);
            flowLayoutPanel2.Dock = DockStyle.Bottom;
            flowLayoutPanel2.Location = new System.Drawing.Point(5, 285);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.RightToLeft = RightToLeft.Yes;
            flowLayoutPanel2.Size = new System.Drawing.Size(376, 29);
            flowLayoutPanel2.TabIndex = 6;
            // 
            // cmdGamepadAssign
            // 
            cmdGamepadAssign.Location = new System.Drawing.Point(298, 3);
            cmdGamepadAssign.Name = "cmdGamepadAssign";
            cmdGamepadAssign.Size = new System.Drawing.Size(75, 23);
            cmdGamepadAssign.TabIndex = 5;
            cmdGamepadAssign.Text = @"Assign...";
            cmdGamepadAssign.UseVisualStyleBackColor = true;
            cmdGamepadAssign.Click += cmdGamepadAssign_Click;
            // 
            // cmdGamepadUnassign
            // 
            cmdGamepadUnassign.Location = new System.Drawing.Point(217, 3);
            cmdGamepadUnassign.Name = "cmdGamepadUnassign";
            cmdGamepadUnassign.Size = new System.Drawing.Size(75, 23);
            cmdGamepadUnassign.TabIndex = 6;
            cmdGamepadUnassign.Text = @"Unassign";
            cmdGamepadUnassign.UseVisualStyleBackColor = true;
            cmdGamepadUnassign.Click += cmdGamepadUnassign_Click;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(cmdOK);
            flowLayoutPanel1.Controls.Add(cmdCancel);
            flowLayoutPanel1.Controls.Add(lblVersionText);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new System.Drawing.Point(5, 422);
            flowLayoutPanel1.Margin = new Padding(0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(400, 29);
            flowLayoutPanel1.TabIndex = 2;
            // 
            // cmdOK
            // 
            cmdOK.Location = new System.Drawing.Point(322, 3);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(75, 23);
            cmdOK.TabIndex = 0;
            cmdOK.Text = @"&Ok";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.Location = new System.Drawing.Point(241, 3);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(75, 23);
            cmdCancel.TabIndex = 1;
            cmdCancel.Text = @"&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // lblVersionText
            // 
            lblVersionText.Anchor = AnchorStyles.Left;
            lblVersionText.AutoSize = true;
            flowLayoutPanel1.SetFlowBreak(lblVersionText, true);
            lblVersionText.Location = new System.Drawing.Point(103, 8);
            lblVersionText.Name = "lblVersionText";
            lblVersionText.Size = new System.Drawing.Size(132, 13);
            lblVersionText.TabIndex = 2;
            lblVersionText.Text = @"FFXI Switch Monitor vx.x.x";
            lblVersionText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gMagnifierOptions
            // 
            gMagnifierOptions.AutoSize = true;
            gMagnifierOptions.Controls.Add(tableLayoutPanel3);
            gMagnifierOptions.Dock = DockStyle.Bottom;
            gMagnifierOptions.Location = new System.Drawing.Point(3, 347);
            gMagnifierOptions.Name = "gMagnifierOptions";
            gMagnifierOptions.Size = new System.Drawing.Size(386, 45);
            gMagnifierOptions.TabIndex = 3;
            gMagnifierOptions.TabStop = false;
            gMagnifierOptions.Text = @"Magnification";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(txtMagInterval, 1, 0);
            tableLayoutPanel3.Controls.Add(label9, 0, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.Size = new System.Drawing.Size(380, 26);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // txtMagInterval
            // 
            txtMagInterval.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            txtMagInterval.Location = new System.Drawing.Point(101, 3);
            txtMagInterval.Name = "txtMagInterval";
            txtMagInterval.Size = new System.Drawing.Size(276, 20);
            txtMagInterval.TabIndex = 1;
            // 
            // label9
            // 
            label9.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(3, 6);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(92, 13);
            label9.TabIndex = 0;
            label9.Text = @"Refresh Rate (ms)";
            // 
            // tabOptions
            // 
            tabOptions.Controls.Add(tpGeneral);
            tabOptions.Controls.Add(tpGamepad);
            tabOptions.Controls.Add(tpMenu);
            tabOptions.Dock = DockStyle.Fill;
            tabOptions.Location = new System.Drawing.Point(5, 5);
            tabOptions.Name = "tabOptions";
            tabOptions.SelectedIndex = 0;
            tabOptions.Size = new System.Drawing.Size(400, 417);
            tabOptions.TabIndex = 4;
            // 
            // tpGeneral
            // 
            tpGeneral.Controls.Add(gWindowList);
            tpGeneral.Controls.Add(gMagnifierOptions);
            tpGeneral.Location = new System.Drawing.Point(4, 22);
            tpGeneral.Name = "tpGeneral";
            tpGeneral.Padding = new Padding(3);
            tpGeneral.Size = new System.Drawing.Size(392, 395);
            tpGeneral.TabIndex = 0;
            tpGeneral.Text = @"General";
            tpGeneral.UseVisualStyleBackColor = true;
            // 
            // tpGamepad
            // 
            tpGamepad.Controls.Add(groupBox3);
            tpGamepad.Controls.Add(grpGamePad);
            tpGamepad.Location = new System.Drawing.Point(4, 22);
            tpGamepad.Name = "tpGamepad";
            tpGamepad.Padding = new Padding(3);
            tpGamepad.Size = new System.Drawing.Size(392, 395);
            tpGamepad.TabIndex = 1;
            tpGamepad.Text = @"Gamepad";
            tpGamepad.UseVisualStyleBackColor = true;
            // 
            // grpGamePad
            // 
            grpGamePad.Controls.Add(tableLayoutPanel2);
            grpGamePad.Dock = DockStyle.Top;
            grpGamePad.Location = new System.Drawing.Point(3, 3);
            grpGamePad.Name = "grpGamePad";
            grpGamePad.Padding = new Padding(5);
            grpGamePad.Size = new System.Drawing.Size(386, 70);
            grpGamePad.TabIndex = 1;
            grpGamePad.TabStop = false;
            grpGamePad.Text = @"GamePad";
            // 
            // tpMenu
            // 
            tpMenu.Controls.Add(groupBox1);
            tpMenu.Controls.Add(groupBox4);
            tpMenu.Controls.Add(groupBox5);
            tpMenu.Location = new System.Drawing.Point(4, 22);
            tpMenu.Name = "tpMenu";
            tpMenu.Padding = new Padding(3);
            tpMenu.Size = new System.Drawing.Size(392, 391);
            tpMenu.TabIndex = 2;
            tpMenu.Text = @"Menu";
            tpMenu.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lvMenuLayout);
            groupBox1.Controls.Add(tbMenuLayout);
            groupBox1.Controls.Add(label13);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(386, 145);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = @"Layout";
            // 
            // lvMenuLayout
            // 
            lvMenuLayout.CheckBoxes = true;
            lvMenuLayout.Columns.AddRange(new[]
                {
                    chAction,
                    chTitle
                });
            lvMenuLayout.Dock = DockStyle.Fill;
            lvMenuLayout.FullRowSelect = true;
            lvMenuLayout.GridLines = true;
            lvMenuLayout.HideSelection = false;
            lvMenuLayout.Location = new System.Drawing.Point(3, 16);
            lvMenuLayout.MultiSelect = false;
            lvMenuLayout.Name = "lvMenuLayout";
            lvMenuLayout.Size = new System.Drawing.Size(357, 74);
            lvMenuLayout.TabIndex = 0;
            lvMenuLayout.UseCompatibleStateImageBehavior = false;
            lvMenuLayout.View = View.Details;
            lvMenuLayout.DoubleClick += lvMenuLayout_DoubleClick;
            lvMenuLayout.KeyPress += lvMenuLayout_KeyPress;
            // 
            // chAction
            // 
            chAction.Text = @"Action";
            chAction.Width = 149;
            // 
            // chTitle
            // 
            chTitle.Text = @"Title";
            chTitle.Width = 180;
            // 
            // tbMenuLayout
            // 
            tbMenuLayout.Dock = DockStyle.Right;
            tbMenuLayout.GripStyle = ToolStripGripStyle.Hidden;
            tbMenuLayout.Items.AddRange(new ToolStripItem[]
                {
                    tbbMenuLayoutUp,
                    tbbMenuLayoutDown
                });
            tbMenuLayout.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            tbMenuLayout.Location = new System.Drawing.Point(360, 16);
            tbMenuLayout.Name = "tbMenuLayout";
            tbMenuLayout.Padding = new Padding(0);
            tbMenuLayout.Size = new System.Drawing.Size(23, 74);
            tbMenuLayout.TabIndex = 2;
            tbMenuLayout.Text = @"toolStrip1";
            // 
            // tbbMenuLayoutUp
            // 
            tbbMenuLayoutUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbbMenuLayoutUp.Image = Properties.Resources.arrowup;
            tbbMenuLayoutUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbbMenuLayoutUp.Name = "tbbMenuLayoutUp";
            tbbMenuLayoutUp.Size = new System.Drawing.Size(22, 20);
            tbbMenuLayoutUp.Text = @"Prioritize Higher";
            tbbMenuLayoutUp.Click += tbbMenuLayoutUp_Click;
            // 
            // tbbMenuLayoutDown
            // 
            tbbMenuLayoutDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tbbMenuLayoutDown.Image = Properties.Resources.arrowdown;
            tbbMenuLayoutDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            tbbMenuLayoutDown.Name = "tbbMenuLayoutDown";
            tbbMenuLayoutDown.Size = new System.Drawing.Size(22, 20);
            tbbMenuLayoutDown.Text = @"Prioritize Lower";
            tbbMenuLayoutDown.Click += tbbMenuLayoutDown_Click;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Dock = DockStyle.Bottom;
            label13.Location = new System.Drawing.Point(3, 90);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(352, 52);
            label13.TabIndex = 3;
            label13.Text =
                "Text Tokens:\r\n%magstate% - Displays Hide or Show based on active magnifier windows.\r\n%curset% - The name of the current magnifier set\r\n%nextset% - The name of the next magnifier set in the cycle list";
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(tableLayoutPanel4);
            groupBox4.Dock = DockStyle.Bottom;
            groupBox4.Location = new System.Drawing.Point(3, 148);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(386, 145);
            groupBox4.TabIndex = 2;
            groupBox4.TabStop = false;
            groupBox4.Text = @"Appearance";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 56F));
            tableLayoutPanel4.Controls.Add(cmdMenuBackgroundColor, 1, 0);
            tableLayoutPanel4.Controls.Add(label14, 0, 0);
            tableLayoutPanel4.Controls.Add(label15, 0, 1);
            tableLayoutPanel4.Controls.Add(label16, 0, 2);
            tableLayoutPanel4.Controls.Add(label17, 0, 3);
            tableLayoutPanel4.Controls.Add(cmdMenuBaseColor, 1, 1);
            tableLayoutPanel4.Controls.Add(cmdMenuSelectorColor, 1, 2);
            tableLayoutPanel4.Controls.Add(cmdMenuTextColor, 1, 3);
            tableLayoutPanel4.Controls.Add(label18, 0, 4);
            tableLayoutPanel4.Controls.Add(udMenuOpacity, 1, 4);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 6;
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.Size = new System.Drawing.Size(380, 126);
            tableLayoutPanel4.TabIndex = 2;
            // 
            // cmdMenuBackgroundColor
            // 
            cmdMenuBackgroundColor.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            cmdMenuBackgroundColor.BackColor = System.Drawing.Color.Black;
            cmdMenuBackgroundColor.Location = new System.Drawing.Point(325, 1);
            cmdMenuBackgroundColor.Margin = new Padding(1);
            cmdMenuBackgroundColor.Name = "cmdMenuBackgroundColor";
            cmdMenuBackgroundColor.Size = new System.Drawing.Size(54, 23);
            cmdMenuBackgroundColor.TabIndex = 0;
            cmdMenuBackgroundColor.UseVisualStyleBackColor = false;
            cmdMenuBackgroundColor.Click += cmdMenuBackgroundColor_Click;
            // 
            // label14
            // 
            label14.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(3, 6);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(318, 13);
            label14.TabIndex = 1;
            label14.Text = @"Background Color";
            // 
            // label15
            // 
            label15.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(3, 31);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(318, 13);
            label15.TabIndex = 2;
            label15.Text = @"Base Color";
            // 
            // label16
            // 
            label16.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(3, 56);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(318, 13);
            label16.TabIndex = 3;
            label16.Text = @"Selector Color";
            // 
            // label17
            // 
            label17.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(3, 81);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(318, 13);
            label17.TabIndex = 4;
            label17.Text = @"Text Color";
            // 
            // cmdMenuBaseColor
            // 
            cmdMenuBaseColor.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            cmdMenuBaseColor.BackColor = System.Drawing.Color.Black;
            cmdMenuBaseColor.Location = new System.Drawing.Point(325, 26);
            cmdMenuBaseColor.Margin = new Padding(1);
            cmdMenuBaseColor.Name = "cmdMenuBaseColor";
            cmdMenuBaseColor.Size = new System.Drawing.Size(54, 23);
            cmdMenuBaseColor.TabIndex = 5;
            cmdMenuBaseColor.UseVisualStyleBackColor = false;
            cmdMenuBaseColor.Click += cmdMenuBaseColor_Click;
            // 
            // cmdMenuSelectorColor
            // 
            cmdMenuSelectorColor.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            cmdMenuSelectorColor.BackColor = System.Drawing.Color.Black;
            cmdMenuSelectorColor.Location = new System.Drawing.Point(325, 51);
            cmdMenuSelectorColor.Margin = new Padding(1);
            cmdMenuSelectorColor.Name = "cmdMenuSelectorColor";
            cmdMenuSelectorColor.Size = new System.Drawing.Size(54, 23);
            cmdMenuSelectorColor.TabIndex = 6;
            cmdMenuSelectorColor.UseVisualStyleBackColor = false;
            cmdMenuSelectorColor.Click += cmdMenuSelectorColor_Click;
            // 
            // cmdMenuTextColor
            // 
            cmdMenuTextColor.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            cmdMenuTextColor.BackColor = System.Drawing.Color.Black;
            cmdMenuTextColor.Location = new System.Drawing.Point(325, 76);
            cmdMenuTextColor.Margin = new Padding(1);
            cmdMenuTextColor.Name = "cmdMenuTextColor";
            cmdMenuTextColor.Size = new System.Drawing.Size(54, 23);
            cmdMenuTextColor.TabIndex = 7;
            cmdMenuTextColor.UseVisualStyleBackColor = false;
            cmdMenuTextColor.Click += cmdMenuTextColor_Click;
            // 
            // label18
            // 
            label18.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(3, 106);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(318, 13);
            label18.TabIndex = 8;
            label18.Text = @"Opacity";
            // 
            // udMenuOpacity
            // 
            udMenuOpacity.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            udMenuOpacity.Location = new System.Drawing.Point(327, 103);
            udMenuOpacity.Name = "udMenuOpacity";
            udMenuOpacity.Size = new System.Drawing.Size(50, 20);
            udMenuOpacity.TabIndex = 9;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(tableLayoutPanel5);
            groupBox5.Dock = DockStyle.Bottom;
            groupBox5.Location = new System.Drawing.Point(3, 293);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(386, 95);
            groupBox5.TabIndex = 3;
            groupBox5.TabStop = false;
            groupBox5.Text = @"Behavior";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 2;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 56F));
            tableLayoutPanel5.Controls.Add(chkMenuPlayAudio, 0, 0);
            tableLayoutPanel5.Controls.Add(label19, 0, 1);
            tableLayoutPanel5.Controls.Add(udMenuSensitivity, 1, 1);
            tableLayoutPanel5.Controls.Add(label20, 0, 2);
            tableLayoutPanel5.Controls.Add(udMenuDrawRate, 1, 2);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 4;
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel5.Size = new System.Drawing.Size(380, 76);
            tableLayoutPanel5.TabIndex = 0;
            // 
            // chkMenuPlayAudio
            // 
            chkMenuPlayAudio.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            chkMenuPlayAudio.AutoSize = true;
            tableLayoutPanel5.SetColumnSpan(chkMenuPlayAudio, 2);
            chkMenuPlayAudio.Location = new System.Drawing.Point(3, 3);
            chkMenuPlayAudio.Name = "chkMenuPlayAudio";
            chkMenuPlayAudio.Size = new System.Drawing.Size(374, 17);
            chkMenuPlayAudio.TabIndex = 0;
            chkMenuPlayAudio.Text = @"Play confirmation sound when menu item selected";
            chkMenuPlayAudio.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            label19.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(3, 29);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(318, 13);
            label19.TabIndex = 1;
            label19.Text = @"Analog Sensitivity (Distance from center; Up to 30k)";
            // 
            // udMenuSensitivity
            // 
            udMenuSensitivity.Increment = new decimal(new[]
                {
                    500,
                    0,
                    0,
                    0
                });
            udMenuSensitivity.Location = new System.Drawing.Point(327, 26);
            udMenuSensitivity.Maximum = new decimal(new[]
                {
                    30000,
                    0,
                    0,
                    0
                });
            udMenuSensitivity.Minimum = new decimal(new[]
                {
                    1,
                    0,
                    0,
                    0
                });
            udMenuSensitivity.Name = "udMenuSensitivity";
            udMenuSensitivity.Size = new System.Drawing.Size(50, 20);
            udMenuSensitivity.TabIndex = 2;
            udMenuSensitivity.Value = new decimal(new[]
                {
                    1,
                    0,
                    0,
                    0
                });
            // 
            // label20
            // 
            label20.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(3, 55);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(318, 13);
            label20.TabIndex = 3;
            label20.Text = @"Draw Rate (ms)";
            // 
            // udMenuDrawRate
            // 
            udMenuDrawRate.Anchor = ((AnchorStyles) ((AnchorStyles.Left | AnchorStyles.Right)));
            udMenuDrawRate.Increment = new decimal(new[]
                {
                    50,
                    0,
                    0,
                    0
                });
            udMenuDrawRate.Location = new System.Drawing.Point(327, 52);
            udMenuDrawRate.Minimum = new decimal(new[]
                {
                    1,
                    0,
                    0,
                    0
                });
            udMenuDrawRate.Name = "udMenuDrawRate";
            udMenuDrawRate.Size = new System.Drawing.Size(50, 20);
            udMenuDrawRate.TabIndex = 4;
            udMenuDrawRate.Value = new decimal(new[]
                {
                    1,
                    0,
                    0,
                    0
                });
            // 
            // ccColor
            // 
            ccColor.FullOpen = true;
            // 
            // fOptions
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(410, 456);
            Controls.Add(tabOptions);
            Controls.Add(flowLayoutPanel1);
            Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            MinimumSize = new System.Drawing.Size(315, 485);
            Name = "fOptions";
            Padding = new Padding(5);
            StartPosition = FormStartPosition.CenterScreen;
            Text = @"Options";
            FormClosed += fOptions_FormClosed;
            Load += fOptions_Load;
            gWindowList.ResumeLayout(false);
            mnuWindowActions.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            gMagnifierOptions.ResumeLayout(false);
            gMagnifierOptions.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            tabOptions.ResumeLayout(false);
            tpGeneral.ResumeLayout(false);
            tpGeneral.PerformLayout();
            tpGamepad.ResumeLayout(false);
            tpGamepad.PerformLayout();
            grpGamePad.ResumeLayout(false);
            tpMenu.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tbMenuLayout.ResumeLayout(false);
            tbMenuLayout.PerformLayout();
            groupBox4.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) udMenuOpacity).EndInit();
            groupBox5.ResumeLayout(false);
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) udMenuSensitivity).EndInit();
            ((System.ComponentModel.ISupportInitialize) udMenuDrawRate).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
