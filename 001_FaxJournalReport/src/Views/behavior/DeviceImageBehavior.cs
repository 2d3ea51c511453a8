/*
 * Gives an Image a fallback picture. When the image has loaded with no Source, or whenever its
 * source fails to load, it shows the default printer icon. The pressed variant is used when
 * IsSelectedDevice is true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Imaging;

namespace FaxJournalReport.Views.behavior
{
	public class DeviceImageBehavior : Behavior<Image>
	{
		/// <summary>
		/// 選択されたデバイスかどうか
		/// </summary>
		public static readonly DependencyProperty IsSelectedDeviceProperty =
			DependencyProperty.Register("IsSelectedDevice",
				typeof(bool), typeof(DeviceImageBehavior),
				new UIPropertyMetadata(false));

		/// <summary>
		/// 選択されたデバイスかどうかを指定します
		/// </summary>
		public bool IsSelectedDevice
		{
			get { return (bool)GetValue(IsSelectedDeviceProperty); }
			set { SetValue(IsSelectedDeviceProperty, value); }
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.Loaded += AssociatedObject_Loaded;
			AssociatedObject.ImageFailed += AssociatedObject_ImageFailed;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.Loaded -= AssociatedObject_Loaded;
			AssociatedObject.ImageFailed -= AssociatedObject_ImageFailed;
		}

		private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
			// Only an empty Source is filled. An image that was already set is left alone, and if
			// it cannot load, ImageFailed handles it.
			if (AssociatedObject.Source == null)
			{
				SetDefaultDeviceImage();
			}
		}

		private void AssociatedObject_ImageFailed(object sender, ExceptionRoutedEventArgs e)
		{
			// Covers sources that fail after the Loaded check, for example a bad file or URL.
			SetDefaultDeviceImage();
		}

		/// <summary>
		/// デフォルトのデバイスイメージを設定する。
		/// </summary>
		private void SetDefaultDeviceImage()
		{
			// IsSelectedDevice is read only at the moment of fallback, so changing it later does
			// not swap an icon that is already shown.
			AssociatedObject.Source = !IsSelectedDevice ? new BitmapImage(DeviceImageIconDefine.DefaultImageUri) : new BitmapImage(DeviceImageIconDefine.SelectedDeviceUri);
		}

		/// <summary>
		/// デバイスが見つからない場合のデバイスイメージを設定する。
		/// </summary>
		private void SetNotFoundDeviceImage()
		{
			AssociatedObject.Source = !IsSelectedDevice
				? new BitmapImage(DeviceImageIconDefine.DefaultNotFoundDeviceUri)
				: new BitmapImage(DeviceImageIconDefine.SelectedNotFoundDeviceUri);
		}
	}
}
