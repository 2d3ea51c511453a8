/*
 * Tests that a journal report is loaded from a fixture device over the network and from a USB
 * device found in fake registry entries. Both paths go through CommunicationCreator and then
 * FaxJournalReportCreator, and both must give the report checked in AssertReport, because the
 * fixture serves the same journal to each. Also checks that a device whose greeting is not OK is
 * refused when the connection is made, and that deleting the journal on a device empties it.
 */
using System;
using System.Linq;
using System.Net;
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Communication.USB;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.JournalReport;
using Xunit;

namespace FaxJournalReport.Tests
{
    [Collection("Loopback")]
    public class JournalReportTests
    {
        private readonly LoopbackFixture _Fixture;

        public JournalReportTests(LoopbackFixture fixture)
        {
            _Fixture = fixture;
        }

        private static void AssertReport(FaxJournalReportData report)
        {
            // The comparison ignores case because the encoding's WebName is lower case.
            Assert.Equal("Shift_JIS", report.Encode.WebName, StringComparer.OrdinalIgnoreCase);
            Assert.Equal("受信ジャーナル", report.Title);
            // The fourth header entry is expected to be null, not an empty string.
            Assert.Equal(new[] { "Date:2026/12/13", "Name:Office", "Fax:0000-11", null, "Serial No.:SI123" }, report.HeaderInfo.HeaderArray);
            Assert.Equal(new[] { "No․", "Date⁄Time", "Remote", "User", "Pages" },
                report.FaxRecordDataTable.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, report.FaxRecordDataTable.Rows.Count);
            Assert.Equal(new object[] { "01", "12/01 09:00", "0000-22", "Sales", "2" }, report.FaxRecordDataTable.Rows[0].ItemArray);
            Assert.Equal(new object[] { "02", "12/02 10:30", "0000-33", "経理", "1" }, report.FaxRecordDataTable.Rows[1].ItemArray);
            Assert.Equal(new[] { "Total:3", "Pages:3" }, report.Footer);
            // The last record's values are expected between an empty first entry and an empty last
            // entry.
            Assert.Equal(new[] { "", "02", "12/02 10:30", "0000-33", "経理", "1", "" }, report.LastReportData);
        }

        [Fact]
        public void NetworkDeviceJournalIsLoaded()
        {
            var device = new BrotherDevice("Brother StandIn A", IPAddress.Parse(LoopbackFixture.Supported));
            using (var communication = CommunicationCreator.Create(device))
            {
                AssertReport(FaxJournalReportCreator.Create(communication));
            }
        }

        [Fact]
        public void UsbDeviceFoundInTheRegistryHasItsJournalLoaded()
        {
            using (new UsbRegistryEntries())
            {
                // The registry entries must yield exactly one device. Its PID keeps the rest of
                // the registry device id that follows the PID part, and it is passed on unchanged
                // to build the USB connection.
                var found = Assert.Single(UsbDeviceEnumrator.GetList());
                Assert.Equal("StandIn USB", found.ModelName);
                Assert.Equal("VID_04F9", found.UsbVid);
                Assert.Equal(@"PID_0245&MI_01&REV_0116\9&1&0&00", found.UsbPid);

                using (var communication = CommunicationCreator.Create(new BrotherDevice(found.ModelName, found.UsbVid, found.UsbPid)))
                {
                    AssertReport(FaxJournalReportCreator.Create(communication));
                }
            }
        }

        [Fact]
        public void GreetingOtherThanOkIsRefused()
        {
            // This fixture device answers with a greeting other than OK, so Create throws before
            // any command is sent. The exception reports the error type and the LAN interface.
            _Fixture.Start("127.0.0.6", LoopbackFixture.WriteJournal("Brother StandIn busy"), greeting: "-NG401");

            var e = Assert.Throws<CommunicationException>(() => CommunicationCreator.Create(new BrotherDevice("busy", IPAddress.Parse("127.0.0.6"))));
            Assert.Equal(CommunicationException.ErrorType.NG_401, e.Type);
            Assert.Equal(CommunicationException.CommunicationType.LAN, e.Interface);
        }

        [Fact]
        public void DeleteEmptiesTheJournalOnTheDevice()
        {
            // A device of its own, with its own address, keeps the delete from emptying the
            // journal that the other tests read.
            _Fixture.Start("127.0.0.5", LoopbackFixture.WriteJournal("Brother StandIn E"));
            var device = new BrotherDevice("Brother StandIn E", IPAddress.Parse("127.0.0.5"));

            using (var communication = CommunicationCreator.Create(device))
            {
                // The record count drops from 2 to 0 on the same connection. The second connection
                // below shows the delete stays on the device, where the report still has its five
                // columns but no rows.
                Assert.Equal(2, new FaxJournalRecordCountCommand(communication).Query());
                new FaxJournalDataAllDeleteCommand(communication).Query();
                Assert.Equal(0, new FaxJournalRecordCountCommand(communication).Query());
            }
            using (var communication = CommunicationCreator.Create(device))
            {
                var report = FaxJournalReportCreator.Create(communication);
                Assert.Equal(5, report.FaxRecordDataTable.Columns.Count);
                Assert.Equal(0, report.FaxRecordDataTable.Rows.Count);
            }
        }
    }
}
