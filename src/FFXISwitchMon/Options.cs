/*
 * Builds a tree of keys, each holding case-insensitive named values and subkeys, read from an XML
 * file when a root key is constructed and written back whole by Save. Both public constructors
 * make a root that remembers the file path, and every subkey made by OpenSubKey or while reading
 * points back to that root. Values keep their runtime type in memory. On disk each value element
 * carries a type attribute (int, binary, guid or string) that Read uses to restore the same type,
 * and any other object is written as text and reads back as a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace FFXISwitchMon {
    /// <summary>
    /// Settings tree used like a registry key: named values (int, string, byte[] and Guid) and
    /// named subkeys. The whole tree lives in one XML file in the user's application-data folder,
    /// and Save on any key writes that file.
    /// </summary>
    public class Options : IEnumerable<KeyValuePair<string, object>> {
        /// <summary>
        /// The key whose file Save writes; the root points to itself and every subkey points to the
        /// root that made it.
        /// </summary>
        private Options m_root;
        /// <summary>
        /// Set only on the root; subkeys leave it null and reach the path through m_root.
        /// </summary>
        private string m_file;
        /// <summary>
        /// Case-insensitive, so "Zoom" and "zoom" are the same value and setting one replaces the
        /// other.
        /// </summary>
        private Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Options> m_subkeys = new Dictionary<string, Options>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// settings.xml in an FFXISwitchMon folder under the roaming application-data folder.
        /// </summary>
        public Options()
            : this(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FFXISwitchMon"), "settings.xml")) {
        }

        public Options(string file) {
            m_root = this;
            m_file = file;

            // A missing file leaves the tree empty; a file that exists but is not well-formed XML
            // makes Load throw out of the constructor.
            if (File.Exists(file)) {
                XmlDocument doc = new XmlDocument();
                // Keeps whitespace-only text, so a string value made only of spaces reads back
                // unchanged; the indentation between elements also survives as nodes, which Read
                // skips.
                doc.PreserveWhitespace = true;
                doc.Load(file);
                Read(doc.DocumentElement);
            }
        }

        /// <summary>
        /// Subkey constructor: no file and no loading, only the shared root.
        /// </summary>
        private Options(Options root) {
            m_root = root;
        }

        /// <summary>
        /// Opens the named subkey, creating it when it doesn't exist.
        /// </summary>
        public Options OpenSubKey(string name) {
            Options key;
            // Lookup ignores case, so opening "Sets" after "sets" returns the same key instead of
            // a second one.
            if (!m_subkeys.TryGetValue(name, out key)) {
                key = new Options(m_root);
                m_subkeys[name] = key;
            }
            return key;
        }

        /// <summary>
        /// default(T) is 0 for int, null for string and byte[], and Guid.Empty for Guid.
        /// </summary>
        public T GetValue<T>(string name) {
            return GetValue<T>(name, default(T));
        }

        /// <summary>
        /// The stored value, or defaultvalue when the name is missing or holds another type.
        /// </summary>
        public T GetValue<T>(string name, T defaultvalue) {
            object value;
            // No conversion is attempted: a value read back without the int type attribute is the
            // string "5", so GetValue<int> on it returns the default.
            if (m_values.TryGetValue(name, out value) && value is T) {
                return (T)value;
            }
            return defaultvalue;
        }

        /// <summary>
        /// The getter gives null for a missing name. The setter adds or replaces any object, but
        /// only int, byte[] and Guid survive a Save and Load with their type.
        /// </summary>
        public object this[string name] {
            get {
                object value;
                m_values.TryGetValue(name, out value);
                return value;
            }
            set { m_values[name] = value; }
        }

        public bool Exists(string name) {
            return m_values.ContainsKey(name);
        }

        /// <summary>
        /// Removing a missing name does nothing. RemoveSubKey drops the whole branch from the next
        /// Save.
        /// </summary>
        public void Remove(string name) {
            m_values.Remove(name);
        }

        public void RemoveSubKey(string name) {
            m_subkeys.Remove(name);
        }

        /// <summary>
        /// A copy, so callers can remove subkeys while looping over the returned names.
        /// </summary>
        public string[] GetSubKeyNames() {
            return new List<string>(m_subkeys.Keys).ToArray();
        }

        /// <summary>
        /// Yields only this key's own values, never its subkeys.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
            return m_values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        /// <summary>
        /// Writes the whole tree, from the root key down, to the settings file.
        /// </summary>
        public void Save() {
            // Creates the folder on first save; it does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(m_root.m_file));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Overwrites the whole file; leaving the using block flushes and closes it.
            using (XmlWriter writer = XmlWriter.Create(m_root.m_file, settings)) {
                // Read never checks this root element's name, only its children.
                writer.WriteStartElement("options");
                m_root.Write(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes values first, then each subkey as a nested key element, recursing.
        /// </summary>
        private void Write(XmlWriter writer) {
            foreach (KeyValuePair<string, object> item in m_values) {
                writer.WriteStartElement("value");
                writer.WriteAttributeString("name", item.Key);
                // Types other than these three fall to the string branch: a bool true is saved as
                // "True" and reads back as a string.
                if (item.Value is int) {
                    writer.WriteAttributeString("type", "int");
                    writer.WriteString(((int)item.Value).ToString());
                } else if (item.Value is byte[]) {
                    writer.WriteAttributeString("type", "binary");
                    writer.WriteString(Convert.ToBase64String((byte[])item.Value));
                } else if (item.Value is Guid) {
                    writer.WriteAttributeString("type", "guid");
                    writer.WriteString(item.Value.ToString());
                } else {
                    writer.WriteAttributeString("type", "string");
                    // Convert.ToString turns a null value into an empty string, so null reads back
                    // as "".
                    writer.WriteString(Convert.ToString(item.Value));
                }
                writer.WriteEndElement();
            }
            foreach (KeyValuePair<string, Options> item in m_subkeys) {
                writer.WriteStartElement("key");
                writer.WriteAttributeString("name", item.Key);
                item.Value.Write(writer);
                writer.WriteEndElement();
            }
        }

        private void Read(XmlElement element) {
            foreach (XmlNode node in element.ChildNodes) {
                // Skips whitespace and comment nodes kept because of PreserveWhitespace.
                XmlElement child = node as XmlElement;
                if (child == null) {
                    continue;
                }
                string name = child.GetAttribute("name");
                if (child.Name == "key") {
                    // A repeated key element with the same name merges into the same subkey.
                    OpenSubKey(name).Read(child);
                } else if (child.Name == "value") {
                    // A missing or unknown type reads as a string. Text that int.Parse,
                    // FromBase64String or Guid cannot read throws and stops the load.
                    switch (child.GetAttribute("type")) {
                        case "int":
                            m_values[name] = int.Parse(child.InnerText);
                            break;
                        case "binary":
                            m_values[name] = Convert.FromBase64String(child.InnerText);
                            break;
                        case "guid":
                            m_values[name] = new Guid(child.InnerText);
                            break;
                        default:
                            m_values[name] = child.InnerText;
                            break;
                    }
                }
            }
        }
    }
}
