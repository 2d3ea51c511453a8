/*
 * Keeps a TextBlock in step with a ReactiveProperty<BrotherDevice> held in its DataContext. While
 * the value is null it shows NotSelectedDeviceMassage in bold with a fixed highlight colour.
 * Otherwise it shows the model name in normal weight and restores the original foreground.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using FaxJournalReport.Models.Device;
using Reactive.Bindings;
using System.Reactive;
using System.Reactive.Linq;

namespace FaxJournalReport.Views.behavior
{
	public class DeviceButtonTextBehavior : Behavior<TextBlock>
	{
		public static readonly DependencyProperty NotSelectedDeviceMassageProperty =
			DependencyProperty.Register("NotSelectedDeviceMassage",
				typeof(string), typeof(DeviceButtonTextBehavior),
				new UIPropertyMetadata(null));

		public string NotSelectedDeviceMassage
		{
			get { return (string)GetValue(NotSelectedDeviceMassageProperty); }
			set { SetValue(NotSelectedDeviceMassageProperty, value); }
		}

		private IDisposable _SourceDisposable;
		protected override void OnAttached()
		{
			base.OnAttached();

			// The DataContext is read only once, at attach time. If it is not a device property,
			// or is replaced later, the text is never updated.
			if (!(AssociatedObject.DataContext is ReactiveProperty<BrotherDevice> viewModel))
			{
				_SourceDisposable = null;
				return;
			}

			// Captured before the first value arrives, so that a device following a null value can
			// undo the highlight colour.
			var normalTextForegroundColor = AssociatedObject.Foreground;

			_SourceDisposable = viewModel
				.ObserveOnDispatcher()
				.Subscribe(device =>
				{
					if (device == null)
					{
						AssociatedObject.Text = NotSelectedDeviceMassage;
						AssociatedObject.Foreground = new SolidColorBrush(Color.FromRgb(0x41,0xAc,0x2D));
						AssociatedObject.FontWeight = FontWeights.Bold;

						return;
					}

					AssociatedObject.Text = device.ModelName;
					AssociatedObject.Foreground = normalTextForegroundColor;
					AssociatedObject.FontWeight = FontWeights.Normal;
				});
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			_SourceDisposable?.Dispose();
		}
	}
}
