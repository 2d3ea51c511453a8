/*
 * Loads a fax journal report from a chosen device and shows its title, record table, header and
 * footer, and lets the user export it to CSV, print it or delete every record on the device.
 * SelectDeviceCommand drives a reactive chain: it asks the view for a device through
 * SelectDeviceMessanger, loads the report on the task pool, shows failures on the dispatcher and
 * reopens selection, and passes only devices that loaded into SelectedDevice. Each operation opens
 * its own ICommunication through CommunicationCreator, disposes it afterwards and reloads through
 * LoadFaxJournalReport, which fills every report-bound property. PageState reports Waiting,
 * Connecting or Ready to the view. Initialize starts the first selection.
 */
using FaxJournalReport.Models;
using FaxJournalReport.Models.Communication;
using FaxJournalReport.Models.Command;
using FaxJournalReport.Models.CSV;
using FaxJournalReport.Models.Log;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.Models.Print;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Models.Command.AtCommands;
using FaxJournalReport.Models.Command.AtCommands.Parser;
using FaxJournalReport.Models.Utilities;
using KeyAndValueData = FaxJournalReport.Models.Utilities.KeyAndValueData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Printing;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;
using FaxJournalReport.Models.Error;
using FaxJournalReport.Models.JournalReport;
using Livet;
using Livet.Messaging;
using Reactive.Bindings;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using FaxJournalReport.Views;
using BrMIB.SNMP;
using BrMIB;
using FaxJournalReport.Properties;

namespace FaxJournalReport.ViewModels
{
    public class FaxJournalReportPageViewModel : ViewModel
    {
        public ReactiveProperty<String> FaxJournalTilte { get; }
        public ReactiveProperty<System.Data.DataTable> ReportData { get; }
        public ReactiveProperty<FaxJournalDataHeader> FaxJournalHeader { get; }

