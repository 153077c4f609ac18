/*
 * Backs a confirmation popup that deletes a playlist. After the API service reports success, the
 * command also removes the playlist, matched by id, from the authenticated user's cached Playlists
 * list. It then broadcasts a PlaylistDeletedMessage and closes the popup. A false result or an
 * exception closes the popup, shows an error snackbar and leaves the cached list unchanged.
 */
using rennozo.Models.Entities;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Interfaces;
using Mopups.Services;

namespace valraNix.ViewModels.Popups
{
    public partial class DeletePlaylistViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the playlist being deleted; the command reads its id through the generated
        /// Playlist property.
        /// </summary>
        [ObservableProperty]
        private PlaylistWithStatus _playlist;

        public DeletePlaylistViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, PlaylistWithStatus playlist) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            _playlist = playlist;

        }


        [RelayCommand]
        private async Task DeletePlaylistAsync()
        {
            if (FormSubmitted)
                return;

            FormSubmitted = true;

            try
            {
                var success = await _mobileAPIService.DeletePlaylistAsync(Playlist.PlaylistId);
                if (success)
                {
                    // FindIndex returns -1 when no cached playlist has this id, and then nothing
                    // is removed; when there is a match, only the first is removed.
                    var index = _mobileAuthService.AuthenticatedUser.Playlists.FindIndex(w => w.PlaylistId == Playlist.PlaylistId);
                    if (index >= 0)
                        _mobileAuthService.AuthenticatedUser.Playlists.RemoveAt(index);

                    // The message goes out after the cache update, so recipients already see the
                    // shortened list.
                    WeakReferenceMessenger.Default.Send(new PlaylistDeletedMessage
                    {
                        PlaylistId = Playlist.PlaylistId,
                        SnackbarMessage = UIResources.DeletePlaylistSuccessMessage,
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
            catch (Exception e)
            {
                await _popupNavigation.PopAsync(true);

                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);

            }

            // The flag is cleared on every path, so the guard does not block a later invocation.
            FormSubmitted = false;

        }

        [RelayCommand]
        private async Task CancelAsync()
        {
            // Cancel closes the popup without touching the server or the cached playlists.
            await _popupNavigation.PopAsync(true);
        }


    }
}
