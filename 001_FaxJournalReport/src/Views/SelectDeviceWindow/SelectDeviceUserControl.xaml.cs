/*
 * Hosts the device selection page in a frame and turns the page's choice into a result. The page
 * pushes the chosen BrotherDevice through a Subject shared with it. The subscription stores that
 * device and closes the enclosing window. The owner clears any earlier choice with Initialize and
 * reads the outcome with GetResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FaxJournalReport.Models.Device;
using FaxJournalReport.Views.programs;
using System.Reactive.Subjects;

namespace FaxJournalReport.Views.SelectDeviceWindow
{
	public partial class SelectDeviceUserControl : UserControl
	{
		private SelectDeviceResult SelectedBrotherDeviceResult { get; set; } = new SelectDeviceResult();

		public SelectDeviceUserControl()
		{
			InitializeComponent();
			var selectBrotherDevice = new Subject<BrotherDevice>();
			// 選択されたデバイスを受け取ったときの処理
			selectBrotherDevice.Subscribe(device =>
			{
				SelectedBrotherDeviceResult = new SelectDeviceResult(device);
				// The null check covers the case where the control is not inside a window, where
				// there is nothing to close.
				Window.GetWindow(this)?.Close();
			});
			MainFrame.Navigate(new SelectDevicePage(new PageNavigationManager(MainFrame.NavigationService), selectBrotherDevice));
		}

		/// <summary>
		/// 選択結果の初期化
		/// </summary>
		public void Initialize()
		{
			SelectedBrotherDeviceResult = new SelectDeviceResult();
		}

		/// <summary>
		/// デバイス選択処理の結果を得る
		/// </summary>
		/// <returns>選択結果</returns>
		public SelectDeviceResult GetResult()
		{
			return SelectedBrotherDeviceResult;
		}
	}
}
