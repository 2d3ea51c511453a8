/*
 * Keeps the app to one running copy. At startup it points Livet's UI dispatcher at this
 * application's dispatcher and tries to take a machine-wide named mutex. A second copy finds the
 * mutex taken and shuts down. The copy that took it releases it on exit.
 */
using FaxJournalReport.Models.Error;
using FaxJournalReport.Models.Log;
using FaxJournalReport.Models.Communication.USB;
using FaxJournalReport.ViewModels;
using Livet;
using System;
using System.Windows;

namespace FaxJournalReport
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Named, so every process asking for this name gets the same mutex.
        /// </summary>
        private static System.Threading.Mutex mutex = new System.Threading.Mutex(false, "Mutex_FaxJournalReport");

        /// <summary>
        /// Set only once this process owns the mutex, so exit releases only a mutex it holds.
        /// </summary>
        private bool isMutexOpen = false;
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //Livetのアプリ組み込み場所
            DispatcherHelper.UIDispatcher = Dispatcher;

            // A zero timeout makes this a test that does not wait: it fails at once if another
            // process already holds the mutex.
            if (!mutex.WaitOne(TimeSpan.Zero, false))
            {
                mutex.Close();
                Shutdown();
                return;
            }
            // Without this flag, Application_Exit would skip releasing the mutex.
            isMutexOpen = true;
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // ReleaseMutex throws if the calling thread does not own the mutex, so a copy that
            // lost the race must not reach it.
            if (mutex != null && isMutexOpen)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }
    }
}
