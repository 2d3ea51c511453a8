/*
 * Finds devices able to fetch and delete the fax journal, over USB and the network, and lets the
 * user pick one. Network devices answer an SNMP broadcast. Those reporting fax support and a
 * matching model name are probed in groups of eight, in parallel, with the support-function
 * command, while USB devices are probed one by one. Both scans merge into DeviceList during
 * ReloadDeviceList, which runs at construction and again on each RenewDeviceListCommand. Choosing
 * a device pushes it to OnDeviceSelectedAsObservable and logs the operation.
 */
using BrMIB;
using BrMIB.SNMP;
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Communication.USB;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace FaxJournalReport.ViewModels
{
    public class SelectDevicePageViewModel
    {
        #region public property

        public ReactiveCommand RenewDeviceListCommand { get; }

        public ReactiveCollection<BrotherDevice> DeviceList { get; } = new ReactiveCollection<BrotherDevice>();

        public ReactiveCommand SelectDeviceCommand { get; } = new ReactiveCommand();

        public ReactiveProperty<BrotherDevice> SelectedDevice { get; } = new ReactiveProperty<BrotherDevice>();

        public Subject<BrotherDevice> OnDeviceSelectedAsObservable = new Subject<BrotherDevice>();

        /// <summary>
        /// True from the start of a reload until both scans end; the renew command is enabled only
        /// while it is false.
        /// </summary>
        public ReactiveProperty<bool> IsCommunicationNow { get; } = new ReactiveProperty<bool>(false, mode: ReactivePropertyMode.DistinctUntilChanged);

        /// <summary>
        /// RaiseLatestValueOnSubscribe gives new bindings the current value at once; it is set true
        /// only after a scan that found nothing.
        /// </summary>
        public ReactiveProperty<bool> IsDeviceListEmpty { get; } = new ReactiveProperty<bool>(false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        #endregion public property

        public SelectDevicePageViewModel()
        {
            var mibCommunication = new MibCommunication();

            var mibList = new List<MIB>() { new ModelNameMIB(), new SerialNumberMIB(), new FaxSupportMIB() };
            // A default token is never canceled, so each query runs until it completes by itself.
            CancellationToken token = new CancellationToken();

            var NetworkDeviceList =
                Observable.Defer(() =>
                    mibCommunication.QueryAsObservable(IPAddress.Broadcast, mibList, token))
                        .Where(d =>
                        {
                            var supportModelResult = new FaxSupportMIB().GetResult(d.MibResults);
                            // A reply lacking the fax support value counts as unsupported.
                            if (!supportModelResult.Data.HasValue) { return false; }
                            return supportModelResult.Data.Value;
                        }
                    ).Select(d =>
                    {
                        // The filter after this step keeps only model names with the expected
                        // prefix.
                        var modelName = new ModelNameMIB().GetResult(d.MibResults).Data;
                        var address = d.IpAddress;
                        return new BrotherDevice(modelName, address);
                    }).Where(d => d.ModelName.StartsWith("Brother"))
                    .ObserveOn(ThreadPoolScheduler.Instance)
                    .Buffer(8)
                    .SelectMany(devices => devices
                        .AsParallel()
                        .Where(d =>
                        {
                            // Devices are grouped eight at a time, and the last group may be
                            // smaller when the query ends. A device is kept only if opening a
                            // connection and querying its functions succeeds and lists
                            // ReportGetAndDelete; any exception drops it.
                            try
                            {
                                using (var communication = CommunicationCreator.Create(d))
                                    return new FaxJournalSupportFunctionCommand(communication).Query().Contains(FaxJournalSupportFunctionCommand.SupportFunction.ReportGetAndDelete);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }));

            // USB devices get the same support check, one at a time on the thread pool.
            var UsbDeviceList =
                UsbDeviceEnumrator.GetList()
                    .Select(d => new BrotherDevice(d.ModelName, d.UsbVid, d.UsbPid))
                    .ToObservable()
                    .ObserveOn(ThreadPoolScheduler.Instance)
                        .Where(d =>
                        {
                            try
                            {
                                using (var communication = CommunicationCreator.Create(d))
                                    return new FaxJournalSupportFunctionCommand(communication).Query().Contains(FaxJournalSupportFunctionCommand.SupportFunction.ReportGetAndDelete);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }
                    );

            // Can execute only while IsCommunicationNow is false, so no renew starts during a
            // scan.
            RenewDeviceListCommand = IsCommunicationNow
                .Select(b => !b)
                .ToReactiveCommand();

            ReloadDeviceList(UsbDeviceList, NetworkDeviceList);

            // The scan at construction comes from the direct call above, because this Execute
            // happens before the handler below is subscribed.
            RenewDeviceListCommand.Execute();
            RenewDeviceListCommand.Subscribe(_ =>
            {
                ReloadDeviceList(UsbDeviceList, NetworkDeviceList);
            });

            SelectDeviceCommand.Subscribe(_ =>
            {
                // Sends the current selection, which is null if nothing has been selected.
                OnDeviceSelectedAsObservable.OnNext(SelectedDevice.Value);

                new GoogleAnalyticsManager().TrackOperationEvent(OperationAction.SelectDevice);
            });
        }

        private void ReloadDeviceList(IObservable<BrotherDevice> UsbDeviceList, IObservable<BrotherDevice> NetworkDeviceList)
        {
            // Local to each reload, so every scan starts with no device found.
            var found = false;
            // Flags are set and the clear is queued on the collection's scheduler before scanning;
            // the scan then moves to the thread pool so the calling thread is not held.
            Observable.Return(1)
                .Do(_ => IsCommunicationNow.Value = true)
                .Do(_ => IsDeviceListEmpty.Value = false)
                .Do(_ => DeviceList.ClearOnScheduler())
                .ObserveOn(ThreadPoolScheduler.Instance)
                .SelectMany(_ => Observable.Merge(UsbDeviceList, NetworkDeviceList))
                // A failing scan ends like a finished one, keeping the devices found before it.
                .Catch(Observable.Empty<BrotherDevice>())
                .Subscribe(device => { found = true; DeviceList.AddOnScheduler(device); }, () =>
                {
                    // Runs when both the USB and network scans have ended. The adds may still wait
                    // on the list's scheduler, so the scan itself tells whether any device came.
                    if (!found)
                    {
                        IsDeviceListEmpty.Value = true;
                    }
                    IsCommunicationNow.Value = false;
                });
        }
    }
}
