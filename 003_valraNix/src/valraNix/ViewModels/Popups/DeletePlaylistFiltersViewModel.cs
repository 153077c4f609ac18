/*
 * Backs a confirmation popup that deletes one or more filters from a playlist, identified only by
 * ids. The constructor stores the playlist id and the filter ids and chooses singular or plural
 * texts from the filter count. The delete command sends both to the API service. On success it
 * closes the popup first and then broadcasts a PlaylistFiltersDeletedMessage with the playlist id
 * and a success text that depends on the count. On failure or an exception it closes the popup and
 * shows an error snackbar.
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
    public partial class DeletePlaylistFiltersViewModel : BaseViewModel
    {
        [ObservableProperty]
        private int _playlistId;

        [ObservableProperty]
        private List<int> _filterIds = new List<int>();

        [ObservableProperty]
        private string _heading = string.Empty;

        [ObservableProperty]
        private string _introText = string.Empty;

        public DeletePlaylistFiltersViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, int playlistId, List<int> filterIds) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            // The constructor treats a playlist id of zero, or a null or empty id list, as input
            // that should close the popup.
            if (playlistId == 0 || filterIds is null || filterIds.Count == 0) _popupNavigation.PopAsync(true);
            _playlistId = playlistId;
            _filterIds = filterIds;

            // For filterIds [7] the singular texts are used; for [4, 9] the plural intro is
            // formatted with 2.
            if (_filterIds.Count == 1)
            {
                _heading = UIResources.DeletePlaylistFilterHeading;
                _introText = UIResources.DeletePlaylistFilterConfirmationText;
            }
            else
            {
                _heading = UIResources.DeletePlaylistFiltersHeading;
                _introText = string.Format(UIResources.DeletePlaylistFiltersConfirmationText, _filterIds.Count);
            }

        }

        [RelayCommand]
        private async Task DeletePlaylistFiltersAsync()
        {
            if (FormSubmitted)
                return;

            FormSubmitted = true;

            try
            {
                // The stored id list itself is passed, not a copy.
                var success = await _mobileAPIService.DeletePlaylistFiltersAsync(_playlistId, _filterIds);
                if (success)
                {
                    // The popup closes before the message is sent, so recipients run after the pop
                    // has completed.
                    await _popupNavigation.PopAsync(true);


                    WeakReferenceMessenger.Default.Send(new PlaylistFiltersDeletedMessage
                    {
                        PlaylistId = _playlistId,
                        SnackbarMessage = _filterIds.Count == 1 ? UIResources.DeletePlaylistFilterSuccessMessage : UIResources.DeletePlaylistFiltersSuccessMessage,
                        SnackbarMessageType = SnackbarMessageType.Success
                    });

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

            // Every path past the guard reaches this line, because the catch handles every
            // exception type.
            FormSubmitted = false;

        }

        [RelayCommand]
        private async Task CancelAsync()
        {
            await _popupNavigation.PopAsync(true);
        }

    }
}
