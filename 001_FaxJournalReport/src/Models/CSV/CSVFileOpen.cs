/*
 * Lets the user pick where to save the journal report as CSV, then writes it there. FolderOpen
 * builds the CSV content first and uses it, with FolderPathManager, to fill in the dialog's file
 * name and starting folder. When the user confirms, it records an analytics event, writes the
 * lines through FileWriter and stores the chosen folder in the application settings, so the next
 * dialog opens there. FolderPathManager falls back to the user's documents folder when the stored
 * folder is empty or can't be listed.
 */
using FaxJournalReport.Models.JournalReport;
using FaxJournalReport.Models.Log.GoogleAnalystics;
using FaxJournalReport.ViewModels.Command;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace FaxJournalReport.Models.CSV
{
    public class CSVFileOpen
    {
        private const string SaveFileType = ".csv";

        /// <summary>
        /// The content is built before the dialog opens because its default file name fills in the
        /// dialog, so it is built even when the user cancels.
        /// </summary>
        public void FolderOpen(string FaxJournalTilte, DataTable ReportData, string ModelName, FaxJournalDataHeader FaxJournalHeader, string[] FaxJournalFooter)
        {
            var contentData = new CSVFile(FaxJournalTilte, ReportData, ModelName, FaxJournalHeader, FaxJournalFooter);

            var dialog = new SaveFileDialog()
            {
                FileName = contentData.DefaultFileName,
                InitialDirectory = FolderPathManager.GetCSVFolderPath(),
                CheckPathExists = true,
                OverwritePrompt = true,
                Filter = "CSV (*.csv)|*.*",
                DefaultExt = SaveFileType,
                AddExtension = true,
            };

            // ShowDialog returns a nullable bool, so both true and null go on to save; only an
            // explicit false (cancel) skips it.
            if (dialog.ShowDialog() != false)
            {
                var ga = new GoogleAnalyticsManager();
                ga.TrackOperationEvent(OperationAction.CSV);

                var writer = new FileWriter();
                writer.Write(dialog.FileName, contentData.ContentData);

                // Runs only after the write returns, so a failed write throws past this line and
                // leaves the stored folder unchanged.
                FolderPathManager.SaveCSVFolderPath(Path.GetDirectoryName(dialog.FileName));
            }
        }
    }

    public class FolderPathManager
    {
        public static string GetCSVFolderPath()
        {
            if (IsExistsFolder(Properties.Settings.Default.CSVSaveFolderPath) == true)
            {
                return Properties.Settings.Default.CSVSaveFolderPath;
            }
            else
            {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
        }

        public static void SaveCSVFolderPath(string folderPath)
        {
            Properties.Settings.Default.CSVSaveFolderPath = folderPath;
            Properties.Settings.Default.Save();
        }

        private static bool IsExistsFolder(string saveFolderPath)
        {
            if (string.IsNullOrEmpty(saveFolderPath) == true)
            {
                return false;
            }

            try
            {
                // Listing the files serves as the existence and access check: a missing,
                // unreadable or malformed path throws, and the catch turns that into false.
                Directory.GetFiles(saveFolderPath);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public class FileWriter
    {
        public void Write(string saveFilePath,List<string> contents)
        {
            // UTF-8 with a byte order mark, so spreadsheet programs recognize the encoding; an
            // existing file is overwritten.
            // Closed on failure too, so the file is not left locked.
            using (var sw = new StreamWriter(saveFilePath, false, Encoding.UTF8))
            {
                foreach (var line in contents)
                {
                    sw.WriteLine(line);
                }
            }
        }
    }
}
