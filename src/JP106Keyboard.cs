/*
 * Implements the JP106 layout with one static table from location strings to scancodes. Forward
 * lookups index the table directly, and reverse lookups scan it.
 */
using System.Collections.Generic;

namespace zalrerix
{
    class JP106Keyboard : CLayout
    {
        /// <summary>
        /// Several locations share a scancode: A05 and A06 both hold 0, A01 and A10 hold 0x038, and
        /// A99 and A12 hold 0x01D. Forward lookups still give each location its own value, but a
        /// reverse lookup can return only one location of each pair.
        /// </summary>
        private readonly static Dictionary<string, uint> loc_to_scancode = new Dictionary<string, uint>()
        {
            { "F00", 0x001 }, { "E00", 0x029 },

            { "E01", 0x002 }, { "E02", 0x003 }, { "E03", 0x004 }, { "E04", 0x005 }, { "E05", 0x006 },
            { "E06", 0x007 }, { "E07", 0x008 }, { "E08", 0x009 }, { "E09", 0x00A }, { "E10", 0x00B },
            { "E11", 0x00C }, { "E12", 0x00D }, { "E13", 0x07D }, { "E14", 0x00E },

            { "D00", 0x00F }, { "D01", 0x010 }, { "D02", 0x011 }, { "D03", 0x012 }, { "D04", 0x013},
            { "D05", 0x014 }, { "D06", 0x015 }, { "D07", 0x016 }, { "D08", 0x017 }, { "D09", 0x018 },
            { "D10", 0x019 }, { "D11", 0x01A }, { "D12", 0x01B }, { "D13", 0x01C },

            { "C00", 0x03A }, { "C01", 0x01E }, { "C02", 0x01F }, { "C03", 0x020 }, { "C04", 0x021 },
            { "C05", 0x022 }, { "C06", 0x023 }, { "C07", 0x024 }, { "C08", 0x025 }, { "C09", 0x026 },
            { "C10", 0x027 }, { "C11", 0x028 }, { "C12", 0x02B },

            { "B99", 0x02A }, { "B01", 0x02C }, { "B02", 0x02D }, { "B03", 0x02E }, { "B04", 0x02F },
            { "B05", 0x030 }, { "B06", 0x031 }, { "B07", 0x032 }, { "B08", 0x033 }, { "B09", 0x034 },
            { "B10", 0x035 }, { "B11", 0x073 }, { "B12", 0x036 },

            { "A99", 0x01D }, { "A00", 0x05B }, { "A01", 0x038 }, { "A03", 0x07B },
            { "A04", 0x039 }, { "A05",    0x0 }, { "A06",    0x0 }, { "A08", 0x079 }, { "A09", 0x070 },
            { "A10", 0x038 }, { "A11", 0x05D }, { "A12", 0x01D },
        };

        public JP106Keyboard() : base("JP106") { }
        /// <summary>
        /// Linear search over the table that returns the first location whose value matches in
        /// enumeration order, or null when none matches. For example, 0x0FF gives null because no
        /// entry holds it.
        /// </summary>
        public override string lookup_loc_by_scancode(uint scancode)
        {
            foreach (KeyValuePair<string, uint> pair in loc_to_scancode)
            {
                if (pair.Value == scancode)
                {
                    return pair.Key;
                }
            }
            return null;
        }
        /// <summary>
        /// Throws KeyNotFoundException for a location absent from the table, so callers must pass
        /// one of the keys above, spelled in upper case as KeyMapFileModel stores them.
        /// </summary>
        public override uint get_scancode_by_loc(string loc)
        {
            return loc_to_scancode[loc];
        }
    }
}
