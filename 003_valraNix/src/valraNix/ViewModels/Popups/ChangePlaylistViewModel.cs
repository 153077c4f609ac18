/*
 * Drives a popup that moves a label or artist playlist filter from its current playlist to either
 * another existing playlist or a newly created one. The constructor keeps the caller's
 * ChangePlaylistRequest and picks the intro text. LoadDataAsync fills OtherPlaylists and chooses
 * the radio mode. Changes to the mode, the picker or the new name rerun the matching validator,
 * which is the only place EnableSubmit becomes true. ChangePlaylistAsync writes NewPlaylist into
 * the shared request, sends it, broadcasts a PlaylistChangedMessage on success and closes the
 * popup; failures close it and show an error snackbar.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Services;

namespace valraNix.ViewModels.Popups;

public partial class ChangePlaylistViewModel : BaseViewModel
{
	[ObservableProperty]
	private ChangePlaylistRequest _changeRequest;

    [ObservableProperty]
    private Playlist _currentPlaylist;

    [ObservableProperty]
    private UserLabel _userLabel;

    [ObservableProperty]
    private bool _createNewPlaylistRadio;

    [ObservableProperty]
    private ObservableCollection<Playlist> _otherPlaylists = new ObservableCollection<Playlist>();

	/// <summary>
	/// Derived from the radio rather than stored, and refreshed through NotifyPropertyChangedFor on
	/// SelectExistingPlaylistRadio.
	/// </summary>
	public bool CreateNewPlaylist
	{
		get { return !SelectExistingPlaylistRadio; }
	}

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CreateNewPlaylist))]
    private bool _selectExistingPlaylistRadio = true;

    /// <summary>
    /// Each validator has no await, so it runs to completion before the discarded task returns, and
    /// EnableSubmit matches the newly visible inputs.
    /// </summary>
    partial void OnSelectExistingPlaylistRadioChanged(bool value)
    {
        if(value)
        {
            _ = ValidateExistingPlaylistPickerAsync();
        }
        else
        {
            _ = ValidateNewPlaylistAsync();
        }
    }

    /// <summary>
    /// Starts as an empty Playlist rather than null, and ValidateExistingPlaylistPickerAsync treats
    /// a PlaylistId of 0 as no selection.
    /// </summary>
    [ObservableProperty]
    private Playlist _selectedExistingPlaylist = new Playlist();

    partial void OnSelectedExistingPlaylistChanged(Playlist value)
    {
        _ = ValidateExistingPlaylistPickerAsync();
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OtherPlaylistsDoNotExist))]
    private bool _otherPlaylistsExist;

    public bool OtherPlaylistsDoNotExist
    {
        get { return !OtherPlaylistsExist; }
    }

    [ObservableProperty]
    private string _playlistText;

    [ObservableProperty]
    private string _newPlaylistName;

    partial void OnNewPlaylistNameChanged(string value)
    {
        _ = ValidateNewPlaylistAsync();
    }

    [ObservableProperty]
    private string _newPlaylistDescription;

    [ObservableProperty]
    private bool _newPlaylistPublic;

    public ChangePlaylistViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, Mopups.Interfaces.IPopupNavigation popupNavigation, ChangePlaylistRequest changeRequest)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
	{
        _changeRequest = changeRequest;

        CurrentPlaylist = _changeRequest.CurrentPlaylist;

        if(_changeRequest is not null)
        {
            // Any filter type other than Label gets the artist intro text.
            if (_changeRequest.PlaylistFilter.PlaylistFilterType == (int)rennozo.Models.Enums.PlaylistFilterTypes.Label) //Label
            {
                PlaylistText = UIResources.ChangePlaylistIntroTextLabel;
            }
            else //Artist
            {
                PlaylistText = UIResources.ChangePlaylistIntroTextArtist;
            }
        }
	}

    [RelayCommand]
    private async Task LoadDataAsync()
    {
        IsBusy = true;
        // Submit stays disabled until a validator runs after a mode or selection change.
        EnableSubmit = false;

        if (ChangeRequest is null)
            return;

        try
        {
            var playlists = await _mobileAPIService.GetPlaylistsAsync();

            if (playlists != null)
            {
                // Excludes the current playlist by id, so the target can never be the playlist the
                // filter is already on.
                playlists.Where(w => w.PlaylistId != _changeRequest.CurrentPlaylist.PlaylistId).ToList().ForEach(OtherPlaylists.Add);

                if (OtherPlaylists.Count > 0)
                {
                    OtherPlaylistsExist = true;
                    // The radio defaults to true, so this usually changes nothing and raises no
                    // change callback; submit remains disabled until the user picks a playlist.
                    SelectExistingPlaylistRadio = true;
                }
            }
            else
            {
                OtherPlaylistsExist = false;
            }

            if (!OtherPlaylistsExist)
            {
                // When flipping from true to false, the change callback runs
                // ValidateNewPlaylistAsync, which disables submit while the name is still empty.
                SelectExistingPlaylistRadio = false;
            }
        }
        catch (Exception ex)
        {
            _ = ex;

            // The popup is closed first so the error snackbar is shown over the page beneath it.
            await _popupNavigation.PopAsync();
            await SnackbarHelper.ShowSnackbar(Models.SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        IsBusy = false;
	}

    [RelayCommand]
    private async Task ChangePlaylistAsync()
    {
        // FormSubmitted blocks a second tap while the API call is still awaited.
        if (EnableSubmit == false || FormSubmitted == true)
            return;

        FormSubmitted = true;

        var successMessage = string.Empty;

        if (CreateNewPlaylist == true)
        {
            var newPlaylist = new Playlist()
            {
                Name = NewPlaylistName,
                Description = NewPlaylistDescription,
                Public = NewPlaylistPublic,
                Collaborative = false,
                Hidden = false,
                DeleteFlag = false,
                Default = false
            };

            // _changeRequest is the instance given to the constructor, so the caller's request
            // object also carries NewPlaylist afterwards.
            _changeRequest.NewPlaylist = newPlaylist;

            successMessage = UIResources.ChangePlaylistCreateSuccessMessage;
        }
        else
        {
            _changeRequest.NewPlaylist = SelectedExistingPlaylist;

            successMessage = UIResources.ChangePlaylistSuccessMessage;
        }

        try
        {
            var success = await _mobileAPIService.ChangePlaylistAsync(_changeRequest);

            if (success == true)
            {
                // Listeners receive the filter so they can refresh and the snackbar text to show,
                // because this popup is closed right after and shows nothing itself.
                WeakReferenceMessenger.Default.Send(new PlaylistChangedMessage()
                {
                    SnackbarMessage = successMessage,
                    SnackbarMessageType = Models.SnackbarMessageType.Success,
                    PlaylistFilter = _changeRequest.PlaylistFilter
                });

                await _popupNavigation.PopAsync();
            }
            else
            {
                await _popupNavigation.PopAsync();
                await SnackbarHelper.ShowSnackbar(Models.SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
        }
        catch (Exception ex)
        {
            _ = ex;

            await _popupNavigation.PopAsync();
            await SnackbarHelper.ShowSnackbar(Models.SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        // Reset on every path, including failures after the popup was already closed.
        FormSubmitted = false;
    }

    [RelayCommand]
    private async Task ValidateExistingPlaylistPickerAsync()
    {
        if (SelectedExistingPlaylist is not null && SelectedExistingPlaylist.PlaylistId != 0)
        {
            EnableSubmit = true;
        }
        else
        {
            EnableSubmit = false;
        }
    }

    [RelayCommand]
    private async Task ValidateNewPlaylistAsync()
    {
        var validations = true;

        // The name must be 1 to 50 characters: for example, an empty name or a 51-character name
        // fails. A null description passes, and the description is limited to 250 characters.
        if (string.IsNullOrEmpty(NewPlaylistName) || (NewPlaylistName?.Length > 50))
        {
            validations = false;
        }

        if (NewPlaylistDescription?.Length > 250)
        {
            validations = false;
        }

        EnableSubmit = validations;
    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        // Closes the popup without sending the request or any message.
        await _popupNavigation.PopAsync();
    }
}
