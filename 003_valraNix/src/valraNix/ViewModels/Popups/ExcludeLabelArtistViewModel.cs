/*
 * Backs a popup that searches a label's artists by a typed term, lets the user pick one result,
 * and asks the API to exclude that artist from the label. A search refills MatchingArtists on the
 * main thread and marks artists already in the label's ExcludeArtists as disabled. Selecting an
 * artist toggles it and deselects the others, and excluding posts the selected artist, broadcasts
 * a LabelArtistsExcludedMessage on success and closes the popup. Failures close the popup and show
 * an error snackbar. IsBusy guards searching and FormSubmitted guards excluding against re-entry.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using valraNix.Services;
using Mopups.Interfaces;
using System.Collections.ObjectModel;
using valraNix.Helpers;
using rennozo.Models.Resources;
using rennozo.Models.Entities;
using rennozo.Models.Artists;
using valraNix.Models;

namespace valraNix.ViewModels.Popups;

public partial class ExcludeLabelArtistViewModel : BaseViewModel
{
	[ObservableProperty]
	private UserLabel _userLabel = new UserLabel();

	[ObservableProperty]
	private ObservableCollection<SelectableSearchArtist> _matchingArtists = new ObservableCollection<SelectableSearchArtist>();

	[ObservableProperty]
	private bool _artistSelected;

	[ObservableProperty]
	private bool _noMatchesFound;

	/// <summary>
	/// Only the exact empty string resets the results and the no-matches flag, before the setter
	/// returns; any other value is just stored until SearchChangedAsync runs.
	/// </summary>
	public string SearchTerm
    {
        get => _searchTerm;
        set
        {
            _searchTerm = value;
            if (_searchTerm == string.Empty)
            {
                Task.Run(async () => await ResetSearchAsync()).Wait();
            }
        }
    }
    private string _searchTerm = string.Empty;


    public ExcludeLabelArtistViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, 
		IPopupNavigation popupNavigation, UserLabel userLabel) 
			: base(mobileAuthService, mobileAPIService, popupNavigation)
    {
		_userLabel = userLabel;
	}


    [RelayCommand]
	private async Task SearchChangedAsync(View searchBar)
	{
		// Calls made while a search is running are dropped, not queued.
		if (IsBusy)
		{
			return;
		}

		if 	(DeviceInfo.Platform == DevicePlatform.iOS)
		{
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				if (DeviceInfo.Platform == DevicePlatform.iOS)
				{
					//Have to refresh search bar because it stays on in background on iOS
					((IView)searchBar).IsFocused = true;
					searchBar.Unfocus();
				}
			});
		}

		IsBusy = true;
		try
		{
			IEnumerable<SearchArtist>? artists = await _mobileAPIService.SearchLabelArtistsAsync(SearchTerm, _userLabel.Name);
			// The fetched result is applied on the main thread: a null result leaves the list
			// empty without touching NoMatchesFound, while an empty one sets it.
			MainThread.BeginInvokeOnMainThread(async () =>
			{
				MatchingArtists = ClearCollection(MatchingArtists);
				if (artists != null)
				{
					if (artists.Count() > 0)
					{
						NoMatchesFound = false;
						foreach (SearchArtist artist in artists)
						{
							// Artists the label already excludes stay listed but disabled, so
							// ArtistSelectedAsync and ExcludeArtistAsync ignore them.
							if (_userLabel.ExcludeArtists != null && _userLabel.ExcludeArtists.Any(a => a.ProviderArtistId == artist.ProviderArtistId))
							{
								MatchingArtists.Add(new SelectableSearchArtist(artist) { Disabled = true });
							}
							else
							{
								MatchingArtists.Add(new SelectableSearchArtist(artist));
							}
						}
					}
			        else
			        {
			            NoMatchesFound = true;
			        }
				}
			});
		}
		catch 
		{ 
            await _popupNavigation.PopAsync(true);
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

		IsBusy = false;
	}

	private async Task ResetSearchAsync()
	{
        MatchingArtists = ClearCollection(MatchingArtists);
        NoMatchesFound = false;
    }


    [RelayCommand]
	private async Task ArtistSelectedAsync(SelectableSearchArtist selectableArtist)
	{
		if (selectableArtist == null || selectableArtist.Disabled)
		{
			return;
		}

		// With A selected, tapping B deselects A and turns B on; tapping B again turns it off and
		// ArtistSelected becomes false.
		foreach (SelectableSearchArtist otherArtist in MatchingArtists.Where(w => w.ProviderArtistId != selectableArtist.ProviderArtistId).ToList())
		{
			otherArtist.Selected = false;
		}

		selectableArtist.Selected = !selectableArtist.Selected;
		ArtistSelected = MatchingArtists.Any(a => a.Selected == true);
    }

    [RelayCommand]
	private async Task ExcludeArtistAsync()
	{
		// FormSubmitted blocks a second submission while one is in progress, and nothing is sent
		// without a selected artist.
		if (FormSubmitted || !MatchingArtists.Any(a => a.Selected))
		{
			return;
		}

        FormSubmitted = true;
		try
		{
			SelectableSearchArtist artistToExclude = MatchingArtists.Where(a => a.Selected).FirstOrDefault();
			// FormSubmitted is cleared before returning so the user can pick another artist and
			// retry.
			if (artistToExclude.Disabled)
			{
				FormSubmitted = false;
				return;
			}

			// Only the name and provider id of the selection are sent.
			SearchArtist searchArtist = new SearchArtist()
			{
                Name = artistToExclude.Name,
                ProviderArtistId = artistToExclude.ProviderArtistId
			};

			if (await _mobileAPIService.ExcludeArtistFromUserLabelAsync(_userLabel.UserLabelId, searchArtist))
			{
                // The message carries the label id and the success snackbar text for its
                // receivers, and it is sent before the popup closes.
                WeakReferenceMessenger.Default.Send(new Messages.LabelArtistsExcludedMessage() 
				{ 
					UserLabelId = _userLabel.UserLabelId, 
					SnackbarMessage = UIResources.ExcludeArtistSuccessMessage, 
					SnackbarMessageType = SnackbarMessageType.Success 
				});
				await _popupNavigation.PopAsync(true);
			}
			else
			{
                await _popupNavigation.PopAsync(true);
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
		}
        catch 
		{
            await _popupNavigation.PopAsync(true);
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }
        // Reached after success, an API failure or an exception, so the form can be submitted
        // again.
        FormSubmitted = false;
    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }
}
