/*
 * Option page for editing a job's Options flags through checkboxes. Load copies each flag into its
 * checkbox, SetValues copies them back into the same Job object, and Validate always accepts.
 * Three master checkboxes (force overwriting, recycle bin and ignoring reparse points) enable or
 * disable their dependent checkboxes through RefreshCheckboxes. RefreshCheckboxes runs after
 * loading, after a reset and on each master click. Load must be called before SetValues, since
 * SetValues writes through the Job that Load stored.
 */
using System.Windows;
using System.Windows.Controls;
using BambooData;

namespace Bamboo
{
	/// <summary>
	/// Interaction logic for PageJobOptions.xaml
	/// </summary>
	public partial class PageJobOptions : PageBase
	{
		/// <summary>
		/// The Job passed to Load; SetValues changes its Options in place.
		/// </summary>
		BambooData.Job Job;

		public PageJobOptions()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// A dependent box is enabled only when its master is both enabled and checked; an
		/// unchecked or indeterminate (null) master disables it. Disabling doesn't change a
		/// dependent's checked state, so SetValues still saves that value.
		/// </summary>
		private void RefreshCheckboxes()
		{
			this.checkForceSystem.IsEnabled = (this.checkForce.IsEnabled && (this.checkForce.IsChecked ?? false));
			this.checkForceReadonly.IsEnabled = (this.checkForce.IsEnabled && (this.checkForce.IsChecked ?? false));
			this.checkForceHidden.IsEnabled = (this.checkForce.IsEnabled && (this.checkForce.IsChecked ?? false));

			// For example, when checkRecycleBin is checked and enabled, Delete and Overwrite are
			// enabled. Unchecking it disables both but keeps their ticks.
			this.checkRecycleBinDelete.IsEnabled = (this.checkRecycleBin.IsEnabled && (this.checkRecycleBin.IsChecked ?? false));
			this.checkRecycleBinOverwrite.IsEnabled = (this.checkRecycleBin.IsEnabled && (this.checkRecycleBin.IsChecked ?? false));

			this.checkIgnoreReparsingFiles.IsEnabled = (this.checkIgnoreReparsing.IsEnabled && (this.checkIgnoreReparsing.IsChecked ?? false));
			this.checkIgnoreReparsingFolders.IsEnabled = (this.checkIgnoreReparsing.IsEnabled && (this.checkIgnoreReparsing.IsChecked ?? false));
		}

		#region override PageBase

		/// <summary>
		/// Gets the title for this page
		/// </summary>
		public override string Title
		{
			get { return "Options"; }
		}

		/// <summary>
		/// Loads data to be shown in this page
		/// </summary>
		public override void Load(object o)
		{
			base.Load(o);

			// The cast throws if o is not a BambooData.Job.
			Job = (BambooData.Job)o;
			checkForce.IsChecked = Job.Options.UseForceOverwriting;
			checkForceSystem.IsChecked = Job.Options.ForcedWriteSystem;
			checkForceReadonly.IsChecked = Job.Options.ForcedWriteReadonly;
			checkForceHidden.IsChecked = Job.Options.ForcedWriteHidden;

			checkRecycleBin.IsChecked = Job.Options.UseRecycleBin;
			checkRecycleBinDelete.IsChecked = Job.Options.UseRecycleBinForDeletion;
			checkRecycleBinOverwrite.IsChecked = Job.Options.UseRecycleBinForOverwrites;

			checkCopyLnk.IsChecked = Job.Options.CopyShortcuts;

			checkIgnoreReparsing.IsChecked = Job.Options.UseIgnoreReparsingPt;
			checkIgnoreReparsingFiles.IsChecked = Job.Options.IgnoreReparsingPtForFiles;
			checkIgnoreReparsingFolders.IsChecked = Job.Options.IgnoreReparsingPtForFolders;

			checkAlertOverwrite.IsChecked = Job.Options.AlertOverwrite;
			checkAlertDelete.IsChecked = Job.Options.AlertDeletion;
			checkAlertConflict.IsChecked = Job.Options.AlertConflict;

			// Runs after all values are set, so enablement reflects the loaded master flags.
			RefreshCheckboxes();
		}

		/// <summary>
		/// Validates the values on various controls in the page. Returns true if successfully validated.
		/// </summary>
		public override bool Validate()
		{
			// No checkbox combination is rejected.
			return true;
		}

		/// <summary>
		/// After the user has confirmed the validity of all pages, SetValues is called
		/// to write the values of the controls back to the job being edited.
		/// </summary>
		public override void SetValues()
		{
			// The ?? false saves an indeterminate checkbox as off.
			Job.Options.UseForceOverwriting = checkForce.IsChecked ?? false;
			Job.Options.ForcedWriteSystem = checkForceSystem.IsChecked ?? false;
			Job.Options.ForcedWriteReadonly = checkForceReadonly.IsChecked ?? false;
			Job.Options.ForcedWriteHidden = checkForceHidden.IsChecked ?? false;

			Job.Options.UseRecycleBin = checkRecycleBin.IsChecked ?? false;
			Job.Options.UseRecycleBinForDeletion = checkRecycleBinDelete.IsChecked ?? false;
			Job.Options.UseRecycleBinForOverwrites = checkRecycleBinOverwrite.IsChecked ?? false;

			Job.Options.CopyShortcuts = checkCopyLnk.IsChecked ?? false;

			Job.Options.UseIgnoreReparsingPt = checkIgnoreReparsing.IsChecked ?? false;
			Job.Options.IgnoreReparsingPtForFiles = checkIgnoreReparsingFiles.IsChecked ?? false;
			Job.Options.IgnoreReparsingPtForFolders = checkIgnoreReparsingFolders.IsChecked ?? false;

			Job.Options.AlertOverwrite = checkAlertOverwrite.IsChecked ?? false;
			Job.Options.AlertDeletion = checkAlertDelete.IsChecked ?? false;
			Job.Options.AlertConflict = checkAlertConflict.IsChecked ?? false;
		}
		#endregion

		/// <summary>
		/// Reset turns force overwriting and reparse-point ignoring fully on, and turns the recycle
		/// bin, shortcut copying and alerts off. Nothing reaches the Job until SetValues runs.
		/// </summary>
		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			checkForce.IsChecked = true;
			checkForceSystem.IsChecked = true;
			checkForceReadonly.IsChecked = true;
			checkForceHidden.IsChecked = true;

			checkRecycleBin.IsChecked = false;
			checkRecycleBinDelete.IsChecked = false;
			checkRecycleBinOverwrite.IsChecked = false;

			checkCopyLnk.IsChecked = false;

			checkIgnoreReparsing.IsChecked = true;
			checkIgnoreReparsingFiles.IsChecked = true;
			checkIgnoreReparsingFolders.IsChecked = true;

			checkAlertOverwrite.IsChecked = false;
			checkAlertDelete.IsChecked = false;
			checkAlertConflict.IsChecked = false;

			RefreshCheckboxes();
		}

		/// <summary>
		/// The three master click handlers only re-evaluate which dependents are enabled; the
		/// values are read later, in SetValues.
		/// </summary>
		private void checkForce_Click(object sender, RoutedEventArgs e)
		{
			RefreshCheckboxes();
		}

		private void checkRecycleBin_Click(object sender, RoutedEventArgs e)
		{
			RefreshCheckboxes();
		}

		private void checkIgnoreReparsing_Click(object sender, RoutedEventArgs e)
		{
			RefreshCheckboxes();
		}
	}
}
