/*
 * Exposes the executing assembly's file version, read once when the view model is created.
 */
using FaxJournalReport.Models.Log;
using Livet;
using Reactive.Bindings;

namespace FaxJournalReport.ViewModels
{
    public class VersionDialogViewModel
    {
        public string AppliVersion { get; } = ApplicationVersion.GetByString();
    }
}
