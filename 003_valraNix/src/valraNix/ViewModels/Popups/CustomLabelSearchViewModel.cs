/*
 * Backs a popup that adds a custom label search or edits an existing one, chosen by whether the
 * constructor receives a UserLabel. LoadDataAsync fills the release-label list if the caller
 * supplied none and fetches the user's saved labels. ValidateLabelNameAsync trims the typed name,
 * checks it against those saved labels to set the error, warning and EnableSubmit state, then
 * filters release labels into the suggestion list; changing either match-type radio reruns it.
 * SubmitCustomLabelSearchAsync writes the label through the API, broadcasts a messenger message on
 * success and closes the popup.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Labels;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using rennozo.Models.Enums;

namespace valraNix.ViewModels.Popups
{
	public partial class CustomLabelSearchViewModel : BaseViewModel
	{
		#region Public properties

		[ObservableProperty]
		private UserLabel _userLabel;

		[ObservableProperty]
		private string _heading;

		[ObservableProperty]
		private string _buttonText;

		[ObservableProperty]
		private bool _addingNewLabel;

		[ObservableProperty]
		private string _labelName;

		[ObservableProperty]
		private string _matchType;

		[ObservableProperty]
		private bool _matchTypeExactRadio = true;

		[ObservableProperty]
		private bool _matchTypePartialRadio;

		[ObservableProperty]
		private ObservableCollection<LabelWithArtists> _labelsFromReleases = [];

		[ObservableProperty]
		private ObservableCollection<LabelWithArtists> _matchingLabelsFromReleases = [];

		[ObservableProperty]
		private bool _searchingLabels;

		[ObservableProperty]
		private LabelWithArtists _selectedLabelWithArtists = new();

		[ObservableProperty]
		private string _validationError = string.Empty;

		[ObservableProperty]
		private bool _validationErrorsExist;

		[ObservableProperty]
		private string _validationWarning = string.Empty;

		[ObservableProperty]
		private bool _validationWarningsExist;

		[ObservableProperty]
		private ObservableCollection<string> _validationErrors = [];

		[ObservableProperty]
		private ObservableCollection<string> _validationWarnings = [];

		#endregion Public properties

		#region Private properties

		/// <summary>
		/// Filled by LoadDataAsync; while it is still null, validation skips the duplicate and
		/// overlap checks and allows submit.
		/// </summary>
		private List<UserLabel> _userLabels;

		#endregion Private properties

		#region Constructors

		/// <summary>
		/// A null userLabel selects add mode with a blank UserLabel; otherwise the name and radio
		/// pair mirror the stored NameMatchType, and any value other than Partial shows as Exact.
		/// In edit mode with Partial, setting the radios fires the change handlers, so validation
		/// already runs here, before _userLabels is loaded.
		/// </summary>
		public CustomLabelSearchViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, Mopups.Interfaces.IPopupNavigation popupNavigation, UserLabel userLabel, ObservableCollection<LabelWithArtists> labelsFromReleases) : base(mobileAuthService, mobileAPIService, popupNavigation)
		{
			if (userLabel != null)
			{
				Heading = UIResources.EditCustomLabelSearchHeading;
				ButtonText = UIResources.ButtonSave;
				_userLabel = userLabel;
				LabelName = _userLabel.Name;

				if (_userLabel.NameMatchType == (int)LabelMatchType.Partial)
				{
					MatchTypePartialRadio = true;
					MatchTypeExactRadio = false;
				}
				else
				{
					MatchTypeExactRadio = true;
					MatchTypePartialRadio = false;
				}
			}
			else
			{
				_userLabel = new UserLabel();
				Heading = UIResources.AddCustomLabelSearchHeading;
				ButtonText = UIResources.ButtonAdd;
				_addingNewLabel = true;
			}

			if (labelsFromReleases != null)
			{
				_labelsFromReleases = labelsFromReleases;
			}
		}

		#endregion Constructors

		#region Private methods

		[RelayCommand]
		private async Task LoadDataAsync()
		{
			try
			{
				// The fetch happens only when the caller passed no list or an empty one, so an
				// already-loaded list is reused.
				if (_labelsFromReleases == null || _labelsFromReleases.Count == 0)
				{
					var labelsFromReleases = await _mobileAPIService.GetLabelsFromReleasesAsync();
					_labelsFromReleases = new ObservableCollection<LabelWithArtists>();

					if (labelsFromReleases != null)
					{
						labelsFromReleases.ForEach(_labelsFromReleases.Add!);
					}
				}

				_userLabels = await _mobileAPIService.GetUserLabelsAsync();
			}
			catch (Exception e)
			{
				// Any load failure closes the popup first, then shows the generic error snackbar.
				await _popupNavigation.PopAsync(true);
				await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
			}
		}

		[RelayCommand]
		private async Task ValidateLabelNameAsync(View nameEntry)
		{
			// LabelSelectedAsync sets LabelName before setting the exact radio, so the validation
			// that radio change triggers stops here instead of reopening suggestions for the
			// chosen label.
			if (SelectedLabelWithArtists != null && LabelName == SelectedLabelWithArtists.Name)
			{
				return;
			}

			LabelName = LabelName.Trim();

			// A trimmed name such as "a" disables submit and clears both the suggestions and the
			// selection.
			if (LabelName.Length < 2)
			{
				EnableSubmit = false;
				MatchingLabelsFromReleases = ClearCollection(MatchingLabelsFromReleases);
				SelectedLabelWithArtists = new LabelWithArtists();
				return;
			}

			if (_userLabels == null)
			{
				ValidationError = string.Empty;
				ValidationWarning = string.Empty;
				EnableSubmit = true;
			}
			else
			{
				// Checks run in order and the first hit wins; each ignores the label being edited
				// by its UserLabelId. With a saved "Warp", typing "warp" is an error; with partial
				// chosen, "War" overlaps a saved "Warp Records" and warns; typing "Warp Records"
				// when "Warp" is saved as partial warns that a partial search already covers it.
				if (_userLabels.Any(a => a.UserLabelId != _userLabel.UserLabelId && a.Name.ToLower() == LabelName.ToLower()))
				{
					ValidationError = UIResources.LabelSearchValidationErrorAlreadyExists;
					ValidationWarning = string.Empty;
					EnableSubmit = false;
				}
				else if (_userLabels.Any(a => a.UserLabelId != _userLabel.UserLabelId && a.Name.Contains(LabelName, StringComparison.InvariantCultureIgnoreCase) && MatchTypePartialRadio == true))
				{
					ValidationError = string.Empty;
					ValidationWarning = UIResources.LabelSearchValidationWarningOverlap;
					EnableSubmit = true;
				}
				else if (_userLabels.Any(a => a.UserLabelId != _userLabel.UserLabelId && LabelName.Contains(a.Name, StringComparison.InvariantCultureIgnoreCase) && a.NameMatchType == (int)LabelMatchType.Partial))
				{
					ValidationError = string.Empty;
					ValidationWarning = UIResources.LabelSearchValidationWarningPartialExists;
					EnableSubmit = true;
				}
				else
				{
					ValidationError = string.Empty;
					ValidationWarning = string.Empty;
					EnableSubmit = true;
				}

			}

			//search for matching labels
			MainThread.BeginInvokeOnMainThread(() =>
			{
				// Runs queued on the main thread because it replaces bound collections and may
				// touch the entry view.
				SearchingLabels = true;
				MatchingLabelsFromReleases = ClearCollection(MatchingLabelsFromReleases);

				// Case-insensitive substring match over the names of all release labels, so "warp"
				// suggests "Warp Records".
				var search = _labelsFromReleases.Where(w => w.Name.Contains(LabelName, StringComparison.InvariantCultureIgnoreCase)).ToList();
				search.ForEach(MatchingLabelsFromReleases.Add!);

				//workaround for lack of support for keyboard interactions in CollectionView
				if (nameEntry != null && MatchingLabelsFromReleases.Count > 0)
				{
					nameEntry.IsEnabled = false;
					nameEntry.IsEnabled = true;
				}

				SearchingLabels = false;
			});
		}

		[RelayCommand]
		private async Task LabelSelectedAsync(LabelWithArtists label)
		{
			// The name is assigned before the radio so the validation that the radio change
			// triggers returns early.
			SelectedLabelWithArtists = label;
			LabelName = label.Name;
			MatchTypeExactRadio = true;
			EnableSubmit = true;

			MainThread.BeginInvokeOnMainThread(() =>
			{
				MatchingLabelsFromReleases = ClearCollection(MatchingLabelsFromReleases);
			});
		}

		[RelayCommand]
		private async Task SubmitCustomLabelSearchAsync()
		{
			// FormSubmitted blocks a second submit while the first is still awaiting the API; it
			// is cleared at the end.
			if (EnableSubmit == false || FormSubmitted == true)
			{
				return;
			}

			FormSubmitted = true;

			if (_addingNewLabel)
			{
				// In add mode the constructor's blank label is replaced by a new one marked
				// Custom.
				_userLabel = new UserLabel
				{
					Custom = true
				};
			}

			// Reads the backing field and trims again, so the saved name has no surrounding spaces
			// even if validation never ran.
			_userLabel.Name = _labelName.Trim();

			if (MatchTypePartialRadio == true)
			{
				_userLabel.NameMatchType = (int)LabelMatchType.Partial;
			}
			else
			{
				_userLabel.NameMatchType = (int)LabelMatchType.Exact;
			}

			bool apiSuccess = false;

			try
			{
				if (_addingNewLabel)
				{
					apiSuccess = await _mobileAPIService.AddUserLabelAsync(_userLabel);
				}
				else
				{
					apiSuccess = await _mobileAPIService.UpdateUserLabelAsync(_userLabel);
				}

				if (apiSuccess)
				{
					if (_addingNewLabel)
					{
						// A new label asks listeners to refresh, while an edit carries the updated
						// label itself in the message.
						WeakReferenceMessenger.Default.Send(new RefreshLabelsMessage
						{
							SnackbarMessage = UIResources.AddLabelSearchSuccessMessage,
							SnackbarMessageType = SnackbarMessageType.Success
						});
					}
					else
					{
						WeakReferenceMessenger.Default.Send(new LabelUpdatedMessage
						{
							UserLabel = _userLabel,
							SnackbarMessage = UIResources.EditLabelSearchSuccessMessage,
							SnackbarMessageType = SnackbarMessageType.Success
						});
					}

					await _popupNavigation.PopAsync(true);
				}
				else
				{
					// A false API result and a thrown exception both close the popup and show the
					// same error snackbar.
					await _popupNavigation.PopAsync(true);
					await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
				}
			}
			catch (Exception e)
			{
				await _popupNavigation.PopAsync(true);
				await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
			}

			// Reached after both the success and the failure paths, so the form can be submitted
			// again if the popup stays open.
			FormSubmitted = false;
		}

		[RelayCommand]
		private async Task CancelAsync()
		{
			await _popupNavigation.PopAsync(true);
		}

		#endregion Private methods

		#region Onchange methods

		/// <summary>
		/// Both radio handlers pass no entry view, so the enable toggle on the name field is
		/// skipped for these reruns.
		/// </summary>
		async partial void OnMatchTypeExactRadioChanged(bool value)
		{
			await ValidateLabelNameAsync(null);
		}

		async partial void OnMatchTypePartialRadioChanged(bool value)
		{
			await ValidateLabelNameAsync(null);
		}


		#endregion OnChange methods
	}
}
