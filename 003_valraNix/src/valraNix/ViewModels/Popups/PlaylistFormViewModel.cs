/*
 * Drives a popup form that either creates a playlist or edits an existing one, and a null playlist
 * selects create mode. The constructor fills the heading, texts and field values for that mode.
 * Each name change reruns validation, which sets EnableSubmit. Submitting is refused while
 * EnableSubmit is false or a submission is running. It calls the API to create or update,
 * broadcasts a created or updated message through WeakReferenceMessenger on success, and closes
 * the popup in every outcome. On a false result or an exception it also shows an error snackbar.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;
using DataAccessEntities = rennozo.Models.Entities;

namespace valraNix.ViewModels.Popups;

public partial class PlaylistFormViewModel : BaseViewModel
{
    [ObservableProperty]
    PlaylistWithStatus _playlist;

    [ObservableProperty]
    string _heading;

    [ObservableProperty]
    string _buttonText;

    [ObservableProperty]
    string _introText;

    [ObservableProperty]
    bool _createNewPlaylist;

    [ObservableProperty]
    string _playlistName;

    [ObservableProperty]
    string _playlistDescription;

    [ObservableProperty]
    bool _playlistDefault;

    /// <summary>
    /// Starts true for create mode, and edit mode turns it off when the playlist is already the
    /// default, so the default flag cannot be switched away from it.
    /// </summary>
    [ObservableProperty]
    bool _enableDefaultSwitch = true;

    [ObservableProperty]
    bool _playlistPublic;

    public PlaylistFormViewModel(
            MobileAuthService       mobileAuthService,
            MobileAPIService        mobileAPIService,
            IPopupNavigation        popupNavigation,
            PlaylistWithStatus      playlist
        )
                : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        _playlist = playlist;

        // Create mode leaves the name, description, default and public fields at their type
        // defaults, so the name is null until the user types.
        if (_playlist is not null)
        {
            _heading = UIResources.EditPlaylistHeading;
            _introText = UIResources.EditPlaylistIntroText;
            _buttonText = UIResources.ButtonSave;
            _createNewPlaylist = false;
            _playlistName = _playlist.Name;
            _playlistDescription = _playlist.Description;
            _playlistDefault = _playlist.Default;
            _playlistPublic = _playlist.Public;
            _enableDefaultSwitch = !_playlist.Default;
        }
        else
        {
            _heading = UIResources.CreatePlaylistHeading;
            _introText = UIResources.CreatePlaylistIntroText;
            _buttonText = UIResources.ButtonCreate;
            _createNewPlaylist = true;
        }
    }

    [RelayCommand]
    async Task SubmitPlaylistAsync()
    {
        // Setting FormSubmitted before the first await makes a second tap during the API call
        // return here instead of sending a duplicate request.
        if (!EnableSubmit || FormSubmitted)
            return;

        FormSubmitted = true;

        try
        {
            bool playlistResult = false;

            if (CreateNewPlaylist)
            {
                // A new playlist always gets Default = false, whatever the PlaylistDefault switch
                // holds.
                DataAccessEntities.Playlist newPlaylist = new ()
                {
                    Name = PlaylistName,
                    Description = PlaylistDescription,
                    Public = PlaylistPublic,
                    Collaborative = false,
                    Hidden = false,
                    DeleteFlag = false,
                    Default = false
                };

                DataAccessEntities.Playlist createdPlaylist = await _mobileAPIService.CreatePlaylistAsync(newPlaylist);
                // For creation, a non-null returned entity is the only success signal.
                playlistResult = createdPlaylist is not null;

                if (playlistResult)
                {
                    PlaylistCreatedMessage msg = new ()
                    {
                        SnackbarMessage = UIResources.CreatePlaylistSuccessMessage,
                        SnackbarMessageType = SnackbarMessageType.Success,
                        Playlist = createdPlaylist
                    };

                    WeakReferenceMessenger.Default.Send(msg);
                }
            }
            else
            {
                // The update sends a whole entity, so the id, provider playlist id and filters are
                // copied from the original playlist to keep them, while the editable fields come
                // from the form.
                DataAccessEntities.Playlist updatedPlaylist = new ()
                {
                    PlaylistId = _playlist.PlaylistId,
                    Name = PlaylistName,
                    Description = PlaylistDescription,
                    Public = PlaylistPublic,
                    Collaborative = false,
                    Hidden = false,
                    DeleteFlag = false,
                    Default = PlaylistDefault,
                    ProviderPlaylistId = _playlist.ProviderPlaylistId,
                    Filters = _playlist.Filters
                };

                playlistResult = await _mobileAPIService.UpdatePlaylistAsync(updatedPlaylist);

                if (playlistResult)
                {
                    PlaylistUpdatedMessage msg = new ()
                    {
                        SnackbarMessage = UIResources.EditPlaylistSuccessMessage,
                        SnackbarMessageType = SnackbarMessageType.Success,
                        Playlist = updatedPlaylist
                    };

                    WeakReferenceMessenger.Default.Send(msg);
                }
            }

            // Both branches close the form, and failure additionally reports a generic error
            // through a snackbar.
            if (playlistResult)
            {
                await _popupNavigation.PopAsync();
            }
            else
            {
                await _popupNavigation.PopAsync();

                await SnackbarHelper.ShowSnackbar(
                    SnackbarMessageType.Error,
                    UIResources.ErrorOccurredMessage
                );
            }
        }
        catch (Exception ex)
        {
            // The exception message goes only to debug output, and the user sees the same error as
            // a false API result.
            Debug.WriteLine(ex.Message);

            await _popupNavigation.PopAsync();

            await SnackbarHelper.ShowSnackbar(
                SnackbarMessageType.Error,
                UIResources.ErrorOccurredMessage
            );
        }

        // Reached after success, failure or a caught exception, and clears the flag so the form
        // can be submitted again.
        FormSubmitted = false;
    }

    [RelayCommand]
    async Task ValidatePlaylistAsync()
    {
        bool enableSubmit = true;

        // Null or empty names fail, and so do names over 50 characters: a 51-character name
        // disables submit, while one of 50 characters passes.
        if (string.IsNullOrEmpty(PlaylistName) || PlaylistName?.Length > 50)
        {
            enableSubmit = false;
        }

        // A null description passes, because the lifted comparison null > 250 is false, and only
        // descriptions over 250 characters fail.
        if (PlaylistDescription?.Length > 250)
        {
            enableSubmit = false;
        }

        EnableSubmit = enableSubmit;
    }

    partial void OnPlaylistNameChanged(string value)
    {
        // Only name changes trigger validation here, so a description edit alone does not
        // recompute EnableSubmit. The call is not awaited, but the method contains no await and so
        // finishes synchronously.
        ValidatePlaylistAsync();
    }

    [RelayCommand]
    async Task CancelAsync()
    {
        // Closes the form without calling the API or sending any message.
        await _popupNavigation.PopAsync();
    }
}
