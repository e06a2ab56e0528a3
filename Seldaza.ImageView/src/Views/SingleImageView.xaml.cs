/*
 * Code-behind that makes a new SingleImageViewModel its DataContext and resets the slider whenever
 * that view model reports a loaded image. It also stops mouse-down events at this control and
 * publishes the control's new width on each resize.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents;
using Seldaza.ImageView.ViewModels;

namespace Seldaza.ImageView.Views
{
	public partial class SingleImageView : UserControl
	{
		private SingleImageViewModel _viewModel;
		public SingleImageView(bool isSecondView = false)
		{
			InitializeComponent();
			LoadDataContext(isSecondView);
		}

		private void LoadDataContext(bool isSecondView = false)
		{
			_viewModel = new SingleImageViewModel(isSecondView);
			_viewModel.ImageLoaded += OnImageLoaded;
			DataContext = _viewModel;
		}

		private void OnImageLoaded()
		{
			// Dispatcher.Invoke runs the reset on the slider's own thread and waits for it,
			// whichever thread raised ImageLoaded.
			slider?.Dispatcher.Invoke(() =>
			{
				slider.DeactivateSlider();
			});
		}

		private void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Marking the event handled stops it from bubbling to parent elements.
			e.Handled = true;
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The import-more button decides from this width whether it fits beside the photo.
			EventContainer.EventInstance.EventAggregator.GetEvent<SingleImageSizeChanged>().Publish(e.NewSize.Width);
		}
	}
}
