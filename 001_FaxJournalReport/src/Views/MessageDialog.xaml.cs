/*
 * A modal message box with a title and text. It is owned by the given window, or centered on
 * screen when none is passed.
 */
using System.Windows;

namespace FaxJournalReport.Views
{
    /// <summary>
    /// MessageDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageDialog : Window
    {
        public MessageDialog()
        {
            InitializeComponent();
        }

        public MessageDialog(string title, string message,Window window = null)
        {
            InitializeComponent();
            Title = title;
            MessageTextBlock.Text = message;

            if (window != null)
            {
                Owner = window;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
