// Stand-in for the Managed DirectX assembly Microsoft.DirectX.DirectInput, holding only what
// src/Joy/Joystick.cs calls. Each file NAME.pad in the folder named by the environment variable
// DIRECTINPUT_PADS is one attached pad named NAME, with a GUID that stays the same for NAME. Its
// text lines are "buttons N", "x V", "y V" (0..65535, centre 32767) and "pressed I J ..." (the
// zero-based buttons held). The file is read again at each poll, so editing it presses and
// releases buttons and moves the stick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.DirectX.DirectInput
{
    [Flags]
    public enum CooperativeLevelFlags { Exclusive = 1, NonExclusive = 2, Foreground = 4, Background = 8 }

    public enum DeviceDataFormat { Joystick }

    public enum DeviceClass { GameControl = 4 }

    [Flags]
    public enum EnumDevicesFlags { AttachedOnly = 1 }

    public class DeviceInstance
    {
        internal string m_file;

        internal DeviceInstance(string file)
        {
            m_file = file;
            InstanceName = Path.GetFileNameWithoutExtension(file);
            using (MD5 md5 = MD5.Create())
            {
                InstanceGuid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(InstanceName)));
            }
        }

        public Guid InstanceGuid { get; private set; }
        public string InstanceName { get; private set; }
    }

    public class DeviceList : IEnumerable
    {
        internal List<DeviceInstance> m_list = new List<DeviceInstance>();

        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
    }

    public struct DeviceCaps
    {
        public int NumberButtons { get; internal set; }
    }

    public struct JoystickState
    {
        private byte[] m_buttons;

        internal JoystickState(int x, int y, byte[] buttons) : this()
        {
            X = x;
            Y = y;
            m_buttons = buttons;
        }

        public int X { get; private set; }
        public int Y { get; private set; }

        /// <summary>One byte per button, 128 while it is held.</summary>
        public byte[] GetButtons()
        {
            return (byte[])m_buttons.Clone();
        }
    }

    public static class Manager
    {
        public static DeviceList GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags)
        {
            DeviceList list = new DeviceList();
            string folder = Environment.GetEnvironmentVariable("DIRECTINPUT_PADS");
            if (deviceClass == DeviceClass.GameControl && !string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*.pad");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    list.m_list.Add(new DeviceInstance(file));
                }
            }
            return list;
        }
    }

    public class Device
    {
        private DeviceInstance m_instance;
        private bool m_acquired;

        public Device(Guid instanceGuid)
        {
            foreach (DeviceInstance instance in Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly))
            {
                if (instance.InstanceGuid == instanceGuid)
                {
                    m_instance = instance;
                }
            }
            if (m_instance == null)
            {
                throw new ArgumentException("No attached device has this instance GUID.", "instanceGuid");
            }
        }

        public void SetCooperativeLevel(IntPtr hWnd, CooperativeLevelFlags flags) { }

        /// <summary>
        /// Ignored in this stub, so Acquire works without a data format; DirectInput's Acquire
        /// fails until a data format has been set.
        /// </summary>
        public void SetDataFormat(DeviceDataFormat format) { }

        public DeviceInstance DeviceInformation
        {
            get { return m_instance; }
        }

        public DeviceCaps Caps
        {
            get { return new DeviceCaps { NumberButtons = ReadState().GetButtons().Length }; }
        }

        public JoystickState CurrentJoystickState
        {
            get
            {
                if (!m_acquired)
                {
                    throw new InvalidOperationException("The device is not acquired.");
                }
                return ReadState();
            }
        }

        public void Acquire()
        {
            // Always succeeds in this stub, with no check of cooperative level or other holders;
            // DirectInput can refuse when another application holds the device exclusively.
            m_acquired = true;
        }

        public void Unacquire()
        {
            m_acquired = false;
        }

        public void Poll()
        {
            if (!m_acquired)
            {
                throw new InvalidOperationException("The device is not acquired.");
            }
        }

        private JoystickState ReadState()
        {
            int x = 32767, y = 32767;
            List<int> pressed = new List<int>();
            byte[] buttons = new byte[0];
            foreach (string line in File.ReadAllLines(m_instance.m_file))
            {
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2) continue;
                switch (words[0])
                {
                    case "buttons": buttons = new byte[int.Parse(words[1])]; break;
                    case "x": x = int.Parse(words[1]); break;
                    case "y": y = int.Parse(words[1]); break;
                    case "pressed":
                        for (int i = 1; i < words.Length; i++) pressed.Add(int.Parse(words[i]));
                        break;
                }
            }
            foreach (int button in pressed)
            {
                if (button >= 0 && button < buttons.Length) buttons[button] = 128;
            }
            return new JoystickState(x, y, buttons);
        }
    }
}
