/*
 * Lets the user pick the Japanese and alphanumeric key map files, the thumb-shift keys and the
 * display options for the running app. The window binds to Properties.Settings.Default, so
 * controls edit the settings directly, and the handlers read them back by casting DataContext.
 * Loaded key maps are kept in two fields until OK hands them to the controller. Cancel and closing
 * both call QsNicolaApp.reset_controls_from_registry and hide the window instead of destroying it,
 * and a window hook reshows it when the tray message arrives.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Automation;
using System.Xml;
using System.Xml.Schema;
using WF = System.Windows.Forms;


namespace zalrerix.qsnicola {
    /////////////////////////////////////////////////
    ///			キーボード配列ウィンドウ

    public partial class QsNicolaWindow : Window {

        /// <summary> タスクトレイからウィンドウを表示させるメッセージ </summary>
        private const uint WM_TASKTRAY_NOTIFY = 1034;

        /// <summary>
        /// These are static so the static wndProc can reach the window; constructing a second
        /// window overwrites _this_window, so the hook then acts on the newest one.
        /// </summary>
        private static QsNicolaApp _controller;
        private static QsNicolaWindow _this_window;

        /// <summary>
        /// The constructor sets this to null, so the first read of Layout creates it.
        /// </summary>
        CLayout _layout;
        /// <summary> 現在選択中の配列 </summary>
        public CLayout Layout { 
            get {
                // The JP106Keyboard default is created on first access, for example by the
                // thumb-key buttons, and reused afterwards.
                if(_layout == null) {
                    // 未設定なら JP106 で初期化
                    _layout = new JP106Keyboard();
                }
                return _layout;
            }
        }

        /// <summary> 英数キー配列モデル </summary>
        private KeyMapFileModel key_map_alnum;

        /// <summary> 日本語キー配列モデル </summary>
        private KeyMapFileModel key_map_ja;

        /// <summary> 現在有効なアルファベット用キーマップ </summary>
        public KeyMapFileModel AlnumKeyMap { get { return key_map_alnum; } }
        
        /// <summary> 現在有効な日本語用キーマップ </summary>
        public KeyMapFileModel JaKeyMap { get { return key_map_ja; } }


		public QsNicolaWindow(QsNicolaApp app)
		{
            _controller = app;
            _this_window = this;

            // Every handler below casts DataContext back to Settings, so assigning any other
            // object here makes those casts throw.
            this.DataContext = Properties.Settings.Default;

            _layout = null;
            InitializeComponent();
        }

        /// <summary>
        /// ウィンドウを開いたときの処理
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // This is safe to call this early because update_oya_buttons returns at once if the
            // buttons do not exist yet.
            update_oya_buttons();

            // 環境によってTSFは使えないので、それを加味して使えないラジオボタンを無効にする
            Version ver = System.Environment.OSVersion.Version;
            // For example, 6.1 keeps both radios enabled, while 6.2, 6.3 and 10.0 disable them.
            if ((ver.Major == 6 && ver.Minor >= 2) || ver.Major > 6) {
                //Win8, Win8.1, Win10 では TSFモードはない
                radio_imm.IsEnabled = false;
                radio_tsf.IsEnabled = false;
            }

            // The native handle exists by the Loaded event, so the hook can be attached here
            // rather than in the constructor.
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            HwndSource hwndSource = HwndSource.FromHwnd(hWnd);
            hwndSource.AddHook(new HwndSourceHook(wndProc));

            // This lets WM_TASKTRAY_NOTIFY pass the window message filter, so the message can
            // arrive from processes that the filter would otherwise block.
            WinAPI.ChangeWindowMessageFilterEx(hWnd, WM_TASKTRAY_NOTIFY, WinAPI.ChangeFilterAction.MSGFLT_ALLOW, IntPtr.Zero);
        }

        /// <summary>
        /// WndProc のコールバック
        /// </summary>
        /// <returns></returns>
        static IntPtr wndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only the tray message is handled; every other message leaves handled false and goes
            // on to WPF's normal processing.
            if (msg == WM_TASKTRAY_NOTIFY) {
                _this_window.WindowState = WindowState.Normal;
                _this_window.Show();
                _this_window.Activate();
                handled = true;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// ウィンドウを閉じる代わりに設定を戻して隠す
        /// </summary>
        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive, so wndProc can show it again
            // later.
            QsNicolaApp.reset_controls_from_registry();
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        ///  現在のUIで指定されているキー配列でリロードを試みる
        /// </summary>
        public bool reload_key_maps()
        {
            // The result is true only if the Japanese file is set and loads, and the alphanumeric
            // file is either empty or loads; an empty Japanese name counts as a problem, but an
            // empty alphanumeric name does not.
            bool has_problem = false;

            zalrerix.qsnicola.Properties.Settings bindings = (zalrerix.qsnicola.Properties.Settings)DataContext;

			// 日本語用変換
			if (string.IsNullOrEmpty(bindings.JaKeymapFileName)) {
				key_map_ja = null;
                has_problem = true;
            } else {
                // On failure load_key_map has already shown a message box, so this code only
                // records the problem.
                var model = load_key_map(bindings.JaKeymapFileName);
				if(model != null) {
                    key_map_ja = model;
				} else {
					this.key_map_ja = null;
                    has_problem = true;
                }
			}

            // 日本語の同時打鍵モードに合わせる
            if(this.key_map_ja != null && key_map_ja.UseSeparateShift) {
                this.radioButton_sync.IsChecked = true;
                this.radioButton_prefix.IsEnabled = false;
            }else {
                this.radioButton_prefix.IsEnabled = true;
            }

            // アルファベットなどの配列の指定

            if (string.IsNullOrEmpty(bindings.EnKeymapFileName)) {
                key_map_alnum = null;

            } else {
                var model = load_key_map(bindings.EnKeymapFileName);
                if (model != null) {
                    this.key_map_alnum = model;

                } else {
                    this.key_map_alnum = null;
                    has_problem = true;
                }
            }

            return !has_problem;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Either model may be null here; the other options have already been written into
            // Settings.Default by the bindings.
            _controller.update_settings(this.key_map_alnum, this.key_map_ja);
            this.Hide();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            QsNicolaApp.reset_controls_from_registry();

            this.Hide();
        }

        /// <summary>
        /// Returns the dialog only when the user pressed OK, and null on cancel, so callers test
        /// for null before reading FileName.
        /// </summary>
        private static WF.OpenFileDialog choose_kmd2_file()
        {
            var dlg = new WF.OpenFileDialog();
            dlg.DefaultExt = ".kmd2";
            dlg.Filter = "キー配列ファイル(*.kmd2)|*.kmd2|すべてのファイル(*.*)|*.*";
            if (dlg.ShowDialog() == WF.DialogResult.OK) {
                return dlg;
            }

            return null;
        }

        /// <summary> 指定されたファイル名のkmd2のロードを試みます。 </summary>
        /// <param name="filename"> 読み込むファイル名 </param>
        private static KeyMapFileModel load_key_map(string filename)
        {
            // A null name throws, but an empty string is passed on to Load.
            if (filename == null) {
                throw new ArgumentNullException();
            }
            var model = new KeyMapFileModel();
            try {
                // A false result and the three caught exception types all end in a message box and
                // null; any other exception propagates to the caller.
                if (!model.Load(filename)) {
                    MessageBox.Show("ファイル読み込み中にエラー発生");
                    return null;
                }
                return model;

            } catch (System.IO.FileNotFoundException ex) {
                MessageBox.Show("ファイルが見つからない: "+ex.Message);
            } catch (System.IO.DirectoryNotFoundException ex) {
                MessageBox.Show("フォルダが見つからない: " + ex.Message);
            } catch (System.Xml.XmlException ex) {
                MessageBox.Show("ファイルが不正: " + ex.Message);
            }
            return null;
        }

        private void chooseFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = choose_kmd2_file();
            if (dlg == null) {
                return;
            }

            // The file name is stored in the settings only after the file loads, so a bad file
            // never replaces a working setting.
            var model = load_key_map(dlg.FileName);
            if(model != null) {
                zalrerix.qsnicola.Properties.Settings bindings = (zalrerix.qsnicola.Properties.Settings)DataContext;
                bindings.JaKeymapFileName = dlg.FileName;

                //keymap書き換え
                this.key_map_ja = model;

                if (this.key_map_ja != null && key_map_ja.UseSeparateShift) {
                    this.radioButton_sync.IsChecked = true;
                    this.radioButton_prefix.IsEnabled = false;
                } else {
                    this.radioButton_prefix.IsEnabled = true;
                }

                this.okButton.IsEnabled = true;
            } else {
                // OK stays enabled after a failed pick if an earlier Japanese map is still loaded.
                if(this.key_map_ja == null) {
                    this.okButton.IsEnabled = false;
                }
            }
        }
       
        private void aboutButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new AboutDialog(this);
            dlg.ShowDialog();
        }

        private void menu_exit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _controller.menu_exit_Click(sender, e);
        }

        private void en_chooseFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = choose_kmd2_file();
            if(dlg == null) {
                return ;
            }

            // Unlike the Japanese picker, this leaves the OK button alone; a failed load keeps
            // both the previous model and the previous file name.
            KeyMapFileModel model = load_key_map(dlg.FileName);
            if (model != null) {
                zalrerix.qsnicola.Properties.Settings bindings = (zalrerix.qsnicola.Properties.Settings)DataContext;
                bindings.EnKeymapFileName = dlg.FileName;

                //keymap書き換え
                this.key_map_alnum = model;
            }
        }
        /// <summary>
        /// 親指シフトキースキャンコードを設定するための、ボタン（左親指キー）が押された
        /// </summary>
        private void oya_left_button_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new KeyDetectDialog(this);
            var res = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true commits the detected
            // scan code.
            if (res.HasValue && res.Value) {
                // ダイアログでOKを押した場合 
                zalrerix.qsnicola.Properties.Settings bindings = (zalrerix.qsnicola.Properties.Settings)DataContext;
                // set_left_oya_scan stores the scan code and then derives the displayed key name
                // from the virtual key that the scan code maps to.
                bindings.set_left_oya_scan(Layout, dlg.key_scan);
            }
        }

        /// <summary>
        /// 親指シフトキースキャンコードを設定するための、ボタン（右親指キー）が押された
        /// </summary>
        private void oya_right_button_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new KeyDetectDialog(this);
            var res = dlg.ShowDialog();
            if (res.HasValue && res.Value) {
                // ダイアログでOKを押した場合 
                zalrerix.qsnicola.Properties.Settings bindings = (zalrerix.qsnicola.Properties.Settings)DataContext;
                bindings.set_right_oya_scan(Layout, dlg.key_scan);
            }
        }
        
        // 親指シフトキーボタンの状態を更新
        private void update_oya_buttons(){
            // WindowLoaded時はまだ初期化されていない場合もある
            if(this.oya_left_button == null) {
                // The radio Checked events can fire during InitializeComponent, before these
                // fields are assigned.
                return ;
            }
            // 同時打鍵でなければ押せない
            if (this.radioButton_prefix.IsChecked.HasValue) {
                // Prefix mode turns off all four thumb-key controls; a prefix radio that is
                // unchecked or null leaves them enabled.
                if (this.radioButton_prefix.IsChecked.Value) {
                    this.oya_left_button.IsEnabled = false;
                    this.oya_right_button.IsEnabled = false;
                    this.disable_sole_left_shift.IsEnabled = false;
                    this.disable_sole_right_shift.IsEnabled = false;
                    return;
                }
            }
            this.oya_left_button.IsEnabled = true;
            this.oya_right_button.IsEnabled = true;
            this.disable_sole_left_shift.IsEnabled = true;
            this.disable_sole_right_shift.IsEnabled = true;
        }

        private void radioButton_sync_Checked(object sender, RoutedEventArgs e)
        {
            update_oya_buttons();
        }

        private void radioButton_prefix_Checked(object sender, RoutedEventArgs e)
        {
            update_oya_buttons();
        }

        private void en_clearButton_Click(object sender, RoutedEventArgs e)
        {
            zalrerix.qsnicola.Properties.Settings bindings = (zalrerix.qsnicola.Properties.Settings)this.DataContext;
            // Clearing the name makes reload_key_maps treat the alphanumeric map as absent rather
            // than as an error.
            bindings.EnKeymapFileName = null;

            key_map_alnum = null;
        }

        private void imeStatusColorButton_Click(object sender, RoutedEventArgs e)
        {
            var colorDialog = new WF.ColorDialog();
            colorDialog.ShowDialog();
        }

        private void caretCheckBox_OnChanged(object sender, RoutedEventArgs e) {
            var isChecked = (sender as CheckBox).IsChecked.Value;

            // This event can fire while the XAML is still being built, before the position boxes
            // exist, so the null check skips that early call.
            if(caretPosX != null && caretPosY != null) {
                caretPosX.IsEnabled = isChecked;
                caretPosY.IsEnabled = isChecked;
            }
        }
    }

}
