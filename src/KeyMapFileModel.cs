using System;

namespace zalrerix {
    public enum EKeyType {
        /// <summary> 未定義 </summary>
        UNCHANGED,
        /// <summary> 通常の英数字キー  </summary>
        GRAPH_KEY,
        /// <summary> 制御キー </summary>
        CONTROL_KEY,
        /// <summary> 割り当てなし </summary>
        NON_ASSIGN
    }

    /// <summary> 
    /// 少なくともShiftは押した状態で同時に打鍵した場合にどの文字を入力するかという設定を管理する構造体
    /// </summary>
    struct Scan8 {
        /// <summary>
        /// Eight 16-bit scan codes held by value, one slot per simultaneous-press entry.
        /// </summary>
        private UInt16 s1;
        private UInt16 s2;
        private UInt16 s3;
        private UInt16 s4;
        private UInt16 s5;
        private UInt16 s6;
        private UInt16 s7;
        private UInt16 s8;
    }


}
