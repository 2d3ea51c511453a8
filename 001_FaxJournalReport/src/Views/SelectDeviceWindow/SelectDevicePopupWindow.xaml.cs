/*
 * Modal window that hosts a device-selection user control and returns the control's result after
 * the dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using FaxJournalReport.Models.Device;
using FaxJournalReport.ViewModels;

namespace FaxJournalReport.Views.SelectDeviceWindow
{
    public partial class SelectDevicePopupWindow : Window
    {
        public SelectDevicePopupWindow(SelectDeviceUserControl userControl) {
            InitializeComponent();
            MainGrid.Children.Add(userControl);
            _SelectDeviceUserControl = userControl;
        }

        private SelectDeviceUserControl _SelectDeviceUserControl { get; }

        /// <summary>
        /// Initializes the control, blocks in ShowDialog, then removes the control from the grid
        /// before reading its result; a WPF element can have only one parent.
        /// </summary>
        public SelectDeviceResult ShowWindowEx(Window ownerWindow) {
            _SelectDeviceUserControl.Initialize();
            
            Owner = ownerWindow;
            ShowDialog();
            MainGrid.Children.Clear();
            return _SelectDeviceUserControl.GetResult();
        }
    }
}
