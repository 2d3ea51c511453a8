/*
 * Holds the pack URIs of four printer icons embedded in the FaxJournalReport assembly. They vary
 * along two axes: whether a device was found, and whether it is selected (the Press files). The
 * device image behaviors create a new BitmapImage from one of these each time they fall back.
 */
using System;

namespace FaxJournalReport.Views.behavior
{
	public class DeviceImageIconDefine
	{
		/// <summary>
		/// 既定のデバイスイメージ
		/// </summary>
		public static Uri DefaultImageUri { get; } = new Uri("pack://application:,,,/FaxJournalReport;component/Views/icon/printerIcon.png");

		/// <summary>
		/// デバイスが選択されている場合の既定のデバイスイメージ
		/// </summary>
		public static Uri SelectedDeviceUri { get; } = new Uri("pack://application:,,,/FaxJournalReport;component/Views/icon/printerIconPress.png");

		/// <summary>
		/// デバイスが見つからない場合の既定のデバイスイメージ
		/// </summary>
		public static Uri DefaultNotFoundDeviceUri { get; } = new Uri("pack://application:,,,/FaxJournalReport;component/Views/icon/notFoundDeviceIcon.png");

		/// <summary>
		/// デバイスが選択されている、かつデバイスが見つからない場合の既定のデバイスイメージ
		/// </summary>
		public static Uri SelectedNotFoundDeviceUri { get; } = new Uri("pack://application:,,,/FaxJournalReport;component/Views/icon/notFoundDeviceIconPress.png");
	}
}
