using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace zalrerix
{
    /// <summary>
    /// key_detect_dialog.xaml の相互作用ロジック
    /// 最初に押されたキーのスキャンコードを key_scan に入れて閉じる
    /// </summary>
    public partial class KeyDetectDialog : Window
    {
        /// <summary> 押されたキーのスキャンコード。拡張キーは上位バイトが 0xE0 </summary>
        public UInt16 key_scan { get; private set; }

        public KeyDetectDialog(Window owner)
        {
            this.Owner = owner;
            InitializeComponent();
        }

        private void window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // 処理中の WM_KEYDOWN の lParam: 16-23bit がスキャンコード、24bit が拡張キーのフラグ
            int param = unchecked((int)ComponentDispatcher.CurrentKeyboardMessage.lParam.ToInt64());
            key_scan = (UInt16)(((param >> 16) & 0xFF) | ((param & 0x1000000) != 0 ? 0xE000 : 0));
            e.Handled = true;
            this.DialogResult = true;
        }
    }
}
