/*
 * Code-behind for the journal page. It wires the view model to dialogs: a device-selection popup,
 * error messages shown on the UI thread, and the about, license and send-information windows. F5
 * is hooked on the host window so it refreshes the report. While a menu dialog is open, the view
 * model's PageState is set to Waiting, then back to Ready.
 */
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.Error;
using FaxJournalReport.Models.Log;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.ViewModels;
using FaxJournalReport.Views.SelectDeviceWindow;
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FaxJournalReport.Views.styles;

namespace FaxJournalReport.Views
{
    /// <summary>
    /// FaxJournalReportPage.xaml の相互作用ロジック
    /// </summary>
    public partial class FaxJournalReportPage : Page
    {

        /// <summary>
        /// Created on first use and kept, so every device popup reuses the same control.
        /// </summary>
        private SelectDeviceUserControl _SelectDeviceUserPage { get; set; }

        public FaxJournalReportPage()
        {
            InitializeComponent();
            // The parameterless constructor relies on the DataContext that InitializeComponent
            // sets from XAML.
            var vm = this.DataContext as FaxJournalReportPageViewModel;
            // The view model calls this to ask for a device. It returns the SelectedDevice of a
            // popup owned by this page's window.
            vm.SelectDeviceMessanger.Function = () =>
            {
                _SelectDeviceUserPage =
                _SelectDeviceUserPage ?? new SelectDeviceUserControl();
                return new SelectDevicePopupWindow(_SelectDeviceUserPage)
                            .ShowWindowEx(Window.GetWindow(this))
                                .SelectedDevice;
            };

            // ObserveOnDispatcher moves each message to the UI thread before a MessageDialog is
            // created.
            vm.MessageDialog
                .ObserveOnDispatcher()
                .Subscribe((message)=>new MessageDialog(Properties.Resources.Title, message.GetErrorMessage(), Window.GetWindow(this)).ShowDialog());
        }

        /// <summary>
        /// With an injected view model, the DataContext is set before InitializeComponent. This
        /// constructor sets no device-selection function.
        /// </summary>
        public FaxJournalReportPage(FaxJournalReportPageViewModel vm)
        {
            DataContext = vm;
            InitializeComponent();
            vm.MessageDialog
                .ObserveOnDispatcher()
                .Subscribe((message) => new MessageDialog(Properties.Resources.Title, message.GetErrorMessage(), Window.GetWindow(this)).ShowDialog());
        }

        private void FaxJournalReportPage_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                var vm = this.DataContext as FaxJournalReportPageViewModel;
                vm.RenewFaxJounrnalReport.Execute();
            }
        }

        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooking the window rather than the page makes F5 reach this handler wherever focus
            // is in the window.
            Window.GetWindow(this).PreviewKeyDown += this.FaxJournalReportPage_PreviewKeyDown;
            PageStyleAnimationHelper.BeginTransitAnimation(this, PageStyleAnimationHelper.TransitionType.OnLoadAnimationFromRight);
            new GoogleAnalyticsManager().TrackScreenView(ScreenView.FaxJournalReportPage);
        }

        private void SendInformationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DisplayDialog(new SendInformationDialog());
        }

        private void VersionMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DisplayDialog(new VersionDialog());
        }

        private void LicenseMenuItem_Click(object sender, RoutedEventArgs e)
        {
            DisplayDialog(new LicenseDialog());
        }

        /// <summary>
        /// Shows the dialog modally over this page's window and returns its ShowDialog result.
        /// PageState is changed only when a view model is present.
        /// </summary>
        private bool? DisplayDialog(Window dialog)
        {
            var vm = DataContext as FaxJournalReportPageViewModel;
            if (vm != null)
            {
                vm.PageState.Value = ReportPageState.Waiting;
            }
            dialog.Owner = Window.GetWindow(this);
            var dialogResult = dialog.ShowDialog();

            if (vm != null)
            {
                vm.PageState.Value = ReportPageState.Ready;
            }
            return dialogResult;
        }
    }
}
