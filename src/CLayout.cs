/*
 * Base for keyboard layouts that map location strings to scancodes and back, with a shared way to
 * label a virtual-key code. A fixed table names the control keys, and any other code is labelled
 * by asking Windows which character it produces, optionally as if Shift were held.
 */
using System.Collections.Generic;
using System.Text;

namespace zalrerix
{
    public abstract class CLayout
    {
        private readonly string _name;

        /// <summary>
        /// Keyed by virtual-key code. get_control_names hands out this same table, and the key-map
        /// file format uses it in both directions, so renaming an entry changes what files are
        /// written with and accepted with.
        /// </summary>
        private static readonly Dictionary<ushort, string> control_names = new Dictionary<ushort, string>()
        {
            { (ushort)(EVKey.VK_BACK),      "BACKSPACE" },
            { (ushort)(EVKey.VK_TAB),       "TAB" },
            { (ushort)(EVKey.VK_RETURN),    "ENTER" },

            { (ushort)(EVKey.VK_KANJI),      "漢字" },
            { (ushort)(EVKey.VK_ESCAPE),     "ESC" },
            { (ushort)(EVKey.VK_CONVERT),    "変換" },
            { (ushort)(EVKey.VK_NONCONVERT), "無変換" },

            { (ushort)(EVKey.VK_SPACE),      "SPACE" },
            { (ushort)(EVKey.VK_DELETE),      "DELETE" },
            { (ushort)(EVKey.VK_APPS),      "Apps" },

            { 0xF0,   "英数"},
            { 0xF2,   "ひらがな"},
            { 0xF3,   "半角/全角"},
        };

        public string Name { get { return _name; } }
        protected CLayout(string name)
        {
            _name = name;
        }

        public static Dictionary<ushort, string> get_control_names() { return control_names; }

        public abstract uint get_scancode_by_loc(string loc);
        public abstract string lookup_loc_by_scancode(uint scancode);
        public static string get_vk_name(ushort vk_code, int shift = 0)
        {
            if (control_names.ContainsKey(vk_code))
            {
                return control_names[vk_code];
            }
            else
            {
                // All 256 key-state entries start at zero, meaning no key is down. Any positive
                // shift sets the high bit 0x80 on the three Shift entries, marking them pressed,
                // so the text returned is the shifted character.
                StringBuilder buf = new StringBuilder(20);
                byte[] key_status = new byte[256];
                //get status of SHIFT key
                if (shift > 0)
                {
                    key_status[(byte)EVKey.VK_SHIFT] = key_status[(byte)EVKey.VK_LSHIFT] = key_status[(byte)EVKey.VK_RSHIFT] = 0x80;
                }

                // Scan code 0 is passed, so the result depends only on vk_code and the prepared
                // key state. The text returned is whatever the call left in the 20-character
                // buffer.
                WinAPI.ToUnicode(vk_code, 0, key_status, buf, buf.Capacity, 0);
                
                return buf.ToString();

            }

        }
    }
}
