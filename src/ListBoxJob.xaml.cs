/*
 * Hosts the list of jobs and routes menu commands for the selected job to App.Core. The list is
 * rebuilt from App.Core.BambooDataFactory.AllJobs at construction and whenever a job is added,
 * saved or deleted, keeping the selection by job id. Execution events only refresh the existing
 * rows. The most recently constructed instance is published in the static Instance field. Commands
 * on the selected job do nothing when no job is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BambooData;

namespace Bamboo
{
	public partial class ListBoxJob : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// The delegates are kept in fields so that the finalizer can unsubscribe the same
		/// instances the constructor added.
		/// </summary>
		private OnTEvent<string> handler1;
		private OnTEvent2<string, string> handler2;
		
		public UICollection<Job, UIJob> Jobs
		{
			get { return _jobs; }
		}

		public UIJob SelectedItem
		{
			get
			{
				return Jobs.SelectedItem;
			}
		}

		/// <summary>
		/// Each constructor overwrites this, so it refers to the last ListBoxJob created.
		/// </summary>
		public static ListBoxJob Instance = null;

		UICollection<Job, UIJob> _jobs = new UICollection<Job, UIJob>();

		public ListBoxJob()
		{
			Instance = this;
			InitializeComponent();

			handler1 = new OnTEvent<string>(evtHandler_OnNotify1);
			handler2 = new OnTEvent2<string, string>(evtHandler_OnNotify2);

			// Adding, saving and deleting change which jobs exist, so these events trigger a full
			// Load.
			App.Core.evtHandler.OnJobAdded += handler1;
			App.Core.evtHandler.OnJobSaved += handler1;
			App.Core.evtHandler.OnJobDeleted += handler1;

			// Execution events leave the set of jobs unchanged; they only make each row re-read
			// its state.
			App.Core.evtHandler.OnJobExecChanged += handler2;
			App.Core.evtHandler.OnJobExecStatusChanged += handler2;
			App.Core.evtHandler.OnJobExecPauseChanged += handler2;
			App.Core.evtHandler.OnJobExecProgressed += handler2;
			App.Core.evtHandler.OnJobExecAnalyzeProgressed += handler2;

			Load();
		}

		/// <summary>
		/// Detaches both delegates from every event that the constructor subscribed to.
		/// </summary>
		~ListBoxJob()
		{
			App.Core.evtHandler.OnJobAdded -= handler1;
			App.Core.evtHandler.OnJobSaved -= handler1;
			App.Core.evtHandler.OnJobDeleted -= handler1;

			App.Core.evtHandler.OnJobExecChanged -= handler2;
			App.Core.evtHandler.OnJobExecStatusChanged -= handler2;
			App.Core.evtHandler.OnJobExecPauseChanged -= handler2;
			App.Core.evtHandler.OnJobExecProgressed -= handler2;
			App.Core.evtHandler.OnJobExecAnalyzeProgressed -= handler2;
		}

		private void evtHandler_OnNotify1(object sender, TEventArgs<string> e)
		{
			Load();
		}

		/// <summary>
		/// Handles all five execution events alike, ignores both string arguments and calls Refresh
		/// on every row.
		/// </summary>
		private void evtHandler_OnNotify2(object sender, TEventArgs2<string, string> e)
		{
			// Load clears and refills the items under this lock on the UI thread.
			lock (Jobs)
			{
				foreach (UIJob item in Jobs)
				{
					item.Refresh();
				}
			}
		}

		public void Load()
		{
			// Event callbacks may arrive on other threads. Off the UI thread, Load queues itself
			// on the Dispatcher asynchronously and returns at once.
			if (this.Dispatcher.CheckAccess())
			{
				lock (Jobs)
				{
					// Selection is recorded by job id before clearing, because the UIJob wrappers
					// are recreated. For example, if job a was selected and still exists after the
					// reload, its new row is added already selected.
					List<string> selectedJobIds = new List<string>();
					foreach (UIJob item in Jobs)
					{
						if (item.IsSelected)
							selectedJobIds.Add(item.Item.Id);
					}

					Jobs.Clear();

					// create jobs
					var jobs = App.Core.BambooDataFactory.AllJobs;
					// Rows follow the factory's order, and ids that no longer exist drop out of
					// the selection.
					for (int i = 0; i < jobs.Count; i++)
						Jobs.Add(jobs[i], selectedJobIds.Contains(jobs[i].Id));
				}
			}
			else
				this.Dispatcher.BeginInvoke(new Action(() => Load()));
		}

		public void OpenAdvance()
		{
			if (this.Jobs.SelectedItem != null)
			{
				App.Core.OpenJobAdvance(Application.Current.MainWindow, Jobs.SelectedItem.Item);
				// Runs after OpenJobAdvance returns, so the row reflects any edits made there.
				Jobs.NotifyChange(Jobs.SelectedItem);
			}
		}

		public void OpenWizard()
		{
			if (this.Jobs.SelectedItem != null)
			{
				App.Core.OpenJobWizard(Application.Current.MainWindow, Jobs.SelectedItem.Item);
				Jobs.NotifyChange(Jobs.SelectedItem);
			}
		}

		public void Run(bool useDefaultOptions)
		{
			if (Jobs.SelectedItem != null)
				App.Core.RunJob(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id, useDefaultOptions);
		}

		public void Stop()
		{
			if (Jobs.SelectedItem != null)
				App.Core.StopJob(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id);
		}

		public void Pause()
		{
			if (Jobs.SelectedItem != null)
				App.Core.PauseJob(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id);
		}

		public void Resume()
		{
			if (Jobs.SelectedItem != null)
				App.Core.ResumeJob(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id);
		}

		public void ViewHistory()
		{
			if (Jobs.SelectedItem != null)
				App.Core.ViewJobHistory(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id);
		}

		public void Copy()
		{
			if (Jobs.SelectedItem != null)
			{
				// The result of App.Core.CopyJob goes straight into Jobs.Add. The null check
				// covers Add returning no row; otherwise the new row becomes selected.
				UIJob newUIJob = Jobs.Add(App.Core.CopyJob(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id));
				if (newUIJob != null)
					newUIJob.IsSelected = true;
			}
		}

		public void Delete()
		{
			// The && operator skips DeleteJob when nothing is selected. The row is removed only
			// when DeleteJob returns true.
			if (Jobs.SelectedItem != null && App.Core.DeleteJob(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id))
			{
				Jobs.Remove(Jobs.SelectedItem);
				// Cleared so that later commands don't act on the removed row.
				Jobs.SelectedItem = null;
			}
		}

		public void CreateSchedule()
		{
			if (Jobs.SelectedItem != null)
			{
				// The schedule calls refresh the row afterwards so that its schedule state shows.
				// Create and edit take no owner window, unlike DeleteJobSchedule.
				App.Core.CreateJobSchedule(Jobs.SelectedItem.Item.Id);
				Jobs.SelectedItem.Refresh();
			}
		}

		public void EditSchedule()
		{
			if (Jobs.SelectedItem != null)
			{
				App.Core.EditJobSchedule(Jobs.SelectedItem.Item.Id);
				Jobs.SelectedItem.Refresh();
			}
		}

		public void DeleteSchedule()
		{
			if (Jobs.SelectedItem != null)
			{
				App.Core.DeleteJobSchedule(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id);
				Jobs.SelectedItem.Refresh();
			}
		}

		public void CreateShortcut()
		{
			if (Jobs.SelectedItem != null)
			{
				App.Core.CreateShortcut(Jobs.SelectedItem.Item.Id, false);
			}
		}

		public void ExpandAll()
		{
			// Unlike the selected-job commands, these loops touch every row and need no selection.
			foreach (UIJob item in Jobs)
			{
				item.IsExpanded = true;
			}
		}

		public void CollapseAll()
		{
			foreach (UIJob item in Jobs)
			{
				item.IsExpanded = false;
			}
		}

		public void ToggleCurrentJobDetail()
		{
			if (Jobs.SelectedItem != null)
			{
				Jobs.SelectedItem.IsExpanded = !Jobs.SelectedItem.IsExpanded;
			}
		}


		#region Callbacks
		
		private void cmdOpenJobWizard(object sender, RoutedEventArgs e)
		{
			OpenWizard();
		}

		private void cmdOpenJobAdvance(object sender, RoutedEventArgs e)
		{
			OpenAdvance();
		}

		private void cmdDelete(object sender, RoutedEventArgs e)
		{
			Delete();
		}

		private void cmdCopyJob(object sender, RoutedEventArgs e)
		{
			Copy();
		}

		/// <summary>
		/// Run(true) uses the default options, and cmdRunWithOptions passes false.
		/// </summary>
		private void cmdRun(object sender, RoutedEventArgs e)
		{
			Run(true);
		}

		private void cmdRunWithOptions(object sender, RoutedEventArgs e)
		{
			Run(false);
		}

		private void cmdViewHistory(object sender, RoutedEventArgs e)
		{
			ViewHistory();
		}

		private void cmdCreateSchedule(object sender, RoutedEventArgs e)
		{
			CreateSchedule();
		}

		private void cmdEditSchedule(object sender, RoutedEventArgs e)
		{
			EditSchedule();
		}

		private void cmdDeleteSchedule(object sender, RoutedEventArgs e)
		{
			DeleteSchedule();
		}

		private void cmdCreateShortcut(object sender, RoutedEventArgs e)
		{
			CreateShortcut();
		}

		/// <summary>
		/// This handler and cmdCreateBatchUsingJob are the only callbacks that call App.Core
		/// directly instead of a public method.
		/// </summary>
		private void cmdViewRunningDetail(object sender, RoutedEventArgs e)
		{
			if (Jobs.SelectedItem != null)
				App.Core.OpenJobLastRun(Application.Current.MainWindow, Jobs.SelectedItem.Item);
		}

		private void cmdPause(object sender, RoutedEventArgs e)
		{
			Pause();
		}

		private void cmdResume(object sender, RoutedEventArgs e)
		{
			Resume();
		}

		private void cmdStop(object sender, RoutedEventArgs e)
		{
			Stop();
		}

		private void cmdCreateBatchUsingJob(object sender, RoutedEventArgs e)
		{
			if (Jobs.SelectedItem != null)
				App.Core.NewBat(Application.Current.MainWindow, Jobs.SelectedItem.Item.Id);
		}
		#endregion
    }
}
