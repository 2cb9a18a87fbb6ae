/*
 * Shows a Job's options on one page. Load copies Job.Options into the radio buttons, combos and
 * check boxes, and SetValues writes them back. Load must run first, because it sets the Job field
 * that SetValues uses. The three mode radios decide which of the Sync, Backup and Copy option
 * groups is visible. A click on a radio refreshes the groups and raises ModeChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BambooData;

namespace Bamboo
{
	/// <summary>
	/// Interaction logic for PageJobActions.xaml
	/// </summary>
	public partial class PageJobActions : PageBase
	{
		public event EventHandler ModeChanged;

		public PageJobActions()
		{
			InitializeComponent();

			// The combos are filled once, here. Load picks items through SelectedValue, and
			// SetValues unboxes SelectedValue back into the enum, so each combo needs a selected
			// item by the time SetValues runs.
			comboSyncAction.Items.Add(EnumItem<SyncAction>.CreateEnumItem(SyncAction.SA_ALL));
			comboSyncAction.Items.Add(EnumItem<SyncAction>.CreateEnumItem(SyncAction.SA_UPDATE1));
			comboSyncAction.Items.Add(EnumItem<SyncAction>.CreateEnumItem(SyncAction.SA_UPDATE2));
			comboSyncAction.Items.Add(EnumItem<SyncAction>.CreateEnumItem(SyncAction.SA_OVERWRITE1));
			comboSyncAction.Items.Add(EnumItem<SyncAction>.CreateEnumItem(SyncAction.SA_OVERWRITE2));

			comboConflict.Items.Add(EnumItem<ConflictResolution>.CreateEnumItem(ConflictResolution.CR_Manual));
			comboConflict.Items.Add(EnumItem<ConflictResolution>.CreateEnumItem(ConflictResolution.CR_UseModTime));
			comboConflict.Items.Add(EnumItem<ConflictResolution>.CreateEnumItem(ConflictResolution.CR_Loc1));
			comboConflict.Items.Add(EnumItem<ConflictResolution>.CreateEnumItem(ConflictResolution.CR_Loc2));
			comboConflict.Items.Add(EnumItem<ConflictResolution>.CreateEnumItem(ConflictResolution.CR_DoNothing));

			// Each brute-copy combo passes its own fixed pair of flags to CreateEnumItem: (true,
			// false), (false, true) or (true, true). The same SyncOneWay value therefore appears
			// in more than one combo as a separately built item, and the item order differs
			// between combos.
			comboL1Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC1_TO_LOC2_ONLY, true, false));
			comboL1Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_MOVE_LOC1_TO_LOC2, true, false));
			comboL1Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, true, false));
			comboL1Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_NOT_SYNC, true, false));

			comboL2Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, false, true));
			comboL2Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_MOVE_LOC2_TO_LOC1, false, true));
			comboL2Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC1_TO_LOC2_ONLY, false, true));
			comboL2Only.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_NOT_SYNC, false, true));

			comboBoth.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC1_TO_LOC2_ONLY, true, true));
			comboBoth.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, true, true));
			comboBoth.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_MOVE_LOC1_TO_LOC2, true, true));
			comboBoth.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_MOVE_LOC2_TO_LOC1, true, true));
			comboBoth.Items.Add(EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_NOT_SYNC, true, true));
		}

		/// <summary>
		/// The getter returns the first checked radio, testing in the order Sync, Backup, Copy, and
		/// returns Unspecify when none is checked. In the setter, Unspecify clears all three
		/// radios, and any value without a case leaves them untouched.
		/// </summary>
		public Mode SelectedMode
		{
			get
			{
				if (radioSync.IsChecked == true)
					return Mode.Sync;

				if (radioBackup.IsChecked == true)
					return Mode.Backup;

				if (radioCopy.IsChecked == true)
					return Mode.BruteCopy;

				return Mode.Unspecify;
			}
			set
			{
				switch (value)
				{
					case Mode.Sync:
						radioSync.IsChecked = true;
						break;
					case Mode.Backup:
						radioBackup.IsChecked = true;
						break;
					case Mode.BruteCopy:
						radioCopy.IsChecked = true;
						break;
					case Mode.Unspecify:
						radioSync.IsChecked = false;
						radioBackup.IsChecked = false;
						radioCopy.IsChecked = false;
						break;
				}
			}
		}

		private void RefreshOptionGroups()
		{
			Mode mode = this.SelectedMode;

			// Only the group that matches the mode is shown, so Unspecify collapses all three
			// groups.
			this.GroupSync.Visibility = mode == Mode.Sync ? Visibility.Visible : Visibility.Collapsed;
			this.GroupBackup.Visibility = mode == Mode.Backup ? Visibility.Visible : Visibility.Collapsed;
			this.GroupCopy.Visibility = mode == Mode.BruteCopy ? Visibility.Visible : Visibility.Collapsed;
		}

		#region Page Overrides ////////////////////////////////////////////
		public override string Title
		{
			get { return "Actions"; }
		}

		/// <summary>
		/// Assigned by Load and read by SetValues and nothing else.
		/// </summary>
		Job Job;

		public override void Load(object o)
		{
			base.Load(o);
			// o must be a Job, or the cast throws.
			this.Job = (Job)o;

			// mode
			this.SelectedMode = Job.Options.Mode;

			// sync options

			this.comboSyncAction.SelectedValue = Job.Options.SyncOptions.Action;
			this.comboConflict.SelectedValue = Job.Options.SyncOptions.ConflictResolution;

			// One SyncDirection value becomes two check boxes. SD_BOTH_DIRECTIONS checks both
			// boxes, SD_LOC1_TO_LOC2 checks only L1L2, and SD_LOC2_TO_LOC1 checks only L2L1. Any
			// other value leaves both boxes unchecked.
			this.checkPropNewL1L2.IsChecked = (Job.Options.SyncOptions.DifferentialNew == SyncDirection.SD_LOC1_TO_LOC2 ||
												Job.Options.SyncOptions.DifferentialNew == SyncDirection.SD_BOTH_DIRECTIONS);
			this.checkPropNewL2L1.IsChecked = (Job.Options.SyncOptions.DifferentialNew == SyncDirection.SD_LOC2_TO_LOC1 ||
												Job.Options.SyncOptions.DifferentialNew == SyncDirection.SD_BOTH_DIRECTIONS);
			this.checkPropDelL1L2.IsChecked = (Job.Options.SyncOptions.DifferentialDelete == SyncDirection.SD_LOC1_TO_LOC2 ||
												Job.Options.SyncOptions.DifferentialDelete == SyncDirection.SD_BOTH_DIRECTIONS);
			this.checkPropDelL2L1.IsChecked = (Job.Options.SyncOptions.DifferentialDelete == SyncDirection.SD_LOC2_TO_LOC1 ||
												Job.Options.SyncOptions.DifferentialDelete == SyncDirection.SD_BOTH_DIRECTIONS);

			this.checkDelOverrideMod.IsChecked = Job.Options.SyncOptions.DeletionOverrideModification;

			// backup options

			this.checkDelDest.IsChecked = Job.Options.BackupOptions.DestDeleteExtra;
			this.checkSkipSameDest.IsChecked = Job.Options.BackupOptions.DestSkipIdentical;

			// copy options

			this.comboL1Only.SelectedValue = Job.Options.BruteCopyOptions.BruteCopyL1Exists;
			this.comboL2Only.SelectedValue = Job.Options.BruteCopyOptions.BruteCopyL2Exists;
			this.comboBoth.SelectedValue = Job.Options.BruteCopyOptions.BruteCopyBothExist;

			// Setting IsChecked from code does not raise the radios' Click handler, so the option
			// groups are refreshed here by hand.
			RefreshOptionGroups();
		}

		public override bool Validate()
		{
			// Performs no checks, so the page never blocks saving.
			return true;
		}

		public override void SetValues()
		{
			// mode
			Job.Options.Mode = this.SelectedMode;

			// sync options

			Job.Options.SyncOptions.Action = (SyncAction)this.comboSyncAction.SelectedValue;
			Job.Options.SyncOptions.ConflictResolution = (ConflictResolution)this.comboConflict.SelectedValue;

			// The reverse of the check box mapping in Load. Both boxes checked gives
			// SD_BOTH_DIRECTIONS, and only L2L1 checked gives SD_LOC2_TO_LOC1. Neither checked
			// gives SD_NO_DIRECTION. The == true tests count a null IsChecked as unchecked.
			Job.Options.SyncOptions.DifferentialNew = (this.checkPropNewL1L2.IsChecked == true && this.checkPropNewL2L1.IsChecked == true) ?
				SyncDirection.SD_BOTH_DIRECTIONS :
				(this.checkPropNewL1L2.IsChecked == true) ?
					SyncDirection.SD_LOC1_TO_LOC2 :
					(this.checkPropNewL2L1.IsChecked == true) ?
						SyncDirection.SD_LOC2_TO_LOC1 :
						SyncDirection.SD_NO_DIRECTION;
			Job.Options.SyncOptions.DifferentialDelete = (this.checkPropDelL1L2.IsChecked == true && this.checkPropDelL2L1.IsChecked == true) ?
				SyncDirection.SD_BOTH_DIRECTIONS :
				(this.checkPropDelL1L2.IsChecked == true) ?
					SyncDirection.SD_LOC1_TO_LOC2 :
					(this.checkPropDelL2L1.IsChecked == true) ?
						SyncDirection.SD_LOC2_TO_LOC1 :
						SyncDirection.SD_NO_DIRECTION;

			// IsChecked is a bool?, so == true turns null into false.
			Job.Options.SyncOptions.DeletionOverrideModification = this.checkDelOverrideMod.IsChecked == true;

			// backup options

			Job.Options.BackupOptions.DestDeleteExtra = this.checkDelDest.IsChecked == true;
			Job.Options.BackupOptions.DestSkipIdentical = this.checkSkipSameDest.IsChecked == true;

			// copy options

			Job.Options.BruteCopyOptions.BruteCopyL1Exists = (SyncOneWay)this.comboL1Only.SelectedValue;
			Job.Options.BruteCopyOptions.BruteCopyL2Exists = (SyncOneWay)this.comboL2Only.SelectedValue;
			Job.Options.BruteCopyOptions.BruteCopyBothExist = (SyncOneWay)this.comboBoth.SelectedValue;
		}

		#endregion

		/// <summary>
		/// This runs only on user clicks, so ModeChanged fires after the visible groups already
		/// match the new mode.
		/// </summary>
		private void radioMode_Click(object sender, RoutedEventArgs e)
		{
			RefreshOptionGroups();

			// The null test skips the raise when no handler is attached.
			if (this.ModeChanged != null)
				this.ModeChanged(this, EventArgs.Empty);
		}
	}
}
