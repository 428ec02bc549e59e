using System;

namespace FFXISwitchMon {
    /// <summary>
    /// State of one magnifier window. StateData packs every persisted field, and the set stores
    /// it under the state's ID: a version byte, Left, Top, Width, Height, Zoom, OffsetX and
    /// OffsetY as 32-bit integers, then one byte each for Visible, AlwaysOnTop, BorderLess and
    /// Unlocked (33 bytes).
    /// </summary>
    public class MagData {
        private MagSet m_set;
        private string m_id;
        private bool m_dirty;
        private bool m_locked;

        private int m_left = -1, m_top = -1, m_width = -1, m_height = -1;
        // Zoom is the share of the window taken from the source, in percent; 50 is a 2x view.
        private int m_zoom = 50;
        private int m_offsetx, m_offsety;
        private bool m_visible = true, m_alwaysontop = true, m_borderless, m_unlocked = true;

        public fMagnifier window;

        public MagData(MagSet set, string id) {
            m_set = set;
            m_id = id;
            m_dirty = true;
        }

        public MagData(MagSet set, string id, byte[] data) : this(set, id) {
            m_left = BitConverter.ToInt32(data, 1);
            m_top = BitConverter.ToInt32(data, 5);
            m_width = BitConverter.ToInt32(data, 9);
            m_height = BitConverter.ToInt32(data, 13);
            m_zoom = BitConverter.ToInt32(data, 17);
            m_offsetx = BitConverter.ToInt32(data, 21);
            m_offsety = BitConverter.ToInt32(data, 25);
            m_visible = data[29] != 0;
            m_alwaysontop = data[30] != 0;
            m_borderless = data[31] != 0;
            m_unlocked = data[32] != 0;
            m_dirty = false;
        }

        public string ID {
            get { return m_id; }
        }

        public bool isDirty {
            get { return m_dirty; }
        }

        public byte[] StateData {
            get {
                byte[] data = new byte[33];
                data[0] = 1;
                int[] values = new int[] { m_left, m_top, m_width, m_height, m_zoom, m_offsetx, m_offsety };
                for (int i = 0; i < values.Length; i++) {
                    BitConverter.GetBytes(values[i]).CopyTo(data, 1 + i * 4);
                }
                data[29] = (byte)(m_visible ? 1 : 0);
                data[30] = (byte)(m_alwaysontop ? 1 : 0);
                data[31] = (byte)(m_borderless ? 1 : 0);
                data[32] = (byte)(m_unlocked ? 1 : 0);
                return data;
            }
        }

        /// <summary>
        /// Set while the owning set opens or closes its windows. A window closing meanwhile does
        /// not clear Visible, so the set reopens the same windows when it becomes active again.
        /// </summary>
        public bool StateLocked {
            get { return m_locked; }
            set { m_locked = value; }
        }

        public bool Visible {
            get { return m_visible; }
            set {
                if (value || !m_locked) {
                    m_visible = value;
                    m_dirty = true;
                }
            }
        }

        public int Left {
            get { return m_left; }
            set { m_left = value; m_dirty = true; }
        }

        public int Top {
            get { return m_top; }
            set { m_top = value; m_dirty = true; }
        }

        public int Width {
            get { return m_width; }
            set { m_width = value; m_dirty = true; }
        }

        public int Height {
            get { return m_height; }
            set { m_height = value; m_dirty = true; }
        }

        public int Zoom {
            get { return m_zoom; }
            set { m_zoom = value; m_dirty = true; }
        }

        public int OffsetX {
            get { return m_offsetx; }
            set { m_offsetx = value; m_dirty = true; }
        }

        public int OffsetY {
            get { return m_offsety; }
            set { m_offsety = value; m_dirty = true; }
        }

        public bool AlwaysOnTop {
            get { return m_alwaysontop; }
            set { m_alwaysontop = value; m_dirty = true; }
        }

        public bool BorderLess {
            get { return m_borderless; }
            set { m_borderless = value; m_dirty = true; }
        }

        public bool Unlocked {
            get { return m_unlocked; }
            set { m_unlocked = value; m_dirty = true; }
        }

        /// <summary>
        /// Closes the window and removes this state from its set and from the settings.
        /// </summary>
        public void KillWindow() {
            m_set.Remove(this);
        }
    }
}