        public ReactiveProperty<String[]> FaxJournalFooter { get; }
        public ReactiveProperty<Encoding> FaxJournalCharactorCode { get; }
        /// <summary>
        /// DistinctUntilChanged means setting the same state twice raises one notification, and
        /// RaiseLatestValueOnSubscribe hands late subscribers the current state.
        /// </summary>
        public ReactiveProperty<ReportPageState> PageState { get; } = new ReactiveProperty<ReportPageState>(ReportPageState.Ready, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReactiveProperty<BrotherDevice> SelectedDevice { get; }

        public ReactiveCommand CSVFileCreateCommand { get; } = new ReactiveCommand();
        public ReactiveCommand DeleteCommand { get; } = new ReactiveCommand();
        public ReactiveCommand PrintCommand { get; } = new ReactiveCommand();
        public ReactiveProperty<List<KeyAndValueData.SeparatedKeyAndValueData>> FaxJounalHeaderKeyandValue { get; } = new ReactiveProperty<List<KeyAndValueData.SeparatedKeyAndValueData>>();
        public ReactiveProperty<List<KeyAndValueData.SeparatedKeyAndValueData>> FaxJounalFooterKeyandValue { get; } = new ReactiveProperty<List<KeyAndValueData.SeparatedKeyAndValueData>>();

        /// <summary>
        /// Starts false and is set true only after LoadFaxJournalReport completes, so report
        /// actions stay disabled until a report has been shown.
        /// </summary>
        public ReactiveProperty<Boolean> ButtonEnableControl { get; } = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
        /// <summary>
        /// A ReplaySubject keeps every error pushed here and replays them to a subscriber that
        /// attaches later.
        /// </summary>
        public ISubject<ErrorMessageManager> MessageDialog { get; } = new ReplaySubject<ErrorMessageManager>();

        /// <summary>
        /// Keeps the whole last loaded report: printing renders it and IsLatestFaxJournalReport
        /// compares its LastReportData with the device.
        /// </summary>
        ReactiveProperty<FaxJournalReportData> _FaxJounalReportData { get; } = new ReactiveProperty<FaxJournalReportData>();
        /// <summary>
        /// Fired by the selection chain to ask the view for a device; a null result means no device
        /// was chosen.
        /// </summary>
        public Command.MessangerAsObserveable<BrotherDevice> SelectDeviceMessanger { get; } = new Command.MessangerAsObserveable<BrotherDevice>();
        public ReactiveCommand SelectDeviceCommand { get; } = new ReactiveCommand();
        public CSVFileOpen CSVFileOpen = new CSVFileOpen();

        public ReactiveCommand RenewFaxJounrnalReport { get; } = new ReactiveCommand();

        public FaxJournalReportPageViewModel()
        {
            this.FaxJournalTilte = new ReactiveProperty<String>();
            this.ReportData = new ReactiveProperty<System.Data.DataTable>();
            this.FaxJournalHeader = new ReactiveProperty<FaxJournalDataHeader>();
            this.FaxJournalFooter = new ReactiveProperty<string[]>();
            this.FaxJournalCharactorCode = new ReactiveProperty<Encoding>();

            // The chain below becomes SelectedDevice, so the whole selection flow runs inside this
            // expression.
            SelectedDevice = SelectDeviceCommand.Do(_ => PageState.Value = ReportPageState.Waiting)
                                                .SelectMany(_ => SelectDeviceMessanger.Fire())
                                                .Do(device => { if(device is null) PageState.Value = ReportPageState.Ready; })
                                                .Where(device => device != null)
                                                .ObserveOn(TaskPoolScheduler.Default)
                                                .SelectMany(async device =>
                                                {
                                                    try
                                                    {
                                                        PageState.Value = ReportPageState.Connecting;
                                                        using (ICommunication communication = CommunicationCreator.Create(device))
                                                        {
                                                            // The report is loaded before the result is
                                                            // returned, so a device reaches SelectedDevice only
                                                            // once its data is already on screen.
                                                            await this.LoadFaxJournalReport(communication);
                                                            return new SelectedDeviceResult() { device = device };
                                                        }
                                                   }
                                                    catch (CommunicationException e)
                                                    {

                                                        // Each failure is turned into a message string
                                                        // instead of escaping, because an exception leaving
                                                        // SelectMany would end the chain and SelectedDevice
                                                        // would never update again.
                                                        return new SelectedDeviceResult() {errorMessage = new ErrorMessageManager(e).GetErrorMessage() };
                                                    }
                                                    catch (ATCommandException e)
                                                    {
                                                        return new SelectedDeviceResult() {errorMessage = new ErrorMessageManager(e).GetErrorMessage() };
                                                    }
                                                    catch (SocketException e)
                                                    {
                                                        return new SelectedDeviceResult() {errorMessage = new ErrorMessageManager(e).GetErrorMessage() };
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        return new SelectedDeviceResult() {errorMessage = new ErrorMessageManager(e,false).GetErrorMessage()};
                                                    }
                                                    finally
                                                    {
                                                        // Runs after success and failure alike, so the page
                                                        // never stays in Connecting.
                                                        PageState.Value = ReportPageState.Ready;
                                                    }

                                                })
                                                .ObserveOn(Application.Current.Dispatcher)
                                                .Do(deviceResult =>
                                                {
                                                    if (deviceResult.errorMessage != null)
                                                    {
                                                        this.Messenger.Raise(new InformationMessage(deviceResult.errorMessage, Resources.Title, "Error"));
                                                        // Asks for a device again after a failure, so
                                                        // selection repeats until a device loads or the user
                                                        // chooses none.
                                                        SelectDeviceCommand.Execute();
                                                    }
                                                })
                                                .Where(device => device.device != null)
                                                .Select(device => device.device)
                                                .ToReactiveProperty<BrotherDevice>();



            // Writes the shown title, table, model name, header and footer through CSVFileOpen;
            // any error is shown through MessageDialog.
            CSVFileCreateCommand.Subscribe(_ =>
            {
                PageState.Value=ReportPageState.Waiting;

                try
                {
                    //CSVファイル作成
                    this.CSVFileOpen.FolderOpen(FaxJournalTilte.Value, ReportData.Value, SelectedDevice.Value.ModelName, FaxJournalHeader.Value, FaxJournalFooter.Value);
                }
                catch (Exception ex)
                {
                    this.MessageDialog.OnNext(new ErrorMessageManager(ex, true));
                }
                finally
                {
                    PageState.Value = ReportPageState.Ready;
                }

            });

            // Deletes all journal records on the device after confirmation, but only when the
            // shown report still matches the device.
            this.DeleteCommand.Subscribe(async _ =>
            {
                PageState.Value = ReportPageState.Waiting;

                // The default button is No, so confirming with Enter alone does not delete.
                if (MessageBox.Show(FaxJournalReport.Properties.Resources.DeleteConfirmation
                                   , FaxJournalReport.Properties.Resources.Title
                                   , MessageBoxButton.YesNo
                                   , MessageBoxImage.Question
                                   , MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    // Records the delete event as soon as the user confirms, before any device
                    // work.
                    GoogleAnalyticsManager googleAnalyticsManager = new GoogleAnalyticsManager();
                    googleAnalyticsManager.TrackOperationEvent(OperationAction.DeleteFaxJournalReport);

                    try
                    {
                        using (ICommunication communication = CommunicationCreator.Create(this.SelectedDevice.Value))
                        {
                            // If the device now holds different records, such as a fax that
                            // arrived after loading, deleting would drop records the user never
                            // saw, so the delete is abandoned.
                            if (!this.IsLatestFaxJournalReport(communication))
                            {
                                await FailDelete(communication);
                                return;
                            }
                            FaxJournalDataAllDeleteCommand faxJournalDataAllDeleteCommand = new FaxJournalDataAllDeleteCommand(communication);
                            faxJournalDataAllDeleteCommand.Query();

                            MessageDialog dlg = new MessageDialog(Resources.Title, Resources.DeleteSuccess);
                            dlg.ShowDialog();

                            // Reloads over the same connection so the table shows the device's
                            // state after deletion.
                            await LoadFaxJournalReport(communication);
                        }

                    }
                    catch (CommunicationException e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e));
                    }
                    catch (ATCommandException e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e));
                    }
                    catch (SocketException e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e));
                    }
                    catch (Exception e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e,false));
                    }
                    finally
                    {
                        PageState.Value = ReportPageState.Ready;
                    }
                }
                // Also reached when the user answers No, which skips the finally above.
                PageState.Value = ReportPageState.Ready;

            });

            PrintCommand.Subscribe(_ =>
            {
                Console.WriteLine("Print押下");
                PageState.Value = ReportPageState.Waiting;

                try
                {
                    PrintDialog printDialog = new PrintDialog();
                    // ShowDialog returns a nullable bool, so both cancel (false) and a dialog
                    // closed with no result (null) end the print here; the finally still resets
                    // PageState.
                    if (printDialog.ShowDialog() != true)
                    {
                        return;
                    }
                    XpsDocumentWriter xpsDocumentWriter = PrintQueue.CreateXpsDocumentWriter(printDialog.PrintQueue);
                    var printTicket = printDialog.PrintTicket;
                    // Uses the imageable area of the chosen queue under the selected ticket, so
                    // the generated pages fit inside the printer's margins.
                    var imageableSize = printDialog.PrintQueue.GetPrintCapabilities(printTicket).PageImageableArea;
                    Size pageSize = new Size(imageableSize.ExtentWidth, imageableSize.ExtentHeight);
                    // Renders the last loaded report data, not a fresh query of the device.
                    FixedDocument document = FaxJournalPrintDataCreater.Create(this._FaxJounalReportData.Value, pageSize);

                    xpsDocumentWriter.Write(document, printTicket);

                    GoogleAnalyticsManager googleAnalyticsManager = new GoogleAnalyticsManager();
                    googleAnalyticsManager.TrackOperationEvent(OperationAction.Print);
                }
                catch (Exception ex)
                {
                    this.MessageDialog.OnNext(new ErrorMessageManager(ex, true));
                }
                finally
                {
                    PageState.Value = ReportPageState.Ready;
                }
            });

            // Refresh requests are dropped, not queued, while a load, delete or print has
            // PageState away from Ready.
            RenewFaxJounrnalReport.Where(_ => PageState.Value == ReportPageState.Ready).Subscribe(async _=>
            {
                // Nothing happens before a device has been selected.
                if (this.SelectedDevice.Value != null)
                {
                    try
                    {
                        using (ICommunication communication = CommunicationCreator.Create(this.SelectedDevice.Value))
                        {
                            await LoadFaxJournalReport(communication);
                        }
                    }
                    catch (CommunicationException e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e));
                    }
                    catch (ATCommandException e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e));
                    }
                    catch (SocketException e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e));
                    }
                    catch (Exception e)
                    {
                        this.MessageDialog.OnNext(new ErrorMessageManager(e,false));
                    }
                    finally
                    {
                        PageState.Value = ReportPageState.Ready;
                    }
                }
            });
        }

        /// <summary>
        /// Treats the shown report as current only if the device's record count equals the shown
        /// row count and the record fetched with that count and the report's encoding has fields
        /// equal, in order, to LastReportData. For example, 12 shown rows against 13 on the device
        /// returns false without a second query; a null on either side also returns false.
        /// </summary>
        bool IsLatestFaxJournalReport(ICommunication communication)
        {
            int faxDocumentCount = this.ReportData.Value.Rows.Count;
            FaxJournalRecordCountCommand faxJournalRecordCountCommand = new FaxJournalRecordCountCommand(communication);
            int recordCount = faxJournalRecordCountCommand.Query();
            if (faxDocumentCount != recordCount) return false;

            string[] lastReportData = this._FaxJounalReportData.Value.LastReportData;
            FaxJournalDataCommand faxJournalDataCommand = new FaxJournalDataCommand(communication, recordCount, this.FaxJournalCharactorCode.Value);
            string[] deviceLast = faxJournalDataCommand.Query();
            if (deviceLast is null || lastReportData is null) return false;
            return lastReportData.SequenceEqual(deviceLast);
        }
        /// <summary>
        /// Tells the user the delete was cancelled and reloads only when the dialog returns true;
        /// false or null leave the old report shown.
        /// </summary>
        async Task FailDelete(ICommunication communication)
        {
            Console.WriteLine("新着FAXありのため、削除できません。更新します。");
            MessageDialog cancelDeleteDialog = new MessageDialog(Resources.Title,Resources.CancelDelete);
            if(cancelDeleteDialog.ShowDialog() ?? false){ 
                await LoadFaxJournalReport(communication); 
            }
        }

        /// <summary>
        /// Sets Connecting, awaits FaxJournalReportCreator.CreateAsync and only then assigns the
        /// results, so if creation throws no property changes and the caller's finally must reset
        /// PageState. HeaderInfo may be null; the ?. passes a null header array to the key/value
        /// builder.
        /// </summary>
        async Task<bool> LoadFaxJournalReport(ICommunication communication)
        {
            this.PageState.Value = ReportPageState.Connecting;

            FaxJournalReportData data = await FaxJournalReportCreator.CreateAsync(communication);
            FaxJournalTilte.Value = data.Title;
            ReportData.Value = data.FaxRecordDataTable;
            FaxJournalHeader.Value = data.HeaderInfo;
            FaxJounalHeaderKeyandValue.Value = KeyAndValueData.CreateSeparatedKeyAndValue.Create(data.HeaderInfo?.HeaderArray);
            FaxJournalFooter.Value = data.Footer;
            FaxJounalFooterKeyandValue.Value = KeyAndValueData.CreateSeparatedKeyAndValue.Create(data.Footer);
            this.ButtonEnableControl.Value = true;
            // Assigned after the display properties, so printing and the latest check see data
            // that matches what is shown.
            _FaxJounalReportData.Value = data;
            PageState.Value = ReportPageState.Ready;
            return true;
        }

        /// <summary>
        /// Async void: the first device request is raised only after SelectDeviceMessanger.Wait()
        /// completes, and nothing is returned for the caller to await.
        /// </summary>
        public async void Initialize()
        {
            await SelectDeviceMessanger.Wait();
            SelectDeviceCommand.Execute();
        }
        /// <summary>
        /// Carries one outcome of the selection chain: the device when loading succeeded, or the
        /// error message when it failed.
        /// </summary>
        private class SelectedDeviceResult
        {
            public BrotherDevice device { get; set; }
            public String errorMessage { get; set; }
        }

    }

}
