/*
 * Loads the signed-in user's account summary from the mobile API service, exposes counts of
 * artists, label searches and playlists, and offers commands that open the related pages. IsBusy
 * guards loading, so a call made while a load is running returns at once. A failed load sets
 * LoadingDataFailed, and the connectivity-returned handler registered in the constructor checks
 * that flag to retry. The navigation commands pass the loaded lists as Shell parameters, so they
 * carry data only after a successful load.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Users;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels
{
    public partial class AccountViewModel : BaseViewModel
    {
        [ObservableProperty]
        UserAccountData accountData;
        [ObservableProperty]
        int artistCount;
        [ObservableProperty]
        int labelSearchCount;
        [ObservableProperty]
        int playlistCount;

        public AccountViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation)
            : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            // The handler retries only when the previous load failed, so a reconnect after a
            // successful load does nothing.
            WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
            {
                if (LoadingDataFailed)
                {
                    await LoadAccountDataAsync();
                }
            });
        }

        [RelayCommand]
        private async Task LoadAccountDataAsync()
        {
            if (IsBusy) return;

            LoadingDataFailed = false;
            IsBusy = true;
            await Task.Delay(100);

            // The API call and the property updates inside run on the thread pool rather than in
            // the caller's context.
            await Task.Run(async () =>
            {
                try
                {
                    AccountData = await _mobileAPIService.GetUserAccountDataNoArtistsAsync();

                    if (AccountData != null)
                    {
                        // ArtistCount comes from ArtistTotal rather than from a list count;
                        // missing label-search or playlist lists count as zero.
                        ArtistCount = AccountData.ArtistTotal;
                        LabelSearchCount = AccountData.LabelSearches?.Count ?? 0;
                        PlaylistCount = AccountData.Playlists?.Count ?? 0;
                    }
                    else
                    {
                        // A null result is handled like an exception: the load is flagged as
                        // failed and IsOffline is refreshed from the connectivity helper.
                        LoadingDataFailed = true;
                        IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                    }
                }
                catch (Exception) 
                {
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }

                // The error snackbar appears only for failures while online; offline failures wait
                // for the reconnect retry.
                if (LoadingDataFailed && !IsOffline)
                {
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, rennozo.Models.Resources.UIResources.ErrorOccurredMessage);
                }
            });

            // Cleared only after the inner task finishes, so IsBusy covers the whole load.
            IsBusy = false;
        }

        [RelayCommand]
        private async Task NavigateToArtistsAsync()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // Without loaded data, the page opens with an empty parameter dictionary.
            if (AccountData?.LatestArtists != null) parameters.Add("ArtistsData", AccountData.LatestArtists);

            await Shell.Current.GoToAsync(nameof(Views.ArtistsPage), parameters);
        }

        [RelayCommand]
        private async Task NavigateToLabelsAsync()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (AccountData?.LabelSearches != null) parameters.Add("LabelsData", AccountData.LabelSearches);
            await Shell.Current.GoToAsync(nameof(Views.LabelsPage), parameters);
        }

        [RelayCommand]
        private async Task NavigateToPlaylistsAsync()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            if (AccountData?.Playlists != null) parameters.Add("PlaylistsData", AccountData.Playlists);

            await Shell.Current.GoToAsync(nameof(Views.PlaylistsPage), parameters);
        }

        [RelayCommand]
        private async Task NavigateToSettingsAsync()
        {
            // The settings and account-details pages get no parameters.
            await Shell.Current.GoToAsync(nameof(Views.SettingsPage));
        }

        [RelayCommand]
        private async Task NavigateToAccountDetailsAsync()
        {
            await Shell.Current.GoToAsync(nameof(Views.AccountDetailsPage));
        }
    }
}
