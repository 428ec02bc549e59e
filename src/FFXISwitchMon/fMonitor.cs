/*
 * Runs the tray application: at start it loads the settings, binds pad buttons to commands, picks
 * a pad, gathers the game windows and loads the magnifier sets. Presses on the active pad go
 * through BindList to ExecuteCommand, which cycles or maximizes game windows, toggles or cycles
 * magnifiers, or opens the pad menu. The window list is rebuilt by enumerating top-level windows
 * by class name: on demand, on a timer, or before each switch, depending on the gathermode
 * setting. Other forms follow changes through the window events and OptionsUpdated.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Joy;

namespace FFXISwitchMon {
    /// <summary>
    /// Hidden main form. It owns the settings, the gamepads, the list of game windows and the
    /// magnifier sets, and shows the tray icon whose menu drives them.
    /// </summary>
    public class fMonitor : Form {
        /// <summary>
        /// Compared exactly, case included, with each top-level window's class name.
        /// </summary>
        private const string GAMECLASS = "FFXiClass";

        private Options m_config;
        private MagSets m_magsets;
        private Joysticks m_joysticks;
        private Joystick m_activejoy;
        private Dictionary<int, ActionCommand> m_bindlist;
        private List<FFXIWindow> m_windowlist;
        private FFXIWindow m_currentwindow;
        /// <summary>
        /// Kept in a field so the same delegate is passed to every EnumWindows call and cannot be
        /// collected during one.
        /// </summary>
        private EnumWindowCallBack m_enumcallback;
        /// <summary>
        /// May hold a closed, disposed menu; ExecuteCommand checks IsDisposed.
        /// </summary>
        private fMenu m_menu;
        /// <summary>
        /// Non-null only while the Options dialog is open; bound commands are ignored then.
        /// </summary>
        private fOptions m_options;

        public event windowevent WindowAdded;
        public event windowevent WindowRemoved;
        public event windowevent WindowChanged;
        public event genericevent OptionsUpdated;

        private System.ComponentModel.IContainer components;
        private NotifyIcon niTray;
        private ContextMenuStrip mTray;
        private ToolStripMenuItem miOptions;
        private ToolStripMenuItem miRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miNewMagnifier;
        private ToolStripMenuItem miMagSets;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem miExit;
        private Timer tGather;

        public fMonitor() {
            InitializeComponent();

            m_config = new Options();
            m_windowlist = new List<FFXIWindow>();
            m_enumcallback = new EnumWindowCallBack(this.EnumWindow);
            m_joysticks = new Joysticks();
            LoadBindList();

            // The pad used last, else the first one attached.
            Joystick joy = m_joysticks.FindJoystick(m_config.GetValue<Guid>("lastjoy", Guid.Empty));
            ActiveJoystick = (joy != null) ? joy : m_joysticks[0];

            RefreshWindowList();
            SetGatherMode();

            m_magsets = new MagSets(this, m_config);
            // Sets loaded by the constructor get the window-creating handler here; sets created
            // later get it through SetCreated.
            foreach (KeyValuePair<string, MagSet> item in m_magsets) {
                item.Value.StateCreated += new MagnifierStateCallback(this.MagSet_StateCreated);
            }
            m_magsets.SetCreated += new MagnifierSetCallback(this.m_magsets_SetCreated);
            BuildSetMenu();
        }

        public Options Config {
            get { return m_config; }
        }

        public MagSets MagManager {
            get { return m_magsets; }
        }

        public Joysticks Joysticks {
            get { return m_joysticks; }
        }

        /// <summary>
        /// The pad whose buttons run commands. Setting it moves the button subscription and the
        /// acquisition from the old pad to the new one.
        /// </summary>
        public Joystick ActiveJoystick {
            get { return m_activejoy; }
            // The old pad is unsubscribed and released first so its presses stop running commands.
            // Setting null leaves no pad active.
            set {
                if (m_activejoy != null) {
                    m_activejoy.ButtonPressDown -= new ButtonPressCallback(this.m_activejoy_ButtonPressDown);
                    m_activejoy.Unacquire();
                }
                m_activejoy = value;
                if (m_activejoy != null) {
                    m_activejoy.ButtonPressDown += new ButtonPressCallback(this.m_activejoy_ButtonPressDown);
                    m_activejoy.Acquire();
                }
            }
        }

        /// <summary>
        /// Button id to the command it runs.
        /// </summary>
        public Dictionary<int, ActionCommand> BindList {
            get { return m_bindlist; }
        }

        public FFXIWindow CurrentWindow {
            get { return m_currentwindow; }
        }

        public List<FFXIWindow> WindowList {
            get { return m_windowlist; }
        }

        /// <summary>
        /// Commands without a case do nothing.
        /// </summary>
        public void ExecuteCommand(ActionCommand command) {
            switch (command) {
                case ActionCommand.ActivateNext:
                    ActivateWindow(1);
                    break;
                case ActionCommand.ActivatePrev:
                    ActivateWindow(-1);
                    break;
                case ActionCommand.ToggleZoom:
                    if (m_currentwindow != null) {
                        // A maximized window is restored; any other is maximized.
                        WinAPI.ShowWindow(m_currentwindow.hwnd, WinAPI.IsZoomed(m_currentwindow.hwnd) ? WinAPI.SW_RESTORE : WinAPI.SW_MAXIMIZE);
                    }
                    break;
                case ActionCommand.ToggleMagnifiers:
                    // One button toggles: if any magnifier is open all close, otherwise all open.
                    if (m_magsets.AnyOpen()) {
                        m_magsets.CloseAll();
                    } else {
                        m_magsets.OpenAll();
                    }
                    break;
                case ActionCommand.CycleSets:
                    m_magsets.ActivateNextSet();
                    break;
                case ActionCommand.OpenMenu:
                    // A second press closes the open menu. A modeless form is disposed when
                    // closed, so IsDisposed shows a new one is needed. Without an active pad no
                    // menu opens.
                    if (m_menu != null && !m_menu.IsDisposed) {
                        m_menu.Close();
                    } else if (m_activejoy != null) {
                        m_menu = new fMenu(this, m_activejoy);
                        m_menu.Show();
                    }
                    break;
            }
        }

        /// <summary>
        /// Marks every known window, keeps those still found and appends new ones, then drops the
        /// windows that were not found again.
        /// </summary>
        private void RefreshWindowList() {
            // Marks every window; the enumeration clears the mark on those still present.
            foreach (FFXIWindow window in m_windowlist) {
                window.dirty = true;
            }

            WinAPI.EnumWindows(m_enumcallback, 0);

            // Loops over a copy so removing from the list is allowed.
            foreach (FFXIWindow window in m_windowlist.ToArray()) {
                if (window.dirty) {
                    m_windowlist.Remove(window);
                    // Clearing the current window makes the next switch start from an end of the
                    // list.
                    if (m_currentwindow == window) {
                        m_currentwindow = null;
                    }
                    if (WindowRemoved != null) {
                        WindowRemoved(window);
                    }
                }
            }
        }

        private bool EnumWindow(IntPtr hwnd, int lParam) {
            StringBuilder classname = new StringBuilder(256);
            // Buffer of 256 characters; longer class names come back truncated.
            WinAPI.GetClassName(hwnd, classname, classname.Capacity);

            if (classname.ToString() == GAMECLASS) {
                // Matched by handle, so a window found again keeps its object and its
                // unallowactivate flag.
                FFXIWindow window = m_windowlist.Find(delegate(FFXIWindow w) { return w.hwnd == hwnd; });
                if (window != null) {
                    window.dirty = false;
                } else {
                    window = new FFXIWindow();
                    window.hwnd = hwnd;
                    window.classname = classname.ToString();
                    m_windowlist.Add(window);
                    if (WindowAdded != null) {
                        WindowAdded(window);
                    }
                }
            }
            // Returning true keeps the enumeration going through every top-level window.
            return true;
        }

        /// <summary>
        /// Brings the next allowed window after the current one (direction 1) or before it
        /// (direction -1) to the foreground, wrapping around the list.
        /// </summary>
        private void ActivateWindow(int direction) {
            // Mode 2 refreshes right before each switch.
            if (m_config.GetValue<int>("gathermode", 0) == 2) {
                RefreshWindowList();
            }

            int count = m_windowlist.Count;
            int start = m_windowlist.IndexOf(m_currentwindow);
            // With no current window, start is -1, so stepping forward lands on index 0; stepping
            // back starts from count so the first step lands on the last window.
            if (start < 0 && direction < 0) {
                start = count;
            }

            // i runs to count, so every window is tried once, the current one last; an empty list
            // skips the loop, so the modulo never divides by zero.
            for (int i = 1; i <= count; i++) {
                // Adding count before the second modulo keeps the index non-negative: with 3
                // windows, start 0 and direction -1, (-1 % 3 + 3) % 3 = 2.
                FFXIWindow window = m_windowlist[((start + direction * i) % count + count) % count];
                // Skipped windows are never activated; if all are skipped, nothing changes.
                if (!window.unallowactivate) {
                    WinAPI.SetForegroundWindow(window.hwnd);
                    m_currentwindow = window;
                    if (WindowChanged != null) {
                        WindowChanged(window);
                    }
                    return;
                }
            }
        }

        private void LoadBindList() {
            // Rebuilt from scratch so cleared binds vanish. When two settings name the same
            // button, the later AddBind wins, so OpenMenu overrides the others. By default only
            // button 5, bound to OpenMenu, is set.
            m_bindlist = new Dictionary<int, ActionCommand>();
            AddBind(m_config.GetValue<int>("buttonflipnext", -1), ActionCommand.ActivateNext);
            AddBind(m_config.GetValue<int>("buttonflipprev", -1), ActionCommand.ActivatePrev);
            AddBind(m_config.GetValue<int>("buttonmaxtoggle", -1), ActionCommand.ToggleZoom);
            AddBind(m_config.GetValue<int>("buttonmagtoggle", -1), ActionCommand.ToggleMagnifiers);
            AddBind(m_config.GetValue<int>("buttoncycleset", -1), ActionCommand.CycleSets);
            AddBind(m_config.GetValue<int>("buttonopenmenu", 5), ActionCommand.OpenMenu);
        }

        private void AddBind(int button, ActionCommand command) {
            // A negative id means the command is unbound.
            if (button >= 0) {
                m_bindlist[button] = command;
            }
        }

        /// <summary>
        /// Mode 1 refreshes the window list on a timer; 0 and 2 leave the timer off.
        /// </summary>
        private void SetGatherMode() {
            // Disabling first means leaving mode 1 stops the timer, and re-enabling picks up a
            // changed interval.
            tGather.Enabled = false;
            if (m_config.GetValue<int>("gathermode", 0) == 1) {
                tGather.Interval = m_config.GetValue<int>("gatherinterval", 1000);
                tGather.Enabled = true;
            }
        }

        private void BuildSetMenu() {
            // Rebuilt each time the drop-down opens, so the names and check mark follow set
            // changes.
            miMagSets.DropDownItems.Clear();
            foreach (KeyValuePair<string, MagSet> item in m_magsets) {
                ToolStripMenuItem miSet = new ToolStripMenuItem(item.Key);
                miSet.Checked = (item.Value == m_magsets.ActiveSet);
                // The Tag carries the set so miSet_Click can activate it.
                miSet.Tag = item.Value;
                miSet.Click += new EventHandler(this.miSet_Click);
                miMagSets.DropDownItems.Add(miSet);
            }
            miMagSets.DropDownItems.Add(new ToolStripSeparator());
            miMagSets.DropDownItems.Add("New Set...", null, new EventHandler(this.miNewSet_Click));
            miMagSets.DropDownItems.Add("Remove Set", null, new EventHandler(this.miRemoveSet_Click));
        }

        private void m_activejoy_ButtonPressDown(Joystick Joystick, int ID) {
            // The Options dialog takes the pad's buttons while it is open.
            if (m_options == null && m_bindlist.ContainsKey(ID)) {
                ExecuteCommand(m_bindlist[ID]);
            }
        }

        private void MagSet_StateCreated(MagData state) {
            // The new magnifier gets the current game window's handle, or IntPtr.Zero when none is
            // selected.
            state.window = new fMagnifier(this, state, m_currentwindow == null ? IntPtr.Zero : m_currentwindow.hwnd);
            state.window.Show();
        }

        private void m_magsets_SetCreated(MagSet set) {
            set.StateCreated += new MagnifierStateCallback(this.MagSet_StateCreated);
        }

        private void miOptions_Click(object sender, EventArgs e) {
            // A second click while the dialog is up brings it forward instead of opening another.
            if (m_options != null) {
                m_options.Activate();
                return;
            }

            m_options = new fOptions(this);
            // Blocks until the dialog closes. The binds and gather mode are then reloaded from the
            // settings so edits apply, and OptionsUpdated lets other forms refresh.
            m_options.ShowDialog();
            m_options.Dispose();
            // Back to null, which lets pad presses run commands again.
            m_options = null;

            LoadBindList();
            SetGatherMode();
            if (OptionsUpdated != null) {
                OptionsUpdated();
            }
        }

        private void miRefresh_Click(object sender, EventArgs e) {
            RefreshWindowList();
        }

        private void miNewMagnifier_Click(object sender, EventArgs e) {
            m_magsets.OpenNext();
        }

        private void miMagSets_DropDownOpening(object sender, EventArgs e) {
            BuildSetMenu();
        }

        private void miSet_Click(object sender, EventArgs e) {
            ((MagSet)((ToolStripMenuItem)sender).Tag).Activate();
        }

        private void miNewSet_Click(object sender, EventArgs e) {
            string name;
            // Cancel or an empty name creates nothing.
            if (fInputBox.GetTextResult("New Set", "", out name) == DialogResult.OK && name != "") {
                m_magsets.CreateSet(name);
            }
        }

        private void miRemoveSet_Click(object sender, EventArgs e) {
            m_magsets.RemoveSet(m_magsets.ActiveSet);
        }

        private void miExit_Click(object sender, EventArgs e) {
            // Saves the whole settings tree with the magnifier states.
            m_magsets.Save();
            // Hidden first so the icon does not linger in the notification area after exit.
            niTray.Visible = false;
            Application.Exit();
        }

        private void tGather_Tick(object sender, EventArgs e) {
            RefreshWindowList();
        }

        /// <summary>
        /// components holds the tray icon, its menu and the timer, so they are disposed with the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is left disabled here; SetGatherMode turns it on. The form starts minimized
        /// and off the taskbar, so only the tray icon shows.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.niTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.mTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.miRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miNewMagnifier = new System.Windows.Forms.ToolStripMenuItem();
            this.miMagSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tGather = new System.Windows.Forms.Timer(this.components);
            this.mTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // niTray
            // 
            this.niTray.ContextMenuStrip = this.mTray;
            this.niTray.Icon = global::FFXISwitchMon.Properties.Resources.AppIcon;
            this.niTray.Text = "FFXI Switch Monitor";
            this.niTray.Visible = true;
            // 
            // mTray
            // 
            this.mTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOptions,
            this.miRefresh,
            this.toolStripSeparator1,
            this.miNewMagnifier,
            this.miMagSets,
            this.toolStripSeparator2,
            this.miExit});
            this.mTray.Name = "mTray";
            this.mTray.Size = new System.Drawing.Size(190, 126);
            // 
            // miOptions
            // 
            this.miOptions.Name = "miOptions";
            this.miOptions.Size = new System.Drawing.Size(189, 22);
            this.miOptions.Text = "Options...";
            this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
            // 
            // miRefresh
            // 
            this.miRefresh.Name = "miRefresh";
            this.miRefresh.Size = new System.Drawing.Size(189, 22);
            this.miRefresh.Text = "Refresh Window List";
            this.miRefresh.Click += new System.EventHandler(this.miRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // miNewMagnifier
            // 
            this.miNewMagnifier.Name = "miNewMagnifier";
            this.miNewMagnifier.Size = new System.Drawing.Size(189, 22);
            this.miNewMagnifier.Text = "New Magnifier";
            this.miNewMagnifier.Click += new System.EventHandler(this.miNewMagnifier_Click);
            // 
            // miMagSets
            // 
            this.miMagSets.Name = "miMagSets";
            this.miMagSets.Size = new System.Drawing.Size(189, 22);
            this.miMagSets.Text = "Magnifier Sets";
            this.miMagSets.DropDownOpening += new System.EventHandler(this.miMagSets_DropDownOpening);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(186, 6);
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(189, 22);
            this.miExit.Text = "Exit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // tGather
            // 
            this.tGather.Interval = 1000;
            this.tGather.Tick += new System.EventHandler(this.tGather_Tick);
            // 
            // fMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(120, 40);
            this.Name = "fMonitor";
            this.ShowInTaskbar = false;
            this.Text = "FFXI Switch Monitor";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.mTray.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
