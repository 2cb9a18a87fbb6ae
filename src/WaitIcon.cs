/*
 * An Image that plays a 12-frame waiting animation and shows a still image while IsPaused is true.
 * The frames are loaded once in the static constructor and frozen, so every instance shares them.
 * A System.Threading.Timer ticks every 50 ms on a pool thread, and each tick is passed to the
 * Dispatcher before the Source is touched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Bamboo
{
	public class WaitIcon : Image
	{
		/// <summary>
		/// These are static and shared by all instances. Freeze makes them read-only, so they can
		/// be used from any thread.
		/// </summary>
		private static BitmapImage[] waitImgs = new BitmapImage[12];
		private static BitmapImage waitPausedImg;
		public static readonly DependencyProperty IsPausedProperty = DependencyProperty.Register("IsPaused", typeof(bool), typeof(WaitIcon));

		[System.ComponentModel.Bindable(true)]
		public bool IsPaused
		{
			get { return (bool)GetValue(IsPausedProperty); }
			set { SetValue(IsPausedProperty, value); }
		}

		static WaitIcon()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(WaitIcon), new FrameworkPropertyMetadata(typeof(WaitIcon)));

			for (int i = 0; i < waitImgs.Length; i++)
			{
				waitImgs[i] = new BitmapImage();
				waitImgs[i].BeginInit();
				waitImgs[i].UriSource = new Uri("pack://application:,,,/Bamboo;component/icon/waitanimation-" + i.ToString() + ".png");
				waitImgs[i].EndInit();
				waitImgs[i].Freeze();
			}

			waitPausedImg = new BitmapImage();
			waitPausedImg.BeginInit();
			waitPausedImg.UriSource = new Uri("pack://application:,,,/Bamboo;component/icon/waitpaused.png");
			waitPausedImg.EndInit();
			waitPausedImg.Freeze();
		}

		System.Threading.Timer timer;

		public WaitIcon()
		{
			this.Stretch = Stretch.None;
			this.Width = 28;
			this.Height = 28;

			// A due time of 0 starts ticking at once, even before the icon is loaded.
			timer = new System.Threading.Timer(OnTimer, null, 0, 50);
			// A running timer holds this icon, so it stops while the icon is out of the tree, and the
			// finalizer can then run.
			Loaded += (s, e) => timer.Change(0, 50);
			Unloaded += (s, e) => timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
		}

		~WaitIcon()
		{
			timer.Dispose();
		}

		int index = 0;

		/// <summary>
		/// Pool-thread calls fail CheckAccess and post themselves through BeginInvoke, then run
		/// again on the UI thread. There they can read IsPaused and set Source, since dependency
		/// properties need dispatcher access.
		/// </summary>
		private void OnTimer(object o)
		{
			if (this.Dispatcher.CheckAccess())
			{
				if (this.IsPaused)
				{
					// The paused image is assigned only when it is not already the Source, so
					// repeated ticks while paused leave Source unchanged.
					if (this.Source != waitPausedImg)
						this.Source = waitPausedImg;
				}
				else
				{
					// index runs from 0 to 11. After frame 11 it becomes 12 and resets to 0, so
					// one full cycle takes 12 × 50 = 600 ms. While paused, index does not advance,
					// and the animation resumes at the same frame.
					this.Source = waitImgs[index++];

					if (index >= waitImgs.Length)
						index = 0;
				}
			}
			else
			{
				this.Dispatcher.BeginInvoke(new Action(() => { OnTimer(null); }));
			}
		}
	}
}
