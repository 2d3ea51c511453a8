/*
 * Shows license text in a window that its OK button closes.
 */
using FaxJournalReport.Models.Log;
using System.Windows;
using System.Windows.Controls;

namespace FaxJournalReport.Views
{
    /// <summary>
    /// LicenseDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseDialog : Window
    {
        public LicenseDialog()
        {
            InitializeComponent();
        }

        private void ButtonOKClicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
