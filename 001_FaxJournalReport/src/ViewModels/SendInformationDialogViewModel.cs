/*
 * Backs the dialog asking whether usage data may be sent to analytics. The checkbox starts checked
 * when the saved state is On or not yet chosen. OK writes On or Off, saves the settings and asks
 * the view to close through the messenger. Until OK runs, a not-chosen state keeps the analytics
 * manager disabled, since it sends only on On.
 */
using FaxJournalReport.Models.Log.GoogleAnalytics;
using Livet;
using Livet.Messaging.Windows;
using Reactive.Bindings;
using System;
using System.Reactive.Linq;

namespace FaxJournalReport.ViewModels
{
    public class SendInformationDialogViewModel : ViewModel
    {
        /// <summary>
        /// 利用状況を送信するかどうか（未設定の場合は送信する）
        /// </summary>
        public ReactiveProperty<bool> IsSendGoogleAnalytics { get; } = new ReactiveProperty<bool>(
            Properties.Settings.Default.SendIDataToGoogleAnalytics == (int)GoogleAnalyticsState.On || Properties.Settings.Default.SendIDataToGoogleAnalytics == (int)GoogleAnalyticsState.NotSelect,
            mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReactiveCommand OKCommand { get; } = new ReactiveCommand();

        public SendInformationDialogViewModel()
        {
            OKCommand
                .Select(_ => IsSendGoogleAnalytics.Value)
                .Subscribe(isSendGoogleAnalytics =>
                {
                    Properties.Settings.Default.SendIDataToGoogleAnalytics = isSendGoogleAnalytics ? (int)GoogleAnalyticsState.On : (int)GoogleAnalyticsState.Off;
                    Properties.Settings.Default.Save();
                    Messenger.Raise(new WindowActionMessage(WindowAction.Close, "WindowAction"));
                });
        }
    }
}
