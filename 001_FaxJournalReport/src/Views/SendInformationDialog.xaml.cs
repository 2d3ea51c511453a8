/*
 * Shows the send-information dialog. When the EULA flag is still set, it removes Close from the
 * window's system menu so the dialog can't be closed that way.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace FaxJournalReport.Views
{
    /// <summary>
    /// SendInformationDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SendInformationDialog : Window
    {
        /// <summary>
        /// Win32 system-menu command ID for Close; with MF_BYCOMMAND, RemoveMenu treats the
        /// position as a command ID.
        /// </summary>
        private const UInt32 SC_CLOSE = 0xF060;
        private const UInt32 MF_BYCOMMAND = 0x00000000;

        [DllImport("USER32.DLL")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, UInt32 bRevert);
        [DllImport("USER32.DLL")]
        private static extern UInt32 RemoveMenu(IntPtr hMenu, UInt32 nPosition, UInt32 wFlags);
        public SendInformationDialog()
        {
            InitializeComponent();

            // The handler runs on Loaded because the window handle is needed to get its system
            // menu.
            this.Loaded += (object o, RoutedEventArgs e) =>
            {
                if (Properties.Settings.Default.ShouldShowEULA)
                {
                    var hWnd = new WindowInteropHelper(this).Handle;
                    IntPtr hMenu = GetSystemMenu(hWnd, 0);
                    RemoveMenu(hMenu, SC_CLOSE, MF_BYCOMMAND);
                }
            };
        }
    }
}
