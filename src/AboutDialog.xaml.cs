using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Diagnostics;

namespace zalrerix
{
    class AboutDialogViewModel : ViewModelBase
    {
        public string ProductName { get { return "Q's Zalrerix"; } }

        public string Version
        {
            get {
                // CodeBase is a URI, so it is converted to a local path before FileVersionInfo can
                // read the file's version resource.
                System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                string fileName = new Uri(myAssembly.CodeBase).LocalPath;
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
                return info.FileVersion;
            }
        }

        public string Copyright
        {
            get {
                AssemblyCopyrightAttribute attribute = (AssemblyCopyrightAttribute)System.Attribute.GetCustomAttribute(
                    Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));
                return attribute.Copyright;
            }
        }
    }
    /// <summary>
    /// about_dialog.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog(Window owner)
        {
            this.Owner = owner;
            InitializeComponent();
            this.DataContext = new AboutDialogViewModel();
        }


        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
