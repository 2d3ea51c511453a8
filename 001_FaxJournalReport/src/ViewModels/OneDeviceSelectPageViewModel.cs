/*
 * Finds a single device by a typed IPv4 address and offers it for selection. A search normalizes
 * the address, reads the model name over SNMP through a MIB query, then asks the device over
 * ICommunication which fax journal functions it supports. Only a device that supports getting and
 * deleting reports becomes SelectedDevice. DeviceSearchState records each step and decides when
 * searching and selecting are enabled. Choosing the device pushes it to
 * OnDeviceSelectedAsObservable for the caller.
 */
using BrMIB;
using BrMIB.SNMP;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.Log;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.Models.Error;
using FaxJournalReport.ViewModels.Command;
using FaxJournalReport.Views;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows;

namespace FaxJournalReport.ViewModels
{
    public class OneDeviceSelectPageViewModel:Livet.ViewModel
    {
        public ReactiveProperty<string> Destination { get; }
        public ReactiveCommand SearchDeviceCommand { get; }
        public ReactiveCommand SelectDeviceCommand { get; }
        public ReactiveProperty<BrotherDevice> SelectedDevice { get; } = new ReactiveProperty<BrotherDevice>();
        public ReactiveProperty<String> ModelName { get;}

        private BrotherDevice BrotherDevice { get; set; }
        public ReactiveProperty<DeviceSearchStatus> DeviceSearchState { get; }
        public ReactiveCommand CancelButtonCommand { get; } = new ReactiveCommand();

        public ISubject<ErrorMessageManager> MessageDialog { get; } = new ReplaySubject<ErrorMessageManager>();
        /// <summary>
        /// The page's result channel: the select command pushes the chosen device here.
        /// </summary>
        public Subject<BrotherDevice> OnDeviceSelectedAsObservable = new Subject<BrotherDevice>();
        public OneDeviceSelectPageViewModel()
        {
            this.Destination = new ReactiveProperty<String>();
            this.DeviceSearchState = new ReactiveProperty<DeviceSearchStatus>(DeviceSearchStatus.Ready, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
            // Search is enabled only with a non-empty address and while no search is running, so
            // two searches cannot overlap.
            this.SearchDeviceCommand = Destination.CombineLatest(this.DeviceSearchState, (s, state) => !String.IsNullOrEmpty(s) && state != DeviceSearchStatus.Searching).ToReactiveCommand();
            this.ModelName = new ReactiveProperty<String>();

            // Select is enabled only with a model name and a state other than Ready or
            // NotSupportDevice; an unsupported device, for example, shows its model name but
            // cannot be chosen.
            this.SelectDeviceCommand = ModelName.CombineLatest(this.DeviceSearchState, (s, state) => !String.IsNullOrEmpty(s) && state != DeviceSearchStatus.Ready && state != DeviceSearchStatus.Search_Error_NotSupportDevice).ToReactiveCommand();

            SearchDeviceCommand.ObserveOn(TaskPoolScheduler.Default).Subscribe(async _ =>
            {
                try
                {
                    // Clearing the model name first disables selection for the length of the
                    // search.
                    this.ModelName.Value = "";
                    this.DeviceSearchState.Value = DeviceSearchStatus.Searching;
                    var ipAddress = this.GetIPAddress();

                    ModelNameMIB modelNameMIB = new ModelNameMIB();
                    List<MIB> mIBs = new List<MIB>() {modelNameMIB};

                    // Takes the first result of the MIB query; the token passed here is never
                    // cancelled.
                    MIbCommunicationResult result = await new MibCommunication().QueryAsObservable(ipAddress, mIBs,new CancellationToken()).FirstAsync();

                    MIBResult<string> modelnameResult = modelNameMIB.GetResult(result.MibResults);

                    BrotherDevice brotherDevice = new BrotherDevice(modelnameResult.Data, ipAddress);
                    using (ICommunication communication = CommunicationCreator.Create(brotherDevice))
                    {
                        List<FaxJournalSupportFunctionCommand.SupportFunction> supportFunctions = new FaxJournalSupportFunctionCommand(communication).Query();

                        this.ModelName.Value = modelnameResult.Data;
                        // A device lacking ReportGetAndDelete keeps its model name on screen but
                        // does not become SelectedDevice.
                        if (supportFunctions.Contains(FaxJournalSupportFunctionCommand.SupportFunction.ReportGetAndDelete))
                        {
                            SelectedDevice.Value = brotherDevice;
                            this.DeviceSearchState.Value = DeviceSearchStatus.Search_Success;
                        }
                        else
                        {
                            this.DeviceSearchState.Value = DeviceSearchStatus.Search_Error_NotSupportDevice;
                        }
                    }
                }
                catch (CommunicationException e)
                {
                    // Every failure, including a bad address or an unreachable device, is reported
                    // as not found.
                    this.DeviceSearchState.Value = DeviceSearchStatus.Search_Error_NotFoundDevice;
                }
                catch (Exception e)
                {
                    this.DeviceSearchState.Value = DeviceSearchStatus.Search_Error_NotFoundDevice;
                }
            });

            this.SelectDeviceCommand.Subscribe(_ =>
            {
                this.OnDeviceSelectedAsObservable.OnNext(this.SelectedDevice.Value);
                GoogleAnalyticsManager googleAnalyticsManager = new GoogleAnalyticsManager();
                googleAnalyticsManager.TrackOperationEvent(OperationAction.SelectDevice_byIPAddress);
            });

        }

        private IPAddress GetIPAddress()
        {
            if (Destination.Value != null && this.Destination.Value.Where(c => c == '.').Count() == 3)
            {
                Console.WriteLine("Before:" + Destination);

                //文字列に変換
                char[] cut = { '.' };
                var newipAddress = this.Destination.Value.Split(cut).Select(x => x.TrimStart('0')).Select(x => (x.Length == 0) ? "0" : x).Aggregate((x, y) => (x + "." + y)).TrimEnd('.');
                Console.WriteLine("After:" + newipAddress);

                return IPAddress.Parse(newipAddress);
            }
            return null;
        }
    }


}
