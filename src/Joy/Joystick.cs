using System;
using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Joy {
    /// <summary>
    /// Joystick Button Callback
    /// </summary>
    /// <param name="Joystick"></param>
    /// <param name="ID"></param>
    public delegate void ButtonPressCallback(Joystick Joystick, int ID);

    /// <summary>
    /// Wraps one DirectInput device. Button events are raised by comparing the button array on each
    /// timer tick with the last stored one.
    /// </summary>
    public class Joystick {
        private Device m_joystick;
        private DeviceCaps m_caps;

        private Joysticks m_parent;
        internal Timer m_timer;
        private byte[] m_state;
        private int m_buttoncount;
        private bool m_enabled;

        private IntPtr m_window;

        /// <summary>
        /// Callback: Button Press Down Event
        /// </summary>
        public event ButtonPressCallback ButtonPressDown;

        /// <summary>
        /// Callback: Button Press Up Event
        /// </summary>
        public event ButtonPressCallback ButtonPressUp;

        /// <summary>
        /// Setup errors are swallowed, so the instance is still created. Fields assigned after the
        /// failing call keep their defaults.
        /// </summary>
        internal Joystick(Joysticks Parent, DeviceInstance Instance, IntPtr hWnd) {
            try {
                m_parent = Parent;
                m_window = hWnd;

                m_joystick = new Device(Instance.InstanceGuid);
                // NonExclusive with Background lets the device be read while the window in hWnd is
                // not in the foreground, without locking out other programs.
                m_joystick.SetCooperativeLevel(hWnd, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background);
                m_joystick.SetDataFormat(DeviceDataFormat.Joystick);

                m_caps = m_joystick.Caps;
                m_buttoncount = m_caps.NumberButtons;
                m_enabled = false;

                m_timer = new Timer();
                m_timer.Enabled = false;
                // This is a Windows Forms timer, so Poll and the button events run on the UI
                // thread. Polling stays off until Acquire is called.
                m_timer.Interval = 100;
                m_timer.Tick += new EventHandler(m_timer_Tick);
            }
            catch { }
        }

        /// <summary>
        /// Number Buttons
        /// </summary>
        public int NumberButtons {
            get { return m_caps.NumberButtons; }
        }

        /// <summary>
        /// Device Capabilities
        /// </summary>
        public DeviceCaps Caps {
            get { return m_joystick.Caps; }
        }

        /// <summary>
        /// Device Name
        /// </summary>
        public string Name {
            get { return m_joystick.DeviceInformation.InstanceName; }
        }

        /// <summary>
        /// Device GUID
        /// </summary>
        public Guid ID {
            get { return m_joystick.DeviceInformation.InstanceGuid; }
        }

        /// <summary>
        /// Gets/Sets Polling Interval
        /// </summary>
        public int PollInterval {
            get { return m_timer.Interval; }
            set { m_timer.Interval = value; }
        }

        /// <summary>
        /// Is Device Enabled
        /// </summary>
        public bool Enabled {
            get { return m_enabled; }
        }

        /// <summary>
        /// Get Device State Data
        /// </summary>
        public JoystickState State {
            get { return m_joystick.CurrentJoystickState; }
        }

        /// <summary>
        /// Return device name as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// Acquire device with existing polling interval.
        /// </summary>
        public void Acquire() {
            Acquire(m_timer.Interval);
        }

        /// <summary>
        /// Start polling device
        /// </summary>
        /// <param name="PollInterval">Polling Interval</param>
        public void Acquire(int PollInterval) {
            // The guard makes repeated calls harmless. The baseline is read after acquiring, so
            // buttons already held at that moment raise no event.
            if (!m_enabled) {
                m_timer.Interval = PollInterval;
                m_joystick.Acquire();
                m_state = m_joystick.CurrentJoystickState.GetButtons();
                m_timer.Enabled = true;

                m_enabled = true;
            }
        }

        /// <summary>
        /// Unacquire device.
        /// </summary>
        public void Unacquire() {
            if (m_enabled) {
                m_enabled = false;
                
                m_timer.Enabled = false;
                m_joystick.Unacquire();
            }
        }
        
        /// <summary>
        /// Poll device for any changes.
        /// </summary>
        public void Poll() {
            try {
                m_joystick.Poll();
                byte[] buttons = m_joystick.CurrentJoystickState.GetButtons();
                bool change = false;

                // A button byte of 128 or more means pressed. A changed button whose old value was
                // below 128 has just been pressed; otherwise it has just been released.
                for (int i = 0; i < m_buttoncount; i++)
                    if (m_state[i] != buttons[i]) {
                        if (m_state[i] < 128) {
                            if (ButtonPressDown != null) {
                                ButtonPressDown(this, i);
                            }
                        }
                        else {
                            if (ButtonPressUp != null) {
                                ButtonPressUp(this, i);
                            }
                        }

                        change = true;
                    }
                
                // The baseline is replaced only when something changed.
                if (change) {
                    m_state = buttons;
                }
            }
            catch { }
        }

        private void m_timer_Tick(object sender, EventArgs e) {
            Poll();
        }
    }

    public class Joysticks {
        private Form m_form;
        private List<Joystick> m_joysticks;

        public Joysticks() {
            // Hidden form whose handle serves as the cooperative-level window for every device. It
            // is never shown.
            m_form = new Form();
            m_joysticks = new List<Joystick>();

            EnumJoysticks();
        }

        /// <summary>
        /// Retrieve a reference to a joystick by its enumeration order index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Joystick this[int index] {
            // Out-of-range indexes return null instead of throwing.
            get {
                try {
                    return m_joysticks[index];
                }
                catch (Exception) {
                    return null;
                }
            }
        }

        /// <summary>
        /// Number of indexable joysticks in this installation.
        /// </summary>
        public int Count {
            get {
                return m_joysticks.Count;
            }
        }

        public List<Joystick>.Enumerator GetEnumerator() {
            return m_joysticks.GetEnumerator();
        }

        /// <summary>
        /// Locate a device instance within this enumeration based on the unique ID.
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Joystick FindJoystick(Guid ID) {
            // Returns the first device with the given instance GUID, or null.
            foreach (Joystick j in m_joysticks) {
                if (j.ID == ID) {
                    return j;
                }
            }

            return null;
        }

        /// <summary>
        /// Enumerate all installed joysticks.
        /// </summary>
        private void EnumJoysticks() {
            try {
                // Only devices attached at construction are listed; later ones are not picked up.
                // An enumeration error keeps whatever was added so far.
                DeviceList instancelist = Manager.GetDevices(
                    DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly );
                Joystick joy;
                foreach (DeviceInstance instance in instancelist) {
                    joy = new Joystick(this, instance, m_form.Handle);

                    // A pad whose setup failed has no poll timer and is left out.
                    if (joy.m_timer != null) {
                        m_joysticks.Add(joy);
                    }
                }
            }
            catch { }
        }
    }

}
