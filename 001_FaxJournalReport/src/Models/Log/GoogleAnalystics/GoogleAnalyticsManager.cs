/*
 * Sends usage statistics through one tracker shared by every GoogleAnalyticsManager instance. The
 * first constructor call that finds the static field empty fills it, either with a tracker built
 * from the registry log mode and the assembly's file version, or with one passed in. Each public
 * Track method first checks the saved user setting and sends nothing unless it equals the On
 * state. The screen-view and event helpers at the end skip that check and guard only against a
 * null tracker. Events go out as category, action, optional label and optional numeric value, with
 * enum members turned into their names.
 */
using GoogleAnalyticsLib;
using GoogleAnalyticsLib.Informations;
using FaxJournalReport.Models.Log.GoogleAnalytics;
using System;

namespace FaxJournalReport.Models.Log.GoogleAnalystics
{
    public class GoogleAnalyticsManager
    {
        /// <summary>
        /// Static, so the tracker built by the first instance is reused by all later ones; once
        /// set, it is not replaced by either constructor.
        /// </summary>
        static private IGoogleAnalysticsTracker Tracker;
        private const string TrackingID_Debug = "UA-XXXXXXXX-1";
        private const string TrackingID_Release = "UA-XXXXXXXX-2";

        public GoogleAnalyticsManager()
        {
            if(Tracker == null)
            {
                Tracker = CreateTracker();
            }
        }

        /// <summary>
        /// テストのときに使用する
        /// </summary>
        /// <param name="tracker"></param>
        public GoogleAnalyticsManager(IGoogleAnalysticsTracker tracker)
        {
            // Takes effect only if no tracker exists yet; a tracker already created by the other
            // constructor is kept.
            if (Tracker == null)
            {
                Tracker = tracker;
            }
        }

        /// <summary>
        /// Only the On state enables sending; Off and any other stored value, such as the
        /// not-yet-chosen state, disable it.
        /// </summary>
        private bool IsEnable() => Properties.Settings.Default.SendIDataToGoogleAnalytics == (int)GoogleAnalyticsState.On;

        public void TrackScreenView(ScreenView screen)
        {
            if (IsEnable())
            {
                TrackScreenView(screen.ToString());
            }
        }
        
        public void TrackBasicInformation()
        {
            if (IsEnable())
            {
                TrackEvent(EventCategory.BasicInformation.ToString(), BasicInformationAction.OS_Version.ToString(), System.Environment.OSVersion.Version.ToString());
            }
        }

        public void TrackDotNetVersion()
        {
            if (IsEnable())
            {
                TrackEvent(EventCategory.BasicInformation.ToString(), BasicInformationAction.DotNet_Version.ToString(), System.Environment.Version.ToString());
            }
        }

        public void TrackOperationEvent(OperationAction action, string label = null, int? value = null)
        {
            if (IsEnable())
            {
                TrackEvent(EventCategory.Operation.ToString(), action.ToString(), label, value);
            }
        }

        private IGoogleAnalysticsTracker CreateTracker()
        {
            // リリースかデバッグかをGoogleに伝える
            var trackingID = LogModeGetter.Get() == LogMode.Release ? TrackingID_Release : TrackingID_Debug;

            // FileVersion is null when the assembly carries no version resource, and it is passed
            // on as is.
            var applicationVersion = ApplicationVersion.GetByString();

            var applicationInformation = new ApplicationInformation("FaxJournalReport", applicationVersion);

            return new WpfGoogleAnalysticsTracker(trackingID, applicationInformation);
        }

        /// <summary>
        /// These overloads skip the setting check, so callers that use them directly send
        /// regardless of the user's choice.
        /// </summary>
        public void TrackScreenView(string screenviewName) => Tracker?.TrackScreenView(screenviewName);

        public void TrackEvent(string category, string action, string label = null, int? value = null) => Tracker?.TrackEvent(category, action, label, value);
    }
}
