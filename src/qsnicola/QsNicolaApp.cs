using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using zalrerix.qsnicola.Properties;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
namespace zalrerix.qsnicola
{
    public class QsNicolaApp : Application
    {
        [DllImport("qsnicola_rt.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr create_mmf(string name, int need_size, string ns_name, out IntPtr ns_handle, out uint error);

        const uint PRIVATE_NAMESPACE_FLAG_DESTROY = 0x1;
        const uint WM_QS_ACTIVATE = 0x040A;

        IntPtr hMmf, hPrivNs, m_accessor;
        uint reset_msgid;

        Process wrapper32_proc, wrapper64_proc;

        NotifyIcon notify_icon;
        ToolStripMenuItem notify_enable_item;

        QsNicolaWindow setting_window;
        System.Threading.Mutex mutex;

        AutomationFocusChangedEventHandler m_focus_handler;
        AutomationElement m_focused_element;

        ~QsNicolaApp()
        {
            if (m_accessor != IntPtr.Zero)
            {
                WinAPI.UnmapViewOfFile(m_accessor);
                m_accessor = IntPtr.Zero;
            }
            if (hMmf != IntPtr.Zero)
            {
                WinAPI.CloseHandle(hMmf);
                hMmf = IntPtr.Zero;
            }
            if (hPrivNs != IntPtr.Zero)
            {
                WinAPI.ClosePrivateNamespace(hPrivNs, PRIVATE_NAMESPACE_FLAG_DESTROY);
                hPrivNs = IntPtr.Zero;
            }
        }
        private static void activate_window(Process target_proc, string wnd_title)
        {
            IntPtr target_wnd = IntPtr.Zero;
            WinAPI.EnumWindows(new WinAPI.EnumWindowsProc((hWnd, lParam) => {
                uint wnd_pid = 0;
                WinAPI.GetWindowThreadProcessId(hWnd, out wnd_pid);
                if (wnd_pid == target_proc.Id) {
                    StringBuilder sb = new StringBuilder(1000);
                    if (WinAPI.GetWindowText(hWnd, sb, sb.Capacity) > 0) {
                        if (sb.ToString().IndexOf(wnd_title) >= 0) {
                            target_wnd = hWnd;
                            return 0;
                        }
                    }
                }
                return 1; // continue
            }), IntPtr.Zero);

            if (target_wnd == IntPtr.Zero) {
                MessageBox.Show("internal error: activate_window(): why handle 0?");
                return;
            }

            WinAPI.SendMessage(target_wnd, (WinAPI.WMsg)WM_QS_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
        }

        void Application_Startup(object sender, StartupEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                Shutdown();
                return;
            }

            mutex = new System.Threading.Mutex(false, "qsnicola_doublecheck");
            if (!mutex.WaitOne(0, false))
            {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName);
                foreach (Process p in processes)
                {
                    if (p.Id != System.Diagnostics.Process.GetCurrentProcess().Id)
                    {
                        activate_window(p, "Q's Zalrerix");
                        break;
                    }
                }
                mutex.Close();
                mutex = null;

                Shutdown();
                return;
            }

            
            uint error = 987;
            hMmf = create_mmf("qsnicola_setting", 60000, null, out hPrivNs, out error);
            if (hMmf == IntPtr.Zero)
            {
                string message = string.Format("internal error: 共有メモリの確保に失敗 at {0}, error code = {1}", error, Marshal.GetLastWin32Error());
                MessageBox.Show(message, "internal error", MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown();
                return;
            }

            m_accessor = WinAPI.MapViewOfFile(hMmf, WinAPI.FILE_MAP_READ | WinAPI.FILE_MAP_WRITE, 0, 0, 0/*size all*/);
            SharedMemory.SetAccessor(m_accessor);
            start_uia_listening();
            reset_controls_from_registry();
            
            // Windows 8 から IME_ACCESSOR_CICERO_HOOK が使用不可に。していた場合変更する
            Settings settings = Settings.Default;
            Version os_v = Environment.OSVersion.Version;
            if ((os_v.Major == 6 && os_v.Minor >= 2) || os_v.Major > 6)
            { 
                if(settings.ImeAccessor != (uint)EImeAccessor.IME_ACCESSOR_IMM32)
                {
                    settings.ImeAccessor = (uint)EImeAccessor.IME_ACCESSOR_IMM32;
                    settings.Save();
                }
            }

            setting_window = new QsNicolaWindow(this);
            setup_notify_icon();
            reset_msgid = WinAPI.RegisterWindowMessage("qsnico_reset_hook");
            bool show_window = !setting_window.reload_key_maps();
            send_settings_to_dll(settings, setting_window.AlnumKeyMap, setting_window.JaKeyMap);

            if (show_window) {
                // show window for the first time startup
                setting_window.WindowState = WindowState.Normal;
                setting_window.Show();

            } else {
                setting_window.Show();
                setting_window.Hide();
            }
            start_dlls();
        }

        void start_uia_listening()
        {
            m_focus_handler = new AutomationFocusChangedEventHandler(OnFocusChanged);

            Automation.AddAutomationFocusChangedEventHandler(m_focus_handler);
        }

        static WinAPI.RECT RectToRECT(Rect in_rect)
        {
            WinAPI.RECT out_rect;
            out_rect.left = (int)in_rect.Left;
            out_rect.top = (int)in_rect.Top;
            out_rect.right = (int)in_rect.Right;
            out_rect.bottom = (int)in_rect.Bottom;
            return out_rect;
        }
        void OnFocusChanged(object src, AutomationFocusChangedEventArgs e)
        {
            m_focused_element = src as AutomationElement;
            if (m_focused_element == null) return;
            SharedMemoryStatus status = SharedMemory.LoadStatus();

            // update focus info
            try {
                status.rcFocus = RectToRECT(m_focused_element.Current.BoundingRectangle);
            } catch(ElementNotAvailableException e1) {
                Console.WriteLine("exception: " + e1.Message);
            }
        }
        void App_Exit(object sender, ExitEventArgs e)
        {
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
                mutex = null;
            }
        }
        void setup_notify_icon()
        {
            ContextMenuStrip menu;
            ToolStripMenuItem prop;

            notify_icon = new System.Windows.Forms.NotifyIcon();

            notify_icon.Icon = zalrerix.qsnicola.Properties.Resources.idr_main;
            
            notify_icon.Visible = true;
            notify_icon.Text = "Q's Zalrerix 8";

            menu = new ContextMenuStrip();
            prop = new ToolStripMenuItem();
            prop.Text = "設定...";
            prop.Font = new System.Drawing.Font(prop.Font, prop.Font.Style | System.Drawing.FontStyle.Bold);
            prop.Click += new EventHandler(notify_menu_prop_Click);
            notify_icon.DoubleClick += new EventHandler(notify_menu_prop_Click);
            notify_enable_item = new ToolStripMenuItem();
            notify_enable_item.Text = "配列変更を有効化";
            notify_enable_item.Checked = true;
            notify_enable_item.Click += new EventHandler(notify_menu_enable_Click);
            menu.Items.AddRange(new System.Windows.Forms.ToolStripMenuItem[] { prop, notify_enable_item });
            notify_icon.ContextMenuStrip = menu;

        }
        void notify_menu_enable_Click(object sender, EventArgs e)
        {
            notify_enable_item.Checked = !notify_enable_item.Checked;
            enable_change_keymap(notify_enable_item.Checked);
        }
        void enable_change_keymap(bool enable)
        {
            Settings settings = Settings.Default;
            settings.EnableChangeKeymap = enable;
            settings.Save();

            Marshal.WriteInt32(m_accessor, (enable ? 1 : 0));
        }

        void notify_menu_prop_Click(object sender, EventArgs e)
        {
            setting_window.WindowState = WindowState.Normal;
            setting_window.Show();
            setting_window.Activate();
        }
        public void menu_exit_Click(object sender, EventArgs e)
        {
            notify_icon.Dispose();
            kill_dlls();
            Application.Current.Shutdown();
        }

        Process new_wrapper(string filename)
        {
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = filename;
            proc.StartInfo.Arguments = "/s"; // application specific argument
            proc.StartInfo.CreateNoWindow = true;
            proc.Exited += new EventHandler(proc_Exited);
            proc.EnableRaisingEvents = true;
            return proc;
        }

        bool start_dlls()
        {
            if (wrapper32_proc != null) return true;
            try {
                wrapper32_proc = new_wrapper("dllwrapper32.exe");
                wrapper32_proc.Start();
                if (Environment.Is64BitOperatingSystem)
                {
                    wrapper64_proc = new_wrapper("dllwrapper64.exe");
                    wrapper64_proc.Start();
                }

            } catch (Win32Exception ex) {
                MessageBox.Show("internal error: wrapperファイルを実行できませんでした。再インストールしてください: " + ex.Message);
                kill_dlls();
                return false;
            }
            return true;

        }

        void proc_Exited(object sender, EventArgs args)
        {
        }

        void kill_dlls()
        {
            if(wrapper32_proc != null)
            {
                try {
                    IntPtr wnd = WinAPI.FindWindow("QS_DLLWRAPPER", null);
                    if (wnd != IntPtr.Zero)
                    {
                        WinAPI.PostMessage(wnd, WinAPI.WMsg.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    }
                    
                    wrapper32_proc.Close();
                }
                catch (InvalidOperationException)
                {
                }
                wrapper32_proc = null;
            }

            if(wrapper64_proc != null)
            {
                try
                {
                    IntPtr wnd = WinAPI.FindWindow("QS_DLLWRAPPER64", null);
                    if (wnd != IntPtr.Zero)
                    {
                        WinAPI.PostMessage(wnd, WinAPI.WMsg.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    }

                    wrapper64_proc.Close();
                }
                catch (InvalidOperationException)
                {
                }
                wrapper64_proc = null;
            }
          
        }


        static int copy_str_to_bytes(string s, byte[] r, int p)
        {
            if (s == null) {
                throw new ArgumentNullException("internal error.");
            }
            for (int idx = 0; idx < s.Length; ++idx) {
                r[p++] = (byte)(s[idx] & 0xff);
                r[p++] = (byte)((s[idx] & 0xff00) >> 8);
                if (idx == 3) {
                    break; // 最大4文字
                }
            }
            return p;
        }
        static byte[] serialize_key(CLayout layout, KeyDefinition k)
        {
            if (k == null)
            {
                throw new ArgumentNullException("internal error: k missing");
            }

            byte[] buf = new byte[32];
            int offset = 0;
            uint scancode = layout.get_scancode_by_loc(k.Location);
            byte[] tmp_buf;


            tmp_buf = BitConverter.GetBytes(scancode);
            Buffer.BlockCopy(tmp_buf, 0, buf, offset, 2);
            offset += 4;

            tmp_buf = BitConverter.GetBytes((uint)k.Type);
            Buffer.BlockCopy(tmp_buf, 0, buf, offset, 4);
            offset += 4;

            if (k.Type == EKeyType.GRAPH_KEY)
            {
                if (k.Chars[0] != null) {
                    copy_str_to_bytes(k.Chars[0], buf, offset);
                }
                offset += 8;
                if (k.Chars[1] != null) {
                    copy_str_to_bytes(k.Chars[1], buf, offset);
                }
                offset += 8;
                if (k.Chars[2] != null) {
                    copy_str_to_bytes(k.Chars[2], buf, offset);
                }
                offset += 8;
            }
            else if (k.Type == EKeyType.CONTROL_KEY)
            {
                buf[offset++] = (byte)(k.Control);
                buf[offset++] = 0;
                offset += 8 - 2;
                offset += 8;
                offset += 8;
            }
            return buf;
        }

        int send_keymap_to_dll(IntPtr accessor, int start, KeyMapFileModel key_map)
        {
            byte[] empty_buf = new byte[32];
            int pos = start;

            if (key_map == null)
            {
                for (ushort scancode = 0; scancode < 256; ++scancode)
                {
                    Marshal.Copy(empty_buf, 0, accessor + pos, 32);
                    pos += 32;
                }
                return 256 * 32;
            }

            for (ushort scancode = 0; scancode < 256; ++scancode)
            {
                string loc = setting_window.Layout.lookup_loc_by_scancode(scancode);
                if (loc != null)
                {
                    KeyDefinition kdef = key_map.FindKey(loc);
                    if (kdef != null)
                    {
                        byte[] key_buf = serialize_key(setting_window.Layout, kdef);
                        Marshal.Copy(key_buf, 0, accessor + pos, 32);
                    }
                    else
                    {
                        Marshal.Copy(empty_buf, 0, accessor + pos, 32);
                    }
                }
                else
                {
                    Marshal.Copy(empty_buf, 0, accessor + pos, 32);
                }

                pos += 32;
            }

            return 256 * 32;
        }
        void send_settings_to_dll(Settings settings, KeyMapFileModel key_map_en, KeyMapFileModel key_map_ja)
        {
            SharedMemorySetting ss = SharedMemory.Setting;
            ss.keyhook_running = (uint)(settings.EnableChangeKeymap ? 1 : 0);
            if (ss.ime_accessor != settings.ImeAccessor)
            {
                ss.ime_accessor = settings.ImeAccessor;
            }

            ss.shift_method = settings.JaShiftMethod;
            ss.left_oya_scan = settings.LeftOyaKeyScan;
            ss.right_oya_scan = settings.RightOyaKeyScan;
            ss.disable_single_left_oya = (ushort)(settings.DisableSoleLeft ? 1 : 0);
            ss.disable_single_right_oya = (ushort)(settings.DisableSoleRight ? 1 : 0);
            ss.enable_ime_status = (uint)(settings.EnableImeStatus ? 1 : 0);
            ss.show_on_composition = (uint)(settings.ShowOnComposition ? 1 : 0);
            ss.ime_status_font_size = settings.StatusFontSize;
            ss.ime_status_pos_base = settings.StatusPosBase;
            ss.status_use_caret_pos = (ushort)(settings.StatusUseCaretPos ? 1 : 0);
            ss.ime_status_offset_x = settings.StatusPosX;
            ss.ime_status_offset_y = settings.StatusPosY;
            ss.ime_status_transparency = settings.StatusTransparency;
            ss.ime_status_hide_muhenkan = (uint)(settings.StatusHideMuhenkan ? 1 : 0);
            ss.alnum_key_as_caps = 0;
            ss.make_unicode = (uint)(settings.MakeUnicode ? 1 : 0);
            ss.sel_cand_by_main_key = (uint)(settings.SelectCandidateByMainNum ? 1 : 0);

            Marshal.StructureToPtr<SharedMemorySetting>(ss, m_accessor, false);

            int pos = Marshal.SizeOf(typeof(SharedMemorySetting));

            if(pos != 8*12)
            {
                MessageBox.Show("internal error: struct size diff: must be 68, but = " + pos.ToString());
            }

            pos += send_keymap_to_dll(m_accessor, pos, key_map_en);

            if (pos != 8288)
            {
                MessageBox.Show("internal error: pos diff: must be 8288, but = " + pos.ToString());
            }

            pos += send_keymap_to_dll(m_accessor, pos, key_map_ja);
        }
       
        public void update_settings(KeyMapFileModel key_map_en, KeyMapFileModel key_map_ja)
        {
            Settings settings = Settings.Default;

            settings.Save();
            notify_enable_item.Checked = settings.EnableChangeKeymap;

            send_settings_to_dll(settings, key_map_en, key_map_ja);

            if (wrapper32_proc != null)
            {
                IntPtr wnd = WinAPI.FindWindow("QS_DLLWRAPPER", null);
                if (wnd != IntPtr.Zero)
                {
                    WinAPI.PostMessage(wnd, (WinAPI.WMsg)reset_msgid, IntPtr.Zero, IntPtr.Zero);
                }
            }
            if (wrapper64_proc != null)
            {
                IntPtr wnd = WinAPI.FindWindow("QS_DLLWRAPPER64", null);
                if (wnd != IntPtr.Zero)
                {
                    WinAPI.PostMessage(wnd, (WinAPI.WMsg)reset_msgid, IntPtr.Zero, IntPtr.Zero);
                }
            }

        }
        public static void reset_controls_from_registry()
        {
            Settings settings = Settings.Default;
            settings.Reload();

            settings.set_left_oya_scan(null, settings.LeftOyaKeyScan);
            settings.set_right_oya_scan(null, settings.RightOyaKeyScan);
        }




        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {

            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
            this.Exit += new System.Windows.ExitEventHandler(this.App_Exit);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            QsNicolaApp app = new QsNicolaApp();
            app.InitializeComponent();
            app.Run();
        }
    }
}
