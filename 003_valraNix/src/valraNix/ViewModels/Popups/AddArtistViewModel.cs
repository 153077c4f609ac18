/*
 * Backs a popup that confirms adding one artist. The confirm command sends the artist's provider
 * id and name to the API. On a non-null result it broadcasts messages so listeners can show a
 * success snackbar, reload releases when new ones arrived and refresh home stats, and then it
 * closes the popup. A null result or an exception closes the popup and shows an error snackbar
 * instead.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels.Popups
{
    public partial class AddArtistViewModel : BaseViewModel
    {
        /// <summary>
        /// The artist chosen before the popup opened; the generated observable property lets the
        /// view bind to it, while the commands read the backing field directly.
        /// </summary>
        [ObservableProperty]
        UserArtist _artist;

        public AddArtistViewModel(MobileAuthService mobileAuthService,
            MobileAPIService mobileAPIService,
            IPopupNavigation popupNavigation,
            UserArtist artist) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            _artist = artist;
        }

        [RelayCommand]
        private async Task AddArtistAsync()
        {
            // Ignores repeat taps while a request is running: the flag is set before the first
            // await and cleared only at the end, so a second invocation during the call returns
            // here.
            if (FormSubmitted)
            {
                return;
            }

            FormSubmitted = true;

            var addArtistRequest = new SearchArtist()
            { 
                ProviderArtistId = _artist.ProviderArtistId,
                Name = _artist.Name
            };

            try
            {
                var result = await _mobileAPIService.AddArtist(addArtistRequest);

                if (result != null)
                {
                    WeakReferenceMessenger.Default.Send(new ArtistAddedMessage()
                        {
                            ProviderArtistId = _artist.ProviderArtistId,
                            SnackbarMessage = UIResources.AddArtistSuccessMessage,
                            SnackbarMessageType = SnackbarMessageType.Success
                        });

                    // Releases are reloaded only when the API reports new ones; for example, a
                    // NewReleaseCount of 3 triggers a reload and 0 does not.
                    if (result.NewReleaseCount > 0)
                    {
                        WeakReferenceMessenger.Default.Send(new ReloadReleasesFromAPIMessage());
                    }

                    WeakReferenceMessenger.Default.Send(new RefreshHomeStatsMessage());

                    //close the popup, send the snackbar so it appears on the home page
                    await _popupNavigation.PopAsync(true);
                }
                else
                {
                    //close the popup, show the snackbar
                    await _popupNavigation.PopAsync(true);
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                }
            }
            catch (Exception e)
            {
                //close the popup, show the snackbar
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
