/*
 * Checks the analytics hits the application sends. The consent setting decides whether
 * GoogleAnalyticsManager sends anything, trackers keep one client id across instances, a given
 * proxy is used, and failures come back as unsuccessful results. URLs are built in a fixed
 * parameter order with escaping, and the consent dialog maps the setting to its check box. Hits
 * are seen through the fixture's HitRecorder, whose list keeps every test's requests, so tests
 * search for a fresh GUID label or their own tracking id. Properties.Settings.Default is shared,
 * so each test that reads it sets it first.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.ViewModels;
using GoogleAnalyticsLib;
using GoogleAnalyticsLib.Informations;
using Xunit;

namespace FaxJournalReport.Tests
{
    /// <summary>
    /// Joining the collection makes the fixture's default proxy and recorder available to these
    /// tests.
    /// </summary>
    [Collection("Loopback")]
    public class UsageInformationTests
    {
        /// <summary>
        /// A wait lasts this long only when the expected hit never arrives.
        /// </summary>
        private static readonly TimeSpan HitTimeout = TimeSpan.FromSeconds(10);
        private readonly HitRecorder _Hits;

        public UsageInformationTests(LoopbackFixture fixture)
        {
            _Hits = fixture.Hits;
        }

        [Fact]
        public void HitsAreSentWithConsent()
        {
            // 1 lets hits be sent; 0 and 2 do not, as the theory below checks.
            Properties.Settings.Default.SendIDataToGoogleAnalytics = 1;
            // The "N" format gives 32 hex digits with no dashes, a label that no earlier request
            // in the recorder contains.
            var label = Guid.NewGuid().ToString("N");
            var manager = new GoogleAnalyticsManager();

            manager.TrackOperationEvent(OperationAction.CSV, label);
            manager.TrackScreenView(ScreenView.SelectOneDevicePage);

            // Hits reach the recorder as proxy requests, so the request line carries the full
            // absolute URL.
            var hit = _Hits.WaitFor(HitTimeout, "el=" + label);
            // Only the UA- prefix of the tracking id is checked, since the manager supplies its
            // own id.
            Assert.StartsWith("GET http://www.google-analytics.com/collect?v=1&tid=UA-", hit);
            foreach (var part in new[] { "&cid=", "&an=FaxJournalReport&av=1.0.0.0&", "&t=event&ec=Operation&ea=CSV&", "&ul=", "&sr=" })
            {
                Assert.Contains(part, hit);
            }
            Assert.NotNull(_Hits.WaitFor(HitTimeout, "&t=screenview&cd=SelectOneDevicePage&"));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void NothingIsSentWithoutConsent(int setting)
        {
            Properties.Settings.Default.SendIDataToGoogleAnalytics = setting;
            var label = Guid.NewGuid().ToString("N");

            new GoogleAnalyticsManager().TrackOperationEvent(OperationAction.Print, label);

            // A missing hit can only be shown by waiting out the full time, so this uses a shorter
            // 2 seconds.
            Assert.Null(_Hits.WaitFor(TimeSpan.FromSeconds(2), "el=" + label));
        }

        /// <summary>
        /// Takes the text between &amp;cid= and the next &amp;; for ...&amp;cid=abc&amp;an=... that
        /// is abc, and an empty string when nothing matches.
        /// </summary>
        private static string ClientId(string hit) => Regex.Match(hit, "&cid=([^&]*)&").Groups[1].Value;

        [Fact]
        public void ClientIdIsKeptAcrossTrackers()
        {
            var application = new ApplicationInformation("FaxJournalReport");
            // Two separate tracker instances get the same tracking id and no client id; .Result
            // waits for each send to finish.
            var first = new WpfGoogleAnalysticsTracker("UA-TEST-1", application).TrackEvent("Test", "First").Result;
            var second = new WpfGoogleAnalysticsTracker("UA-TEST-1", application).TrackEvent("Test", "Second").Result;

            Assert.True(first.IsSuccess);
            Assert.True(second.IsSuccess);
            var firstId = ClientId(_Hits.WaitFor(HitTimeout, "tid=UA-TEST-1", "ea=First"));
            Assert.NotEmpty(firstId);
            // Both hits carry the same non-empty cid, so the client id outlives a single tracker
            // instance.
            Assert.Equal(firstId, ClientId(_Hits.WaitFor(HitTimeout, "tid=UA-TEST-1", "ea=Second")));
        }

        [Fact]
        public void GivenProxyIsUsedAndFailuresComeBackAsResults()
        {
            using (var proxy = new HitRecorder())
            {
                var application = new ApplicationInformation("FaxJournalReport");
                // This tracker gets its own proxy with credentials, a second HitRecorder.
                var tracker = new WpfGoogleAnalysticsTracker("UA-TEST-2", "client", application, new ProxyInformation(proxy.Url, "user", "secret"));

                Assert.True(tracker.TrackScreenView("Given").Result.IsSuccess);
                Assert.NotNull(proxy.WaitFor(HitTimeout, "tid=UA-TEST-2", "cd=Given"));
                // A zero timeout still checks once, which shows the hit did not also go through
                // the default proxy.
                Assert.Null(_Hits.WaitFor(TimeSpan.Zero, "tid=UA-TEST-2"));

                // An unparsable proxy address must give an unsuccessful result rather than throw.
                var unparsable = new WpfGoogleAnalysticsTracker("UA-TEST-2", "client", application, new ProxyInformation("http://[bad", null, null));
                Assert.False(unparsable.TrackEvent("Test", "Bad").Result.IsSuccess);
            }

            // Opening and then closing a listener gives a loopback port with nothing listening on
            // it.
            var closedPort = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            closedPort.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)closedPort.LocalEndpoint).Port + "/";
            closedPort.Stop();
            var nobody = new WpfGoogleAnalysticsTracker("UA-TEST-2", "client", new ApplicationInformation("FaxJournalReport"), new ProxyInformation(url, null, null));
            var response = nobody.TrackEvent("Test", "Nobody").Result;
            Assert.False(response.IsSuccess);
            // Besides IsSuccess being false, the result must explain the failure in Message.
            Assert.NotEmpty(response.Message);
        }

        [Fact]
        public void UrlLeavesOutWhatIsNotGivenAndEncodesValues()
        {
            var url = new GoogleAnalysticsUrl("UA-1", "c1", new ApplicationInformation("App"));
            // With no version, label, value or environment, av, el, ev, ul and sr are left out.
            Assert.Equal("http://www.google-analytics.com/collect?v=1&tid=UA-1&cid=c1&an=App&t=event&ec=Cat&ea=Act",
                url.CreateTrackingEventUrl("Cat", "Act"));

            var full = new GoogleAnalysticsUrl("UA-1", "c1", new ApplicationInformation("App", "2.0"),
                new GoogleAnalyticsLib.Informations.Environment("ja-JP", new Dimensions(1920, 1040)));
            // Parameters come in a fixed order; ev keeps its sign, and the screen size is written
            // width x height, as 1920x1040.
            Assert.Equal("http://www.google-analytics.com/collect?v=1&tid=UA-1&cid=c1&an=App&av=2.0&t=event&ec=Cat&ea=Act&el=Lbl&ev=-3&ul=ja-JP&sr=1920x1040",
                full.CreateTrackingEventUrl("Cat", "Act", "Lbl", -3));
            Assert.Equal("http://www.google-analytics.com/collect?v=1&tid=UA-1&cid=c1&an=App&av=2.0&t=screenview&cd=Top&ul=ja-JP&sr=1920x1040",
                full.CreteTrackingScreenViewUrl("Top"));
            // Reserved characters are percent-escaped (& as %26, = as %3D, space as %20), and
            // non-ASCII text is written as its UTF-8 bytes.
            Assert.EndsWith("&t=event&ec=A%26B&ea=x%3Dy&el=%E5%8F%97%E4%BF%A1%20OK",
                url.CreateTrackingEventUrl("A&B", "x=y", "受信 OK"));
        }

        /// <summary>
        /// Settings 0 and 1 both show the box checked and 2 shows it unchecked; OK saves 1 when
        /// checked and 2 when not, so setting 0 toggled off saves 2 and setting 2 toggled on saves
        /// 1.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void ConsentBoxShowsTheSettingAndOkSavesIt(int setting, bool shownChecked)
        {
            Properties.Settings.Default.SendIDataToGoogleAnalytics = setting;
            var vm = new SendInformationDialogViewModel();
            Assert.Equal(shownChecked, vm.IsSendGoogleAnalytics.Value);

            vm.IsSendGoogleAnalytics.Value = !shownChecked;
            vm.OKCommand.Execute();
            Assert.Equal(shownChecked ? 2 : 1, Properties.Settings.Default.SendIDataToGoogleAnalytics);
        }
    }
}
