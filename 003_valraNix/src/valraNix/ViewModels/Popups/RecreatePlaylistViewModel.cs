/*
 * Backs a popup that offers to recreate a playlist. The command passes the stored
 * PlaylistWithStatus to the API. A non-null result is broadcast in a PlaylistRecreatedMessage with
 * success snackbar text, and then the popup closes. A null result or an exception closes the popup
 * first and then shows an error snackbar, so the popup is closed after every completed attempt.
 */
using rennozo.Models;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Mopups.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace valraNix.ViewModels.Popups;

public partial class RecreatePlaylistViewModel : BaseViewModel
{
    [ObservableProperty]
    private PlaylistWithStatus _playlist;

    public RecreatePlaylistViewModel(
        MobileAuthService mobileAuthService,
        MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation,
        PlaylistWithStatus playlist) 
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        _playlist = playlist;
    }

    #region Commands

    [RelayCommand]
    private async Task RecreatePlaylistAsync()
    {
        // Ignores repeated taps while a request is in flight; FormSubmitted is cleared only at the
        // end of this method.
        if (FormSubmitted)
        {
            return;
        }

        FormSubmitted = true;

        try
        {
            // The message below carries the playlist returned by the API, not the one passed in.
            var playlist = (await _mobileAPIService.CreatePlaylistAsync(_playlist));

            if (playlist != null)
            {
                WeakReferenceMessenger.Default.Send(new PlaylistRecreatedMessage()
                {
                    Playlist = playlist,
                    SnackbarMessage = UIResources.RecreatePlaylistSuccessMessage,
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
        catch (Exception)
        {
            await _popupNavigation.PopAsync(true);

            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        // Runs on every path and re-enables the command even though the popup has already been
        // closed.
        FormSubmitted = false;
    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }

    #endregion
}
