/*
 * Code-behind for the page where one device is picked: it takes the view model from DataContext,
 * shows each of its messages as a modal dialog, and passes every device it reports into the
 * subject supplied by the caller. Cancel plays a slide-right animation and then goes back through
 * the shared navigation manager. Loading plays the entry animation and logs a screen view. The
 * other handlers toggle the address box's watermark.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrMIB;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.Error;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.ViewModels;
using FaxJournalReport.Views.programs;
using FaxJournalReport.Views.styles;
using System.Reactive.Subjects;
using System;
using System.Reactive.Linq;
using FaxJournalReport.Models.Utilities;

namespace FaxJournalReport.Views.SelectDeviceWindow
{
    public partial class OneDeviceSelectPage : Page
    {
        public OneDeviceSelectPage(PageNavigationManager navigationService, ISubject<BrotherDevice> selectedDeviceAsObservable) {
            InitializeComponent();

            _NavigationService = navigationService;
            
            // The direct cast throws if DataContext is not an OneDeviceSelectPageViewModel.
            OneDeviceSelectPageViewModel model = (OneDeviceSelectPageViewModel)DataContext;

            // ObserveOnDispatcher runs the handler on the UI thread, where the dialog must be
            // created; the dialog text is the message's Type name.
            model.MessageDialog.ObserveOnDispatcher().Subscribe(message => {
                new MessageDialog(Properties.Resources.Title, message.Type.ToString(), Window.GetWindow(this))
                    .ShowDialog();
            });

            model.OnDeviceSelectedAsObservable.Subscribe(device => {
                selectedDeviceAsObservable.OnNext(device);
            });
        }

        /// <summary>
        /// Leaves _NavigationService null and subscribes nothing.
        /// </summary>
        public OneDeviceSelectPage() {
            InitializeComponent();
        }

        private PageNavigationManager _NavigationService { get; }

        // Animation
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.BeginTransitAnimationGoBack(PageStyleAnimationHelper.TransitionType.OnTransitionAnimationToRight, _NavigationService);
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            this.BeginTransitAnimation(PageStyleAnimationHelper.TransitionType.OnLoadAnimationFromRight);

            // Analytics
            GoogleAnalyticsManager analyticsManager = new GoogleAnalyticsManager();
            analyticsManager.TrackScreenView(ScreenView.SelectOneDevicePage);
        }

        private void IPAddressTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            IPAddressWaterMark.Opacity = 0.0;
        }

        private void IPAddressTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            IPAddressWaterMark.Opacity = 0.0;
        }

        /// <summary>
        /// The watermark comes back at half opacity only when the box is left empty.
        /// </summary>
        private void IPAddressTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if(string.IsNullOrEmpty(IPAddressTextBox.Text))
                IPAddressWaterMark.Opacity = 0.5;
            else
                IPAddressWaterMark.Opacity = 0.0;
        }
    }
}
