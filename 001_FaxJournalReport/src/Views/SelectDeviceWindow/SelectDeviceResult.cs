/*
 * Holds the outcome of a device selection: whether a device was chosen, and which one.
 */
using FaxJournalReport.Models.Device;

namespace FaxJournalReport.Views.SelectDeviceWindow
{
    public class SelectDeviceResult
    {
        public bool IsSelected { get; }
        public BrotherDevice SelectedDevice { get; }

        public SelectDeviceResult(bool isSelected, BrotherDevice brotherDevice) {
            IsSelected = isSelected;
            SelectedDevice = brotherDevice;
        }

        /// <summary>
        /// The flag is derived from the device, so passing null gives an unselected result.
        /// </summary>
        public SelectDeviceResult(BrotherDevice brotherDevice) {
            IsSelected = brotherDevice != null;
            SelectedDevice = brotherDevice;
        }

        /// <summary>
        /// Leaves IsSelected false and SelectedDevice null.
        /// </summary>
        public SelectDeviceResult() {
        }
    }
}
