/*
 * Code-behind for the first device-selection page. Its constructor builds the single-device page
 * up front and hands it the same navigation manager and selection subject, so a device chosen on
 * either page reaches the same subscriber. The button slides this page left and then navigates to
 * that page. Loading plays the entry animation and logs a screen view.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.ViewModels;
using FaxJournalReport.Views.programs;
using FaxJournalReport.Views.styles;

namespace FaxJournalReport.Views.SelectDeviceWindow
{
    public partial class SelectDevicePage : Page
    {
        public SelectDevicePage()
        {
            InitializeComponent();
        }

        public SelectDevicePage(PageNavigationManager navigationService, ISubject<BrotherDevice> selectedDeviceAsObservable) {
            InitializeComponent();
            _NavigationService = navigationService;

            // Created once here, so every click navigates to the same instance.
            _OneDeviceSelectPage = new OneDeviceSelectPage(_NavigationService, selectedDeviceAsObservable);

            // If DataContext is not the expected view model, this page's own selections are simply
            // not forwarded.
            if (!(DataContext is SelectDevicePageViewModel model))
            {
                return;
            }
            
            model.OnDeviceSelectedAsObservable.Subscribe(device => {
                selectedDeviceAsObservable.OnNext(device);
            });
        }

        // Animation
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.BeginTransitAnimationNextPage(PageStyleAnimationHelper.TransitionType.OnTransitionAnimationToLeft, _OneDeviceSelectPage, _NavigationService);
        }

        private void grid_Loaded(object sender, RoutedEventArgs e)
        {
            this.BeginTransitAnimation(PageStyleAnimationHelper.TransitionType.OnLoadAnimationFromLeft);

            // Analytics
            GoogleAnalyticsManager analyticsManager = new GoogleAnalyticsManager();
            analyticsManager.TrackScreenView(ScreenView.SelectDevicePage);
        }

        private OneDeviceSelectPage _OneDeviceSelectPage { get; set; }
        private PageNavigationManager _NavigationService { get; }
    }
}
