/*
 * Owns the magnifier sets loaded from the "sets" subkey of the options and tracks which one is
 * active. Construction builds a MagSet for each subkey. It then activates the set named by the
 * stored LastSet value, else the first one enumerated, else a new "Default" set. ChangeSet
 * deactivates the other sets before activating the chosen one, then raises SetChanged. Open, close
 * and remove requests are forwarded to the active set. The next and previous helpers walk the
 * dictionary's enumeration order, wrapping at either end.
 */
using System;
using System.Collections.Generic;

namespace FFXISwitchMon {
    public class MagSets {
        internal fMonitor m_monitor;
        internal Options m_config;

        internal Dictionary<string, MagSet> m_sets;
        /// <summary>
        /// Assigned only through ChangeSet; the forwarding methods treat null as no active set.
        /// </summary>
        internal MagSet m_active;

        public event MagnifierSetCallback SetChanged;
        public event MagnifierSetCallback SetCreated;
        public event MagnifierSetCallback SetRemoved;

        public MagSets(fMonitor parent, Options config) {
            m_monitor = parent;
            m_config = config.OpenSubKey("sets");
            m_sets = new Dictionary<string, MagSet>();

            // Read before the sets are built; if it names no existing set, the first set
            // enumerated is activated instead.
            string lastset = m_config.GetValue<string>("LastSet", null);
            foreach(string name in m_config.GetSubKeyNames()) {
                m_sets.Add(name, new MagSet(name, m_config, this));
            }

            if (m_sets.Count > 0) {
                if (lastset != null && m_sets.ContainsKey(lastset)) {
                    ChangeSet(lastset);
                } else {
                    // Any exception while activating the first set is swallowed, so construction
                    // still completes.
                    try {
                        Dictionary<string, MagSet>.Enumerator enumerator = m_sets.GetEnumerator();
                        enumerator.MoveNext();
                        ChangeSet(enumerator.Current.Value);
                    } catch (Exception) {
                    }
                }
            } else {
                // With no stored sets a "Default" set is made and activated; SetCreated is not
                // raised for it.
                MagSet newset = new MagSet("Default", m_config, this);
                m_sets.Add("Default", newset);

                ChangeSet(newset);
            }
        }

        public MagSet ActiveSet {
            get { return m_active; }
        }

        public int SetCount {
            get {
                return m_sets.Count;
            }
        }

        public Dictionary<string, MagSet>.Enumerator GetEnumerator() {
            return m_sets.GetEnumerator();
        }

        public MagSet CreateSet(string name) {
            // An existing name returns the existing set and raises no SetCreated.
            if (!m_sets.ContainsKey(name)) {
                MagSet newset = new MagSet(name, m_config, this);
                m_sets.Add(name, newset);

                if (SetCreated != null)
                    SetCreated(newset);

                return newset;
            } else {
                return m_sets[name];
            }
        }

        public void ChangeSet(string name) {
            if (m_sets.ContainsKey(name)) {
                ChangeSet(GetSet(name));
            }
        }

