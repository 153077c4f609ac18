/*
 * Drives a confirmation popup that removes a chosen set of artists from a user label. The
 * constructor checks its inputs and picks singular or plural heading and intro text. The exclude
 * command sends the artists to the API, broadcasts a message carrying the label id and success
 * snackbar text, then closes the popup. Failures close the popup and show an error snackbar, and
 * cancel just closes it.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using valraNix.Services;
using Mopups.Interfaces;
using rennozo.Models.Entities;
using rennozo.Models.Artists;
using valraNix.Helpers;
using rennozo.Models.Resources;
using CommunityToolkit.Mvvm.ComponentModel;
using valraNix.Models;


namespace valraNix.ViewModels.Popups;

public partial class ExcludeSelectedLabelArtistsViewModel : BaseViewModel
{
	[ObservableProperty]
	private UserLabel _userLabel = new UserLabel();

	[ObservableProperty]
	private List<SearchArtist> _artists = new List<SearchArtist>();

	[ObservableProperty]
	private string _heading = string.Empty;

    [ObservableProperty]
    private string _introText = string.Empty;


    public ExcludeSelectedLabelArtistsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation, UserLabel userLabel, List<SearchArtist> artists) 
		: base(mobileAuthService, mobileAPIService, popupNavigation)
    {
		// On a null label, a null list or an empty list, the popup is popped without awaiting and
		// the properties keep their empty defaults.
		if (userLabel == null || artists == null || artists.Count == 0)
		{
			_popupNavigation.PopAsync(true);
			return;
		}

		_userLabel = userLabel;
		_artists = artists;

		if (_artists.Count == 1)
		{
			_heading = UIResources.ExcludeArtistHeading;
			_introText = UIResources.ExcludeArtistConfirmationText;
		}
		else
		{
			_heading = UIResources.ExcludeArtistsHeading;
			// For three artists the plural text is formatted with 3 as its only argument.
			_introText = string.Format(UIResources.ExcludeArtistsConfirmationText, _artists.Count);
		}
    }

    [RelayCommand]
    private async Task ExcludeArtistsAsync()
    {
		// This flag stops a repeated tap from starting a second request while one is running. It
		// is cleared again after the success, failure or exception path.
		if (FormSubmitted)
		{
			return;
		}

        FormSubmitted = true;
		try
		{
            // The API receives a new list holding the same artist references, not the list this
            // view model keeps.
            List<SearchArtist> searchArtists = new List<SearchArtist>();
			foreach (SearchArtist artist in _artists)
			{
				searchArtists.Add(artist);
			}

            if (await _mobileAPIService.ExcludeArtistsFromUserLabelAsync(_userLabel.UserLabelId, searchArtists))
            {
                // Only the success path sends this message, and it goes out before the popup
                // closes.
                WeakReferenceMessenger.Default.Send(new Messages.LabelArtistsExcludedMessage()
                {
                    UserLabelId = _userLabel.UserLabelId,
                    SnackbarMessage = _artists.Count == 1 ? UIResources.ExcludeArtistSuccessMessage : UIResources.ExcludeArtistsSuccessMessage,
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
        FormSubmitted = false;
    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }
}
