/*
 * Edits a Job's after-run options: an optional command to run and a power-off choice. It also
 * drives the Job's schedule and shortcut through App.Core. Load stores the Job and fills the
 * controls, and SetValues writes them back. After each schedule action the buttons are re-enabled
 * from Job.Scheduled.
 */
using System.Windows;
using System.Windows.Controls;
using BambooData;

namespace Bamboo
{
	/// <summary>
	/// Interaction logic for PageJobMisc.xaml
	/// </summary>
	public partial class PageJobMisc : PageBase
	{
		public PageJobMisc()
		{
			InitializeComponent();

			this.comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_NONE));
			this.comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_SHUTDOWN));
			this.comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_SUSPEND));
			this.comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_HIBERNATE));
		}

		public override string Title
		{
			get { return "Misc"; }
		}

		Job Job;

		public override void Load(object o)
		{
			this.Job = (Job)o;

			this.checkRunCmd.IsChecked = Job.Options.RunCmdUponFinish;
			this.textCmd.Text = Job.Options.Cmd;
			this.comboExecFinish.SelectedValue = Job.Options.PowerOffUponFinish;

			RefreshButtons();
		}

		/// <summary>
		/// Create is enabled only when Job.Scheduled is false, and Edit and Delete only when it is
		/// true. Exactly one side is active at a time.
		/// </summary>
		private void RefreshButtons()
		{
			this.buttonSchCreate.IsEnabled = !Job.Scheduled;
			this.buttonSchEdit.IsEnabled = Job.Scheduled;
			this.buttonSchDelete.IsEnabled = Job.Scheduled;
		}

		public override bool Validate()
		{
			return true;
		}

		public override void SetValues()
		{
			Job.Options.RunCmdUponFinish = this.checkRunCmd.IsChecked == true;
			Job.Options.Cmd = this.textCmd.Text;
			// The cast unboxes SelectedValue, so comboExecFinish needs a selected item when this
			// runs.
			Job.Options.PowerOffUponFinish = (PowerOffOption)this.comboExecFinish.SelectedValue;
		}

		private void buttonSchCreate_Click(object sender, RoutedEventArgs e)
		{
			App.Core.CreateJobSchedule(Job.Id);

			// Job.Scheduled is read again after the call, so the buttons follow whatever state the
			// call left.
			RefreshButtons();
		}

		private void buttonSchEdit_Click(object sender, RoutedEventArgs e)
		{
			App.Core.EditJobSchedule(Job.Id);

			RefreshButtons();
		}

		private void buttonSchDelete_Click(object sender, RoutedEventArgs e)
		{
			App.Core.DeleteJobSchedule(this.ParentWindow, Job.Id);

			RefreshButtons();
		}

		private void buttonShortcut_Click(object sender, RoutedEventArgs e)
		{
			// Creating a shortcut does not change Job.Scheduled, so the buttons are not refreshed.
			App.Core.CreateShortcut(Job.Id, false);
		}
	}
}