        /// <summary>
        /// Ignored for a set not held here or already active. Every other set is deactivated first,
        /// closing its windows. m_active is updated before the new set is activated, so SetChanged
        /// handlers already see it through ActiveSet.
        /// </summary>
        public void ChangeSet(MagSet set) {
            if (m_sets.ContainsValue(set) && set != m_active) {
                foreach (KeyValuePair<string, MagSet> item in m_sets) {
                    if(item.Value != set) {
                        item.Value.isActive = false;
                    }
                }
                m_active = set;
                set.isActive = true;

                if(SetChanged != null)
                    SetChanged(set);
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public MagSet GetSet(string name) {
            try {
                return m_sets[name];
            } catch(KeyNotFoundException) {

            }
            return null;
        }

        /// <summary>
        /// Returns false for the last remaining set or a name not held here. CloseAll acts only if
        /// the set is still active. SetRemoved fires before a replacement is chosen, while
        /// ActiveSet may still return the removed set.
        /// </summary>
        public bool RemoveSet(MagSet set) {
            if(m_sets.Count > 1 && m_sets.ContainsKey(set.Name)) {
                set.CloseAll();
                m_sets.Remove(set.Name);
                m_config.RemoveSubKey(set.Name);

                if (SetRemoved != null)
                    SetRemoved(set);

                if(set == m_active) {
                    // The first remaining set becomes active; m_active still points at the removed
                    // set, so ChangeSet's already-active check does not block it.
                    try {
                        Dictionary<string, MagSet>.Enumerator enumerator = m_sets.GetEnumerator();
                        enumerator.MoveNext();
                        ChangeSet(enumerator.Current.Value);
                    } catch (Exception) {
                    }
                }

                return true;
            } // To remove the last set, you remove the MagSets object, or change what you're doing.
            return false;
        }

        /// <summary>
        /// These forwarding methods do nothing, or return false, when no set is active.
        /// </summary>
        public void Remove(MagData item) {
            if(m_active != null) {
                m_active.Remove(item);
            }
        }

        public bool AnyOpen() {
            if (m_active != null)
                return m_active.AnyOpen();
            else return false;
        }

        public void OpenAll() {
            if (m_active != null)
                m_active.OpenAll();
        }

        public void CloseAll() {
            if (m_active != null)
                m_active.CloseAll();
        }

        public void OpenNext() {
            if (m_active != null)
                m_active.OpenNext();
        }

        public void Save() {
            // LastSet and the set list are saved before each set saves its own entries.
            if (m_active != null)
                m_config["LastSet"] = m_active.Name;
            m_config.Save();

            foreach (KeyValuePair<string, MagSet> item in m_sets) {
                item.Value.SaveSet();
            }
        }

        /// <summary>
        /// Returns the set after the active one in enumeration order, wrapping to the first: with
        /// A, B, C, B active gives C and C active gives A. With no active set it returns the first,
        /// or null when empty. With a single active set it returns null.
        /// </summary>
        public MagSet FindNextSet() {
            if(m_sets.Count > 1 || m_active == null) {
                Dictionary<string, MagSet>.Enumerator enumerator = m_sets.GetEnumerator();
                enumerator.MoveNext();
                MagSet nextset = enumerator.Current.Value;
                if (m_active == null)
                    return nextset;

                // Relies on Current.Value being null once MoveNext has passed the final entry,
                // which ends the walk and triggers the wrap.
                while(enumerator.Current.Value != null) {
                    if(enumerator.Current.Value == m_active) {
                        enumerator.MoveNext();
                        if (enumerator.Current.Value != null)
                            return enumerator.Current.Value;
                        else return nextset; // Wrap around
                    } else {
                        enumerator.MoveNext();
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Same walk as FindNextSet, but switches through ChangeSet; a lone active set is left as
        /// is.
        /// </summary>
        public void ActivateNextSet() {

            if (m_sets.Count > 1 || m_active == null) {
                Dictionary<string, MagSet>.Enumerator enumerator = m_sets.GetEnumerator();
                enumerator.MoveNext();
                MagSet nextset = enumerator.Current.Value;
                if (m_active == null) {
                    ChangeSet(nextset);
                    return;
                }
                
                while(enumerator.Current.Value != null) {
                    if(enumerator.Current.Value == m_active) {
                        enumerator.MoveNext();
                        if (enumerator.Current.Value != null) {
                            ChangeSet(enumerator.Current.Value);
                            return;
                        } else {
                            ChangeSet(nextset); // Wrap around
                            return;
                        }
                    } else {
                        enumerator.MoveNext();
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the entry before the active one: with A, B, C and B active it switches to A. When
        /// the active set comes first, prevset is still null, so the inner loop runs to the end and
        /// picks the last set: A active gives C.
        /// </summary>
        public void ActivatePreviousSet() {

            if (m_sets.Count > 1 || m_active == null) {
                Dictionary<string, MagSet>.Enumerator enumerator = m_sets.GetEnumerator();
                MagSet prevset = null;
                enumerator.MoveNext();
                if (m_active == null) {
                    ChangeSet(enumerator.Current.Value);
                    return;
                }

                while(enumerator.Current.Value != null) {
                    if(enumerator.Current.Value == m_active) {
                        if (prevset != null)
                            ChangeSet(prevset);
                        else {
                            prevset = enumerator.Current.Value;
                            enumerator.MoveNext();
                            while (enumerator.Current.Value != null) {
                                prevset = enumerator.Current.Value;
                                enumerator.MoveNext();
                            }
                            ChangeSet(prevset); // Wrap around
                        }
                        return;
                        // found ourselves, done
                    } else {
                        prevset = enumerator.Current.Value;
                        enumerator.MoveNext();
                    }
                }
            }
        }
    }
}
