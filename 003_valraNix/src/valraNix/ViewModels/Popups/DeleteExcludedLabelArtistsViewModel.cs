/*
 * Backs a confirmation popup that removes one or more excluded artists from a user label. The
 * constructor stores the label and artist list and picks singular or plural heading and intro text
 * from the artist count. The delete command sends the label id and the artists to the API service.
 * On success it broadcasts an ExcludedLabelArtistsDeletedMessage that carries the success snackbar
 * text, then closes the popup. On a false result or an exception it closes the popup and shows an
 * error snackbar itself.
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
    public partial class DeleteExcludedLabelArtistsViewModel : BaseViewModel
    {
        /// <summary>
        /// The toolkit generates a public UserLabel property from this field, and the annotated
        /// fields below get properties the same way.
        /// </summary>
        [ObservableProperty]
        private UserLabel _userLabel = new UserLabel();

        [ObservableProperty]
        private List<rennozo.Models.Artists.SearchArtist> _artists = new();

        [ObservableProperty]
        private string _heading = string.Empty;

        [ObservableProperty]
        private string _introText = string.Empty;

        public DeleteExcludedLabelArtistsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, UserLabel userLabel, List<rennozo.Models.Artists.SearchArtist> artists) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            if (userLabel is null || artists is null || artists.Count == 0) _popupNavigation.PopAsync(true);
            // The fields are set directly, so the generated properties raise no change
            // notification here.
            _userLabel = userLabel;
            _artists = artists;

            // With exactly one artist the fixed singular texts are used; with three artists the
            // plural intro is formatted with 3 in its placeholder.
            if (_artists.Count == 1)
            {
                _heading = UIResources.DeleteExcludedArtistHeading;
                _introText = UIResources.DeleteExcludedArtistConfirmationText;
            }
            else
            {
                _heading = UIResources.DeleteExcludedArtistsHeading;
                _introText = string.Format(UIResources.DeleteExcludedArtistsConfirmationText, _artists.Count);
            }
        }

        [RelayCommand]
        private async Task DeleteExcludedArtistsAsync()
        {
            // A repeated tap while a request is pending returns at once; the flag is cleared only
            // after the try/catch finishes.
            if (FormSubmitted)
                return;

            FormSubmitted = true;

            try
            {
                // This is a shallow copy, so the service gets a new list that holds the same
                // artist objects and not the bound list itself.
                List<rennozo.Models.Artists.SearchArtist> searchArtists = new();
                foreach(var artist in _artists)
                {
                    searchArtists.Add(artist);
                }

                var success = await _mobileAPIService.DeleteExcludedArtistsFromUserLabelAsync(_userLabel.UserLabelId, searchArtists);
                if (success)
                {

                    // The message is sent before the popup closes, and the success text again
                    // depends on whether exactly one artist was removed.
                    WeakReferenceMessenger.Default.Send(new Messages.ExcludedLabelArtistsDeletedMessage
                    {
                        UserLabelId = _userLabel.UserLabelId,
                        SnackbarMessage = _artists.Count == 1 ? UIResources.DeleteExcludedArtistSuccessMessage : UIResources.DeleteExcludedArtistsSuccessMessage,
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

            FormSubmitted = false;

        }

        [RelayCommand]
        private async Task CancelAsync()
        {
            await _popupNavigation.PopAsync(true);
        }

    }
}
