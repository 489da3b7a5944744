using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Xunit;
using zalrerix;
using zalrerix.qsnicola;

public class KeyMapTests
{
    const string SEPARATE = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<keyboard locale=""ja"">
  <settings useSeparateShift=""true"" />
  <settings layout=""JP106"" />
  <description>NICOLA &amp; test</description>
  <keyMap>
    <map iso=""d01"" to=""。"" />
    <map iso=""A03"" control=""無変換"" />
  </keyMap>
  <keyMap modifiers=""shiftL"">
    <map iso=""D01"" to=""ぁ"" />
  </keyMap>
  <keyMap modifiers=""shiftR"">
    <map iso=""D01"" to=""&lt;"" />
  </keyMap>
</keyboard>";

    const string SHARED = @"<keyboard>
  <settings useSeparateShift=""false"" />
  <settings layout=""JP106"" />
  <description>alnum</description>
  <keyMap>
    <map iso=""C01"" to=""a"" />
  </keyMap>
  <keyMap modifiers=""shift"">
    <map iso=""C01"" to=""A"" />
    <map iso=""E14"" control=""BACKSPACE"" />
  </keyMap>
</keyboard>";

    static string write_temp(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    static KeyMapFileModel load(string text)
    {
        var model = new KeyMapFileModel();
        Assert.True(model.Load(write_temp(text)));
        return model;
    }

    [Fact]
    public void Load_separate_shift_fills_three_slots_and_control_keys()
    {
        var model = load(SEPARATE);

        Assert.True(model.UseSeparateShift);
        Assert.Equal("JP106", model.LayoutName);
        Assert.Equal("NICOLA & test", model.FileDescription);
        Assert.Equal(new[] { "。", "ぁ", "<" }, model.FindKey("D01").Chars);
        KeyDefinition muhenkan = model.FindKey("A03");
        Assert.Equal(EKeyType.CONTROL_KEY, muhenkan.Type);
        Assert.Equal((ushort)EVKey.VK_NONCONVERT, muhenkan.Control);
    }

    [Fact]
    public void Load_shared_shift_fills_two_slots()
    {
        var model = load(SHARED);

        Assert.False(model.UseSeparateShift);
        Assert.Equal(new[] { "a", "A", null }, model.FindKey("C01").Chars);
        Assert.Equal((ushort)EVKey.VK_BACK, model.FindKey("E14").Control);
    }

    [Theory]
    [InlineData(SEPARATE)]
    [InlineData(SHARED)]
    public void Save_then_load_gives_the_same_map(string text)
    {
        var model = load(text);
        string path = Path.GetTempFileName();
        Assert.True(model.Save(path));

        var again = new KeyMapFileModel();
        again.Load(path);

        Assert.Equal(model.UseSeparateShift, again.UseSeparateShift);
        Assert.Equal(model.FileDescription, again.FileDescription);
        Assert.Equal(model.KeyMap.Keys, again.KeyMap.Keys);
        foreach (var pair in model.KeyMap) {
            KeyDefinition k = again.FindKey(pair.Key);
            Assert.Equal(pair.Value.Type, k.Type);
            Assert.Equal(pair.Value.Control, k.Control);
            if (pair.Value.Type == EKeyType.GRAPH_KEY) {
                Assert.Equal(pair.Value.Chars[0], k.Chars[0]);
                Assert.Equal(pair.Value.Chars[1], k.Chars[1]);
                if (model.UseSeparateShift) {
                    Assert.Equal(pair.Value.Chars[2], k.Chars[2]);
                }
            }
        }
    }

    [Theory]
    [InlineData(@"<map to=""x"" />", typeof(XmlException))]
    [InlineData(@"<map iso=""C01"" />", typeof(XmlException))]
    [InlineData(@"<map iso=""C01"" control=""NOSUCHKEY"" />", typeof(KeyNotFoundException))]
    public void Bad_map_fails_the_load_and_keeps_the_old_map(string map, Type expected)
    {
        var model = load(SHARED);
        string bad = SHARED.Replace(@"<map iso=""C01"" to=""a"" />", map);

        Assert.Throws(expected, () => model.Load(write_temp(bad)));
        Assert.Equal("a", model.FindKey("C01").Chars[0]);
        Assert.False(model.UseSeparateShift);
    }

    [Fact]
    public void Replace_Remove_FindKey()
    {
        var model = load(SHARED);
        KeyDefinition copy = model.FindKey("C01").Clone();
        copy.Type = EKeyType.CONTROL_KEY;
        model.Replace(copy);

        Assert.Equal(EKeyType.CONTROL_KEY, model.FindKey("C01").Type);
        Assert.Single(model.KeyMap, p => p.Key == "C01");
        Assert.True(model.Remove("C01"));
        Assert.False(model.Remove("C01"));
        Assert.Null(model.FindKey("C01"));
    }

    [Fact]
    public void Type_accepts_only_graph_to_non_assign()
    {
        var k = new KeyDefinition();
        k.Type = EKeyType.NON_ASSIGN;
        Assert.Equal(EKeyType.NON_ASSIGN, k.Type);
        Assert.Throws<ArgumentOutOfRangeException>(() => k.Type = EKeyType.UNCHANGED);
        Assert.Throws<ArgumentOutOfRangeException>(() => k.Type = EKeyType.NON_ASSIGN + 1);
    }

    [Fact]
    public void JP106_maps_locations_and_scan_codes()
    {
        CLayout layout = new JP106Keyboard();

        Assert.Equal(0x01Eu, layout.get_scancode_by_loc("C01"));
        Assert.Equal("C01", layout.lookup_loc_by_scancode(0x01E));
        // 0x038 は A01 と A10 が共有し、先にある A01 が返る
        Assert.Equal("A01", layout.lookup_loc_by_scancode(0x038));
        Assert.Null(layout.lookup_loc_by_scancode(0x0FF));
        Assert.Throws<KeyNotFoundException>(() => layout.get_scancode_by_loc("Z99"));
    }

    [Fact]
    public void Shared_memory_layout_matches_send_settings_to_dll()
    {
        Assert.Equal(96, Marshal.SizeOf<SharedMemorySetting>());
        Assert.Equal(0, (int)Marshal.OffsetOf<SharedMemorySetting>("keyhook_running"));

        IntPtr mem = Marshal.AllocHGlobal(60000);
        try {
            SharedMemory.SetAccessor(mem);
            // enable_change_keymap は先頭に Int32 を書く
            Marshal.WriteInt32(mem, 1);
            Assert.Equal(1u, SharedMemory.Setting.keyhook_running);

            SharedMemory.LoadStatus().rcFocus = new WinAPI.RECT { left = 10, top = 20, right = 30, bottom = 40 };
            Assert.Equal(10, Marshal.ReadInt32(mem, 16480));
            Assert.Equal(40, Marshal.ReadInt32(mem, 16480 + 12));
        } finally {
            Marshal.FreeHGlobal(mem);
        }
    }
}
