/*
 * Tests the two device selection view models against the devices served by the shared Loopback
 * collection fixture and against fake USB registry entries. Scans and searches run in the
 * background, so every check polls with WaitUntil instead of asserting at once. Some tests change
 * process-wide state, namely an environment variable or the default ReactiveProperty scheduler,
 * and put it back in a finally block. This keeps later tests in the collection scanning normally.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using BrMIB.SNMP;
using FaxJournalReport.Models.Device;
using FaxJournalReport.ViewModels;
using Reactive.Bindings;
using Xunit;

namespace FaxJournalReport.Tests
{
    [Collection("Loopback")]
    public class DeviceSelectionTests
    {
        /// <summary>
        /// xUnit injects the collection's LoopbackFixture, which brings up the loopback devices
        /// before any of these tests runs.
        /// </summary>
        public DeviceSelectionTests(LoopbackFixture fixture)
        {
            Properties.Settings.Default.SendIDataToGoogleAnalytics = 1;
        }

        /// <summary>
        /// Polls every 50 ms and fails with "timed out" once 15 seconds have passed without the
        /// condition holding.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow + TimeSpan.FromSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out");
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void DeviceListHoldsOnlySupportedDevices()
        {
            SelectDevicePageViewModel vm;
            // The fake USB registry entries exist only while the scan runs. They are removed once
            // IsCommunicationNow turns false, so later tests see no USB device.
            using (new UsbRegistryEntries())
            {
                vm = new SelectDevicePageViewModel();
                WaitUntil(() => !vm.IsCommunicationNow.Value);
            }

            // The lists are sorted because the order in which devices answer is not fixed. Three
            // entries are expected: the two supported network devices plus the USB one. The silent
            // device and the unsupported device are left out.
            Assert.Equal(new[] { "Brother StandIn A", "Brother StandIn B", "StandIn USB" }, vm.DeviceList.Select(d => d.ModelName).OrderBy(n => n));
            Assert.Equal(new[] { LoopbackFixture.Supported, LoopbackFixture.AlsoSupported, "USB" }, vm.DeviceList.Select(d => d.ConnectionID).OrderBy(n => n));
            Assert.False(vm.IsDeviceListEmpty.Value);

            BrotherDevice picked = null;
            vm.OnDeviceSelectedAsObservable.Subscribe(d => picked = d);
            vm.SelectedDevice.Value = vm.DeviceList[0];
            // Selecting a device and running the command must push that very instance, not a copy,
            // to subscribers of OnDeviceSelectedAsObservable.
            vm.SelectDeviceCommand.Execute();
            Assert.Same(vm.DeviceList[0], picked);
        }

        [Theory]
        [InlineData(LoopbackFixture.Silent)]
        [InlineData("no address")]
        public void NoAnsweringDeviceOrAFailingScanLeavesTheListEmpty(string targets)
        {
            // The broadcast variable is saved so it can be restored in finally. Both the silent
            // device's address and a value that is not an address must end with the same empty
            // list.
            var broadcast = Environment.GetEnvironmentVariable(MibCommunication.BroadcastAddressesVariable);
            Environment.SetEnvironmentVariable(MibCommunication.BroadcastAddressesVariable, targets);
            try
            {
                var vm = new SelectDevicePageViewModel();
                // The list is reported empty before the scan is known to be over.
                // IsCommunicationNow is awaited as well, so the background work has finished
                // before the variable is restored.
                WaitUntil(() => vm.IsDeviceListEmpty.Value);
                Assert.Empty(vm.DeviceList);
                WaitUntil(() => !vm.IsCommunicationNow.Value);
            }
            finally
            {
                Environment.SetEnvironmentVariable(MibCommunication.BroadcastAddressesVariable, broadcast);
            }
        }

        /// <summary>
        /// Holds what is scheduled until Run, as a UI dispatcher does while its thread is busy.
        /// </summary>
        private class HeldScheduler : LocalScheduler
        {
            private readonly ConcurrentQueue<Action> _Held = new ConcurrentQueue<Action>();

            public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                _Held.Enqueue(() => action(this, state));
                return Disposable.Empty;
            }

            public void Run()
            {
                while (_Held.TryDequeue(out var action))
                {
                    action();
                }
            }
        }

        [Fact]
        public void DevicesNotYetAddedToTheListStillCount()
        {
            var held = new HeldScheduler();
            // With every ReactiveProperty update held back, the scan can finish while DeviceList
            // is still empty. IsDeviceListEmpty must be false already at that point, which shows
            // it follows the devices found and not the list's contents.
            ReactivePropertyScheduler.SetDefault(held);
            try
            {
                var vm = new SelectDevicePageViewModel();
                WaitUntil(() => !vm.IsCommunicationNow.Value);
                Assert.False(vm.IsDeviceListEmpty.Value);
                held.Run();
                // No USB registry entries are set up here, so only the two supported network
                // devices are added.
                Assert.Equal(2, vm.DeviceList.Count);
            }
            finally
            {
                // A null factory takes the override away again, so other tests go back to the
                // default scheduler.
                ReactivePropertyScheduler.SetDefaultSchedulerFactory(null);
            }
        }

        private static OneDeviceSelectPageViewModel Search(string destination)
        {
            var vm = new OneDeviceSelectPageViewModel();
            vm.Destination.Value = destination;
            vm.SearchDeviceCommand.Execute();
            // Waits for any final state. Ready and Searching are the only states the search passes
            // through before it has a result.
            WaitUntil(() => vm.DeviceSearchState.Value != DeviceSearchStatus.Ready && vm.DeviceSearchState.Value != DeviceSearchStatus.Searching);
            return vm;
        }

        [Fact]
        public void DeviceIsFoundByAddressWithLeadingZerosAndPicked()
        {
            // The dotted address with leading zeros must resolve to the same device as the
            // fixture's Supported address.
            var vm = Search("127.000.000.001");
            Assert.Equal(DeviceSearchStatus.Search_Success, vm.DeviceSearchState.Value);
            Assert.Equal("Brother StandIn A", vm.ModelName.Value);

            BrotherDevice picked = null;
            vm.OnDeviceSelectedAsObservable.Subscribe(d => picked = d);
            // Whether the command can run updates through the scheduler, so it may not be enabled
            // at the moment the search result appears.
            WaitUntil(() => vm.SelectDeviceCommand.CanExecute());
            vm.SelectDeviceCommand.Execute();
            Assert.Equal(LoopbackFixture.Supported, picked.ConnectionID);
        }

        [Fact]
        public void SearchReportsUnsupportedAndMissingDevices()
        {
            var unsupported = Search(LoopbackFixture.NoActhis);
            Assert.Equal(DeviceSearchStatus.Search_Error_NotSupportDevice, unsupported.DeviceSearchState.Value);
            Assert.Equal("Brother StandIn D", unsupported.ModelName.Value);
            // An unsupported device still reports its model name, but the select command has to
            // turn off.
            WaitUntil(() => !unsupported.SelectDeviceCommand.CanExecute());

            Assert.Equal(DeviceSearchStatus.Search_Error_NotFoundDevice, Search(LoopbackFixture.Silent).DeviceSearchState.Value);
        }

        [Fact]
        public void SearchNeedsAnAddress()
        {
            var vm = new OneDeviceSelectPageViewModel();
            vm.Destination.Value = "";
            // The command follows its condition on the scheduler, so it turns off shortly after.
            WaitUntil(() => !vm.SearchDeviceCommand.CanExecute());
        }
    }
}
