/*
 * Keeps an Image showing the picture of the device in a ReactiveProperty<BrotherDevice>
 * DataContext. A null device shows the not-found icon, and a device without an AirPrint image URL
 * shows the default printer icon. Otherwise the image is loaded from that URL. An invalid URL
 * throws while the image is built and is caught, falling back to the default icon. A load that
 * fails later raises ImageFailed, which also sets the default icon.
 */
using System;
using FaxJournalReport.Models.Device;
using Reactive.Bindings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Imaging;
using System.Reactive.Linq;

namespace FaxJournalReport.Views.behavior
{
	public class DeviceImageAsObservableBehavior : Behavior<Image>
	{
		private IDisposable _SourceDisposable;
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.ImageFailed += AssociatedObject_ImageFailed;

			// ImageFailed is hooked before this check, so the fallback icon still works when the
			// DataContext is not a device property.
			if (!(AssociatedObject.DataContext is ReactiveProperty<BrotherDevice> viewModel))
			{
				_SourceDisposable = null;
				return;
			}

			_SourceDisposable = viewModel
				.ObserveOnDispatcher()
				.Subscribe(device =>
				{
					if (device == null)
					{
						AssociatedObject.Source = null;
						SetNotFoundDeviceImage();
						return;
					}

					try
					{
						if (device.AirPrintImageUrl == null)
						{
							SetDefaultDeviceImage();
						}
						else
						{
							AssociatedObject.Source = new BitmapImage(new Uri(device.AirPrintImageUrl));
						}
						
					}
					catch (Exception)
					{
						SetDefaultDeviceImage();
					}					
				});
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.ImageFailed -= AssociatedObject_ImageFailed;
			_SourceDisposable?.Dispose();
		}

		private void AssociatedObject_ImageFailed(object sender, ExceptionRoutedEventArgs e)
		{
			SetDefaultDeviceImage();
		}

		/// <summary>
		/// デフォルトのデバイスイメージを設定する。
		/// </summary>
		private void SetDefaultDeviceImage()
		{
			AssociatedObject.Source = new BitmapImage(DeviceImageIconDefine.DefaultImageUri);
		}

		/// <summary>
		/// デバイスが見つからない場合のデバイスイメージを設定する。
		/// </summary>
		private void SetNotFoundDeviceImage()
		{
			AssociatedObject.Source = new BitmapImage(DeviceImageIconDefine.DefaultNotFoundDeviceUri);
		}
	}
}
