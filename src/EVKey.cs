namespace zalrerix
{
    /// <summary> Windows の仮想キーコード </summary>
    public enum EVKey : ushort
    {
        VK_BACK = 0x08,
        VK_TAB = 0x09,
        VK_RETURN = 0x0D,
        VK_SHIFT = 0x10,
        VK_KANJI = 0x19,
        VK_ESCAPE = 0x1B,
        VK_CONVERT = 0x1C,
        VK_NONCONVERT = 0x1D,
        VK_SPACE = 0x20,
        VK_DELETE = 0x2E,
        VK_APPS = 0x5D,
        VK_LSHIFT = 0xA0,
        VK_RSHIFT = 0xA1,
    }
}
