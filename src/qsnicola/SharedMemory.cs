using System;
using System.Runtime.InteropServices;

namespace zalrerix.qsnicola
{
    /// <summary> IME情報の取得方法 </summary>
    public enum EImeAccessor : uint
    {
        /// <summary> Windows 8 からは使用不可 </summary>
        IME_ACCESSOR_CICERO_HOOK = 1,
        IME_ACCESSOR_IMM32 = 2,
    }

    /// <summary>
    /// 共有メモリ先頭の設定領域 (96 byte)。フックDLL側と同じ並び。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 96)]
    public struct SharedMemorySetting
    {
        public uint keyhook_running;
        public uint ime_accessor;
        public uint shift_method;
        public UInt16 left_oya_scan;
        public UInt16 right_oya_scan;
        public ushort disable_single_left_oya;
        public ushort disable_single_right_oya;
        public uint enable_ime_status;
        public uint show_on_composition;
        public UInt16 ime_status_font_size;
        public UInt16 ime_status_pos_base;
        public ushort status_use_caret_pos;
        public Int32 ime_status_offset_x;
        public Int32 ime_status_offset_y;
        public UInt32 ime_status_transparency;
        public uint ime_status_hide_muhenkan;
        public uint alnum_key_as_caps;
        public uint make_unicode;
        public uint sel_cand_by_main_key;
    }

    /// <summary> 2つのキー配列表の後ろにある状態領域 </summary>
    public class SharedMemoryStatus
    {
        /// <summary> 設定領域 96 byte + キー配列表 256*32 byte * 2 </summary>
        public const int OFFSET = 96 + 256 * 32 * 2;

        private readonly IntPtr _accessor;

        public SharedMemoryStatus(IntPtr accessor)
        {
            _accessor = accessor;
        }

        /// <summary> フォーカスのある要素の矩形。代入すると共有メモリに書き込む </summary>
        public WinAPI.RECT rcFocus
        {
            get { return Marshal.PtrToStructure<WinAPI.RECT>(_accessor + OFFSET); }
            set { Marshal.StructureToPtr(value, _accessor + OFFSET, false); }
        }
    }

    /// <summary> マップした共有メモリへのアクセス </summary>
    public static class SharedMemory
    {
        private static IntPtr _accessor;

        public static void SetAccessor(IntPtr accessor)
        {
            _accessor = accessor;
        }

        public static SharedMemorySetting Setting
        {
            get { return Marshal.PtrToStructure<SharedMemorySetting>(_accessor); }
        }

        public static SharedMemoryStatus LoadStatus()
        {
            return new SharedMemoryStatus(_accessor);
        }
    }
}
