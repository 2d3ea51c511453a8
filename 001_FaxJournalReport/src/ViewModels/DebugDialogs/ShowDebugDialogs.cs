/*
 * Shows every user-facing message in turn so their text can be checked. It starts with a yes/no
 * confirmation whose answer is ignored, then opens each message dialog. ShowDialog is modal, so
 * each dialog opens only after the previous one closes. All texts come from the application
 * resources under the same title.
 */
using System.Windows;

namespace FaxJournalReport.ViewModels.DebugDialogs
{
    public class ShowDebugDialogs
    {
        private FaxJournalReportPageViewModel viewmodel = new FaxJournalReportPageViewModel();

        public void showDebugDialogs()
        {
            MessageBox.Show(Properties.Resources.DeleteConfirmation, Properties.Resources.Title, MessageBoxButton.YesNo);
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.DeleteSuccess).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.CancelDelete).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_TimeOut_USB).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_TimeOut_LAN).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_UsingDevice).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_Abnormality).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_SecureFunctionLockON).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_SettingLockON).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_NotSupportDevice).ShowDialog();
            new Views.MessageDialog(Properties.Resources.Title, Properties.Resources.Error_NotFoundDevice).ShowDialog();
        }
    }
}
