/*
 * Keeps one named group of magnifier entries, each a MagData keyed by a string and stored as a
 * byte array in the set's own Options subkey. The constructor loads the entries, and SaveSet
 * writes back only those marked dirty. The parent MagSets switches the set on and off through
 * isActive. Activation opens the windows of entries flagged Visible, and deactivation closes every
 * created window. OpenAll, CloseAll and OpenNext do nothing while the set is inactive. Windows are
 * fMagnifier forms, built when first needed and rebuilt when missing or disposed, each given the
 * monitor's current window handle or IntPtr.Zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FFXISwitchMon {
    public class MagSet {
        /// <summary>
        /// Keyed by the config value name; Remove deletes by item.ID, so it relies on that ID
        /// matching the key.
        /// </summary>
        internal Dictionary<string, MagData> m_windows;
        internal string m_name;
        /// <summary>
        /// Subkey named after the set, opened from the parent's config in the constructor.
        /// </summary>
        internal Options m_config;
        internal MagSets m_parent;
        internal fMonitor m_monitor;

        internal bool m_active;

        public event MagnifierStateCallback StateCreated;
        public event MagnifierStateCallback StateRemoved;

        /// <summary>
        /// LoadSet's CloseAll returns at once here, since m_active is still false.
        /// </summary>
        public MagSet(string name, Options config, MagSets parent) {
            m_config = config.OpenSubKey(name);
            m_name = name;
            m_windows = new Dictionary<string, MagData>();
            m_parent = parent;
            m_monitor = parent.m_monitor;

            LoadSet();
        }

        public string Name {
            get {
                return m_name;
            }
        }

        public Dictionary<string, MagData> Windows {
            get {
                return m_windows;
            }
        }

        public bool isActive {
            get { return m_active; }
            // The flag is stored before ChangeActiveState runs, so an empty set still records its
            // new state.
            internal set {
                m_active = value;
                ChangeActiveState(m_active);
            }
        }

        /// <summary>
        /// Entries not marked dirty are not rewritten, so their stored bytes stay as last loaded or
        /// saved.
        /// </summary>
        public void SaveSet() {
            foreach (KeyValuePair<string, MagData> item in m_windows) {
                if(item.Value.isDirty) {
                    m_config[item.Value.ID] = item.Value.StateData;
                }
            }
            
            m_config.Save();
        }

        internal void LoadSet() {
            // Windows are closed (when active) before Clear drops the MagData entries that hold
            // them.
            CloseAll();
            m_windows.Clear();

            foreach(KeyValuePair<string, object> item in m_config) {
                // Only byte-array values of at least 33 bytes become entries; other values are
                // skipped and left in config untouched.
                if(item.Value is byte[]) {
                    byte[] magdata = (byte[])item.Value;
                    if(magdata.GetLength(0) >= 33) {
                        MagData mag = new MagData(this, item.Key, magdata);
                        m_windows.Add(item.Key, mag);
                    }
                }
            }
        }

        public Dictionary<string, MagData>.Enumerator GetEnumerator() {
            return m_windows.GetEnumerator();
        }

        private unsafe void ChangeActiveState(bool active) {
            // Captured once and passed to every fMagnifier built in this pass.
            IntPtr lasthwnd = m_parent.m_monitor.CurrentWindow == null ? IntPtr.Zero : m_parent.m_monitor.CurrentWindow.hwnd;
            if(m_windows.Count > 0) {
                foreach(KeyValuePair<string, MagData> item in m_windows) {
                    item.Value.StateLocked = true;
                    if (active) {
                        // Only entries whose Visible flag is set are reopened; deactivation leaves
                        // the flag untouched, so the same windows return on the next activation.
                        if (item.Value.Visible) {
                            if (item.Value.window == null || item.Value.window.IsDisposed)
                                item.Value.window = new fMagnifier(m_parent.m_monitor, item.Value, lasthwnd);
                            if(item.Value.window.Created) {
                                if(!item.Value.window.Visible)
                                    item.Value.window.Visible = true;
                            } else {
                                item.Value.window.Show();
                            }
                        }
                    } else {
                        if (item.Value.window != null && !item.Value.window.IsDisposed && item.Value.window.Created)
                            item.Value.window.Close();
                    }
                    item.Value.StateLocked = false;

                    m_active = active;
                }
            }
        }

        public void Activate() {
            m_parent.ChangeSet(this);
        }

        /// <summary>
        /// Ignores entries not in this set; otherwise closes the window, drops the entry from the
        /// dictionary and config, then raises StateRemoved.
        /// </summary>
        public void Remove(MagData item) {
            if(m_windows.ContainsValue(item)) {
                if (item.window != null && !item.window.IsDisposed && item.window.Created) {
                    item.window.Close();
                }
                m_windows.Remove(item.ID);
                m_config.Remove(item.ID);

                if (StateRemoved != null)
                    StateRemoved(item);
            }
        }

        public bool AnyOpen() {
            if (m_windows.Count > 0) {
                foreach (KeyValuePair<string, MagData> item in m_windows) {
                    if (item.Value.window != null && !item.Value.window.IsDisposed && item.Value.window.Created && item.Value.window.Visible) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Opens every entry and sets Visible on those it shows, so they also reopen on later
        /// activation; a window already shown keeps its flag as is.
        /// </summary>
        public unsafe void OpenAll() {
            if (!m_active)
                return;

            IntPtr lasthwnd = m_parent.m_monitor.CurrentWindow == null ? IntPtr.Zero : m_parent.m_monitor.CurrentWindow.hwnd;
            if (m_windows.Count > 0) {
                foreach (KeyValuePair<string, MagData> item in m_windows) {
                    if (item.Value.window == null || item.Value.window.IsDisposed) {
                        item.Value.window = new fMagnifier(m_parent.m_monitor, item.Value, lasthwnd);
                    }
                    if (item.Value.window.Created) {
                        if (!item.Value.window.Visible) {
                            item.Value.window.Visible = true;
                            item.Value.Visible = true;
                        }
                    }
                    else {
                        item.Value.window.Show();
                        item.Value.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing Visible means ChangeActiveState will not reopen these windows when the set is
        /// next activated.
        /// </summary>
        public void CloseAll() {
            if (!m_active) {
                return;
            }

            foreach(KeyValuePair<string, MagData> item in m_windows) {
                if (item.Value.window != null && !item.Value.window.IsDisposed && item.Value.window.Created) {
                    item.Value.window.Close();
                    item.Value.Visible = false;
                }
            }
        }

        /// <summary>
        /// Builds eight letters A–Z: 26 × NextDouble() lies in [0, 26), so adding 65 and flooring
        /// gives 65 to 90; 0.5 gives 78, 'N'. After ten colliding attempts it returns null.
        /// </summary>
        private string CreateID() {
            for(int retry = 0; retry < 10; retry++) {
                StringBuilder gen = new StringBuilder();
                Random rand = new Random();
                for(int i=0;i<8;i++) {
                    gen.Append(Convert.ToChar(Convert.ToInt32(Math.Floor(26 * rand.NextDouble() + 65))));
                }
                if(!m_windows.ContainsKey(gen.ToString())) {
                    return gen.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the first entry whose window is hidden or not yet created, stopping after one.
        /// When every window is already shown, or there are no entries, it adds a fresh entry and
        /// raises StateCreated without opening a window here.
        /// </summary>
        public unsafe void OpenNext() {
            if (!m_active) {
                return;
            }

            IntPtr lasthwnd = m_parent.m_monitor.CurrentWindow == null ? IntPtr.Zero : m_parent.m_monitor.CurrentWindow.hwnd;
            if (m_windows.Count > 0) {
                foreach (KeyValuePair<string, MagData> item in m_windows) {
                    if (item.Value.window == null || item.Value.window.IsDisposed) {
                        item.Value.window = new fMagnifier(m_parent.m_monitor, item.Value, lasthwnd);
                    }
                    if (item.Value.window.Created) {
                        if (!item.Value.window.Visible) {
                            item.Value.window.Visible = true;
                            item.Value.Visible = true;
                            return; // If it is created and not visible, we're done.
                        }
                    }
                    else {
                        item.Value.window.Show();
                        item.Value.Visible = true;
                        return; // It isn't created, and we've created it.. we're done.
                    }
                }
            }

            // Haven't dropped out yet.. make a new one
            string id = CreateID();
            MagData newmag = new MagData(this, id);
            // Dictionary.Add throws ArgumentNullException if CreateID returned null.
            m_windows.Add(id, newmag);

            if (StateCreated != null)
                StateCreated(newmag);
        }
    }
}
