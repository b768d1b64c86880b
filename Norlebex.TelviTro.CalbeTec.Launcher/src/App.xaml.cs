/*
 * WPF application object that, on startup, merges the resource dictionary for its Theme into the
 * application resources and then continues normal startup.
 */
using System;
using System.Windows;
using Norlebex.TelviTro.CalbeTec.UserInterface;

namespace Norlebex.TelviTro.CalbeTec.Launcher
{
    public partial class App
    {
        public App()
        {
            InitializeComponent();
        }

        public Theme Theme { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Theme goes through string.Format, so its ToString text becomes the file name: a
            // value printing as X loads Themes/X.xaml.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(string.Format("/CalbeTec.UserInterface;component/Themes/{0}.xaml", Theme), UriKind.RelativeOrAbsolute) });
            base.OnStartup(e);
        }
    }
}
