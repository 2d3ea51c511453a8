/*
 * Before the main window is built, runs any startup dialogs that the command line or settings ask
 * for. It then navigates its frame to the journal page.
 */
using FaxJournalReport.Models.CommandLine;
using FaxJournalReport.ViewModels.DebugDialogs;
using FaxJournalReport.Views.DebugWindow;
using System.Windows;

namespace FaxJournalReport.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {

            var commandLine = CommandLineParser.Parse(System.Environment.GetCommandLineArgs());

            // Only one branch runs. Debug mode also shows the language dialog before the debug
            // dialogs.
            if (commandLine.ContainsKey(CommandLineOptions.LangChangeMode))
            {
                new SelectLanguageDialog().ShowDialog();
            }
            else if (commandLine.ContainsKey(CommandLineOptions.DebugMode))
            {
                new SelectLanguageDialog().ShowDialog();
                new ShowDebugDialogs().showDebugDialogs();
            }

            // The flag is cleared and saved only after the dialog closes. While this first dialog
            // is shown, SendInformationDialog still sees the flag set and removes its Close
            // command.
            if (Properties.Settings.Default.ShouldShowEULA)
            {
                new SendInformationDialog() { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog();
                Properties.Settings.Default.ShouldShowEULA = false;
                Properties.Settings.Default.Save();
            }

            // The dialogs above run before InitializeComponent, so they appear before this
            // window's content exists.
            InitializeComponent();
            this.MainFrame.NavigationService.Navigate(new FaxJournalReportPage());
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
        }

        private void NormalizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
        }
    }
}
