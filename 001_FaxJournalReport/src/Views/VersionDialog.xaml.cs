/*
 * Shows version details in a window that its OK button closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows.Interop;

using FaxJournalReport.Models;
using FaxJournalReport.Models.Log;
using FaxJournalReport.Models.Utilities;
using FaxJournalReport.Models.Error;


namespace FaxJournalReport.Views
{
    /// <summary>
    /// VersionDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionDialog : Window
    {
        public VersionDialog()
        {
            InitializeComponent();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Closes the dialog without setting DialogResult.
        /// </summary>
        private void ButtonOKClicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
