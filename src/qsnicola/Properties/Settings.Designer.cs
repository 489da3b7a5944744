using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace zalrerix.qsnicola.Properties {
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.5.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        public Settings()
        {
            
         
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        private string _left_oya_keyname;
        private string _right_oya_keyname;

        /// <summary>左の親指キーの名前を保持 /// 変更してもScanコードは再設定されない </summary>
        public string LeftOyaKeyName
        {
            get { return _left_oya_keyname; }
            protected set {
                _left_oya_keyname = value;
                this.OnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("LeftOyaKeyName"));
            }
        }
        /// <summary>右の親指キーの名前を保持 /// 変更してもScanコードは再設定されない </summary>
        public string RightOyaKeyName
        {
            get { return _right_oya_keyname; }
            protected set {
                _right_oya_keyname = value;
                this.OnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("RightOyaKeyName"));
            }
        }

        
        // Scanコードから、キー名を設定するためのユーティリティメソッド 左親指キーのみ
        public void set_left_oya_scan(CLayout layout, UInt16 scancode)
        {
            this.LeftOyaKeyScan = scancode;
            UInt16 vk_code = (UInt16)WinAPI.MapVirtualKey(scancode, WinAPI.EMapType.MAPVK_VSC_TO_VK_EX);

            this.LeftOyaKeyName = CLayout.get_vk_name(vk_code, 0);
        }
        // Scanコードから、キー名を設定するためのユーティリティメソッド 右親指キーのみ
        public void set_right_oya_scan(CLayout layout, UInt16 scancode)
        {
            this.RightOyaKeyScan = scancode;
            UInt16 vk_code = (UInt16)WinAPI.MapVirtualKey(scancode, WinAPI.EMapType.MAPVK_VSC_TO_VK_EX);

            this.RightOyaKeyName = CLayout.get_vk_name(vk_code, 0);
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        /// <summary>キーマップ(日本語)格納 </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string JaKeymapFileName {
            get {
                return ((string)(this["JaKeymapFileName"]));
            }
            set {
                this["JaKeymapFileName"] = value;
            }
        }
        
        /// <summary>
        /// 前置候補のうち、メイン数字が存在するほうを自動的に選択する
        /// 例）候補ウィンドウ▶▷⑦▶▷に対し、Shift+0を押して先頭候補を指定した場合、▶で確定ではなく⑦で確定する   
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SelectCandidateByMainNum
        {
            get
            {
                return ((bool)(this["SelectCandidateByMainNum"]));
            }
            set
            {
                this["SelectCandidateByMainNum"] = value;
            }
        }

        /// <summary>最後に何をシフト(親指シフトかシフトキー)モードで起動したか 1:親指 2:シフトキー</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public uint JaShiftMethod {
            get {
                return ((uint)(this["JaShiftMethod"]));
            }
            set {
                this["JaShiftMethod"] = value;
            }
        }
        /// <summary>
        /// 左親指キーのスキャンキー
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public UInt16 LeftOyaKeyScan {
            get {
                return ((UInt16)(this["LeftOyaKeyScan"]));
            }
            set {
                this["LeftOyaKeyScan"] = value;
            }
        }
        /// <summary>
        /// 右親指キーのスキャンコード
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public UInt16 RightOyaKeyScan {
            get {
                return ((UInt16)(this["RightOyaKeyScan"]));
            }
            set {
                this["RightOyaKeyScan"] = value;
            }
        }
        /// <summary>
        /// 左親指キー専用打鍵時のシフトキーを無効化
        /// 単打鍵し終わってから親指キーをDOWNしても、キー入力が他のアプリで入力されてしまうのを防ぐ
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisableSoleLeft {
            get {
                return ((bool)(this["DisableSoleLeft"]));
            }
            set {
                this["DisableSoleLeft"] = value;
            }
        }

        /// <summary>キーマップ(英数語)格納 </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EnKeymapFileName
        {
            get
            {
                return ((string)(this["EnKeymapFileName"]));
            }
            set
            {
                this["EnKeymapFileName"] = value;
            }
        }

        /// <summary>英数キーでレイアウト変更の有効化フラグ</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableChangeKeymap
        {
            get
            {
                return ((bool)(this["EnableChangeKeymap"]));
            }
            set
            {
                this["EnableChangeKeymap"] = value;
            }
        }

        /// <summary>
        /// 右親指キー専用打鍵時のシフトキーを無効化
        /// 単打鍵し終わってから親指キーをDOWNしても、キー入力が他のアプリで入力されてしまうのを防ぐ
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisableSoleRight
        {
            get
            {
                return ((bool)(this["DisableSoleRight"]));
            }
            set
            {
                this["DisableSoleRight"] = value;
            }
        }

        /// <summary>
        /// ユニコードでのキー入力を試みる
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MakeUnicode
        {
            get
            {
                return ((bool)(this["MakeUnicode"]));
            }
            set
            {
                this["MakeUnicode"] = value;
            }
        }

        /// <summary>IMEステータスの更新を行うかどうか</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableImeStatus
        {
            get
            {
                return ((bool)(this["EnableImeStatus"]));
            }
            set
            {
                this["EnableImeStatus"] = value;
            }
        }

        /// <summary>入力中状態のときにだけ表示するか</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowOnComposition
        {
            get
            {
                return ((bool)(this["ShowOnComposition"]));
            }
            set
            {
                this["ShowOnComposition"] = value;
            }
        }

        /// <summary>IME情報の取得方法</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public UInt32 ImeAccessor
        {
            get
            {
                return ((UInt32)(this["ImeAccessor"]));
            }
            set
            {
                this["ImeAccessor"] = value;
            }
        }
        /// <summary>ステータス表示 文字サイズ</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public UInt16 StatusFontSize
        {
            get
            {
                return ((UInt16)(this["StatusFontSize"]));
            }
            set
            {
                this["StatusFontSize"] = value;
            }
        }
        /// <summary>ステータス表示 位置の起点</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public UInt16 StatusPosBase
        {
            get
            {
                return ((UInt16)(this["StatusPosBase"]));
            }
            set
            {
                this["StatusPosBase"] = value;
            }
        }
        /// <summary>ステータス表示 横位置</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public Int32 StatusPosX
        {
            get
            {
                return ((Int32)(this["StatusPosX"]));
            }
            set
            {
                this["StatusPosX"] = value;
            }
        }
        /// <summary>ステータス表示 縦位置</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public Int32 StatusPosY
        {
            get
            {
                return ((Int32)(this["StatusPosY"]));
            }
            set
            {
                this["StatusPosY"] = value;
            }
        }
        /// <summary>ステータス表示 透明度</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("190")]
        public UInt32 StatusTransparency
        {
            get
            {
                return ((UInt32)(this["StatusTransparency"]));
            }
            set
            {
                this["StatusTransparency"] = value;
            }
        }
        /// <summary>
        /// 無変換時にステータスを隠すかどうか
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StatusHideMuhenkan
        {
            get
            {
                return ((bool)(this["StatusHideMuhenkan"]));
            }
            set
            {
                this["StatusHideMuhenkan"] = value;
            }
        }

        /// <summary>キャレット位置を利用するかどうか</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool StatusUseCaretPos
        {
            get
            {
                return ((bool)(this["StatusUseCaretPos"]));
            }
            set
            {
                this["StatusUseCaretPos"] = value;
            }
        }

        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());
    }
}
