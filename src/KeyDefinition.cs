/*
 * Holds a keyboard remapping as KeyDefinition entries keyed by upper-case location strings, and
 * converts it to and from an XML file. Load puts the base keyMap into slot 0 of each key's Chars,
 * the shift or shiftL keyMap into slot 1, and, only when shiftL exists, the shiftR keyMap into
 * slot 2, merging every layer for one location into a single definition. Save writes those slots
 * back as the same layers. Control keys are stored as virtual-key codes and written under their
 * names from CLayout's control-name table, so both directions depend on that table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace zalrerix
{
    /// <summary>
    /// One key's mapping: a graph key carries up to three strings in Chars (0 unshifted, 1 shift or
    /// left shift, 2 right shift), and a control key carries one virtual-key code in Control.
    /// </summary>
    public class KeyDefinition
    {
        public string Location { get; set; }
        private EKeyType _keytype;
        public EKeyType Type
        {
            set {
                // Rejects anything outside GRAPH_KEY..NON_ASSIGN, so an arbitrary integer cast to
                // EKeyType fails here instead of being stored.
                if (value < EKeyType.GRAPH_KEY || value > EKeyType.NON_ASSIGN) {
                    throw new System.ArgumentOutOfRangeException("value = " + value.ToString());
                }
                _keytype = value;
            }
            get {
                return _keytype;
            }
        }

        // EKeyType.GRAPH_KEY
        public string[] Chars { get; set; }

        // EKeyType.CONTROL_KEY
        public ushort Control { get; set; }

        /// <summary>
        /// MemberwiseClone copies shallowly, so the clone shares the Chars array and writing
        /// clone.Chars[1] also changes the original.
        /// </summary>
        public KeyDefinition Clone()
        {
            return (KeyDefinition)this.MemberwiseClone();
        }
    }

    public class KeyMapFileModel
    {
        public string FileDescription { get; set; }
        Dictionary<string, KeyDefinition> key_map;
        public bool UseSeparateShift { get; set; }
        public string LayoutName { get; set; }

        public Dictionary<string, KeyDefinition> KeyMap { get { return key_map; } }

        public KeyMapFileModel()
        {
            key_map = new Dictionary<string, KeyDefinition>();
            UseSeparateShift = true;
            LayoutName = "JP106";
        }

        public void Replace(KeyDefinition key)
        {
            // Adds or overwrites by the definition's own Location, and a null Location makes the
            // dictionary throw.
            key_map[key.Location] = key;
        }

        public bool Remove(string loc)
        {
            if(loc == null) {
                throw new ArgumentNullException();
            }
            return key_map.Remove(loc);
        }

        public KeyDefinition FindKey(string loc)
        {
            if (loc == null) {
                throw new ArgumentNullException();
            }
            if (!key_map.ContainsKey(loc)) { return null; }
            return key_map[loc];
        }

        private static string str_from_control(ushort vk_code)
        {
            return CLayout.get_control_names()[vk_code];
        }
        private static ushort control_from_str(string str)
        {
            // Case-sensitive linear reverse lookup that returns the first code whose name matches
            // exactly.
            foreach (KeyValuePair<ushort, string> pair in CLayout.get_control_names()) {
                if (pair.Value == str) {
                    return pair.Key;
                }
            }
            throw new KeyNotFoundException("str missing: " + str);
        }

        /// <summary>
        /// mod picks the Chars slot and must be 0, 1 or 2. Upper-casing lets "e01" and "E01" merge,
        /// so a base map to="1" followed by a shift map to="!" leaves Chars as {"1", "!", null}.
        /// </summary>
        private static void update_key_from_element(Dictionary<string, KeyDefinition> dict, XmlElement elem, int mod)
        {
            if (!elem.HasAttribute("iso"))
            {
                throw new System.Xml.XmlException("attribute 'iso' missing");
            }
            string key_loc = elem.GetAttribute("iso").ToUpper();
            KeyDefinition key;
            if (dict.ContainsKey(key_loc)) {
                key = dict[key_loc];
            }
             else
            {
                key = new KeyDefinition()
                {
                    Location = key_loc,
                };
            }

            // When both attributes are present, 'to' wins and 'control' is ignored.
            if (elem.HasAttribute("to")) {
                key.Type = EKeyType.GRAPH_KEY;
                if (key.Chars == null) {
                    key.Chars = new string[3];
                }
                key.Chars[mod] = elem.GetAttribute("to");

            } else if (elem.HasAttribute("control")) {
                // A control key holds one code for all layers, so a later layer's value replaces
                // an earlier one, and any Chars set earlier are kept.
                key.Type = EKeyType.CONTROL_KEY;
                key.Control = control_from_str(elem.GetAttribute("control"));
               

            } else {
                throw new System.Xml.XmlException("no attribute 'to' or 'control'");
            }
            dict[key_loc] = key;
        }
        /// <summary>
        /// Writes one line per entry for a single layer. Control keys repeat the same name in every
        /// layer, and NON_ASSIGN entries produce no line.
        /// </summary>
        private void write_keyMap_body(TextWriter fs, int modifier)
        {
            foreach (KeyValuePair<string, KeyDefinition> pair in this.key_map)
            {
                switch (pair.Value.Type)
                {
                    case EKeyType.GRAPH_KEY:
                        fs.WriteLine("    <map iso=\"" + pair.Key
                            + "\" to=\"" + System.Security.SecurityElement.Escape(pair.Value.Chars[modifier]) + "\" />");
                        break;
                    case EKeyType.CONTROL_KEY:
                        fs.WriteLine("    <map iso=\"" + pair.Key
                            + "\" control=\"" + str_from_control(pair.Value.Control) + "\" />");
                        break;
                }
            }
        }
        
        /// <summary>
        /// Writes the XML by hand in the order Load reads it. When the method returns, the result
        /// is true, and I/O failures surface as exceptions.
        /// </summary>
        public bool Save(string path_name)
        {
            StreamWriter fs = new StreamWriter(path_name, false, System.Text.Encoding.UTF8);
            fs.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
                + "<keyboard locale=\"ja\">");
            fs.WriteLine("  <settings useSeparateShift=\"" + (UseSeparateShift ? "true" : "false") + "\" />");
            fs.WriteLine("  <settings layout=\"" + LayoutName + "\" />");
            fs.WriteLine("  <description>" + System.Security.SecurityElement.Escape(FileDescription) + "</description>");

            fs.WriteLine("  <keyMap>");
            this.write_keyMap_body(fs, 0);
            fs.WriteLine("  </keyMap>");

            // modifier = 1 shift
            if (UseSeparateShift) {
                fs.WriteLine("  <keyMap modifiers=\"shiftL\">");
            } else {
                fs.WriteLine("  <keyMap modifiers=\"shift\">");
            }
            this.write_keyMap_body(fs, 1);
            fs.WriteLine("  </keyMap>");

            if (UseSeparateShift) {
                // modifier = 2 shiftR
                fs.WriteLine("  <keyMap modifiers=\"shiftR\">");
                this.write_keyMap_body(fs, 2);
                fs.WriteLine("  </keyMap>");
            }

            fs.WriteLine("</keyboard>");

            fs.Close();
            return true;
        }

        public bool Load(string path_name)
        {
            if (path_name==null || path_name=="") {
            throw new ArgumentNullException();
             }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path_name);
            // A file lacking a description element or either settings attribute fails here, before
            // the model changes.
            string desc_str = doc.SelectSingleNode("//description").InnerText;
            string layout_name = ((XmlElement)doc.SelectSingleNode("//settings[@layout]")).GetAttribute("layout");
            string use_separate_shift = ((XmlElement)doc.SelectSingleNode("//settings[@useSeparateShift]")).GetAttribute("useSeparateShift");

            // Layers merge into a fresh dictionary that is assigned only at the end, so a failure
            // partway leaves the current map, description and layout untouched.
            Dictionary<string, KeyDefinition> new_map = new Dictionary<string, KeyDefinition>();

            foreach (XmlNode node in doc.SelectNodes("//keyMap[not (@modifiers)]/map"))
            {
                XmlElement elem = (XmlElement)node;
                update_key_from_element(new_map, elem, 0);
            }

            bool separate_shift;
            XmlNode node_mod;
            // When both shiftL and shift keyMaps exist, shiftL is used and the shift keyMap is
            // ignored.
            node_mod = doc.SelectSingleNode("//keyMap[@modifiers='shiftL']");
            if (node_mod != null) {
                separate_shift = true;
            }
             else
            {
                // With neither "shiftL" nor "shift" present, node_mod is null and no shifted map
                // is read.
                node_mod = doc.SelectSingleNode("//keyMap[@modifiers='shift']");
                separate_shift = false;
            }

            if (node_mod != null) {
                foreach (XmlNode node in node_mod.SelectNodes("./map"))
                {
                    XmlElement elem = (XmlElement)node;
                    update_key_from_element(new_map, elem, 1);
                }
            }

            if (separate_shift) {
                foreach (XmlNode node in doc.SelectNodes("//keyMap[@modifiers='shiftR']/map"))
                {
                    XmlElement elem = (XmlElement)node;
                    update_key_from_element(new_map, elem, 2);
                }
            }

            this.FileDescription = desc_str;
            this.LayoutName = layout_name;
            // The useSeparateShift attribute wins over the value guessed from the keyMap names
            // above; anything other than "true" counts as false.
            this.UseSeparateShift = use_separate_shift == "true";
            this.key_map = new_map;

            return true;
        }
    }
}
