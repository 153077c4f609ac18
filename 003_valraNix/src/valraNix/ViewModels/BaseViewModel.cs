using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Text.Json;
using valraNix.Helpers;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices;
using Newtonsoft.Json.Linq;
using valraNix.Messages;
using valraNix.Models;
using System.Linq;
using valraNix.Services;
using rennozo.Models.Entities;
using rennozo.Models.Releases;
using rennozo.Models.Requests;
using rennozo.Models.Pagination;
using CommunityToolkit.Mvvm.Input;
using Mopups.Interfaces;
using rennozo.Models.Helpers;
using rennozo.Models.Users;

namespace valraNix.ViewModels
{
    public partial class BaseViewModel : ObservableObject
    {
        /// <summary>
        /// Public so derived view models can pass the same services on to the popup view models
        /// they create.
        /// </summary>
        public readonly MobileAuthService _mobileAuthService;
        public readonly MobileAPIService _mobileAPIService;
        public readonly IPopupNavigation _popupNavigation;
        public readonly NetworkConnectivityHelper _networkConnectivityHelper;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNotBusy))]
        bool _isBusy;

        [ObservableProperty]
        private bool _formSubmitted;

        [ObservableProperty]
        bool _enableSubmit;

        [ObservableProperty]
        string _title;

        [ObservableProperty]
        bool _isRefreshing;

        /// <summary>
        /// Paging state for derived lists. Take also sizes the release cache: 24 * 3 = 72 items.
        /// </summary>
        public int Skip = 0;
        public int Take = 24;

        public bool DataLoaded = false;
        [ObservableProperty]
        private bool _displayLoadMore;
        [ObservableProperty]
        private bool _moreToLoad;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNotLoadingMore))]
        private bool _loadingMore;
        [ObservableProperty]
        private bool _loadingDataFailed;

        [ObservableProperty]
        bool _isOffline;

        public bool IsNotBusy => !IsBusy;

        public bool IsNotLoadingMore => !LoadingMore;

        public BaseViewModel(MobileAuthService mobileAuthService,
                                MobileAPIService mobileAPIService,
                                IPopupNavigation
                                popupNavigation) {
            _mobileAuthService = mobileAuthService;
            _mobileAPIService = mobileAPIService;
            _popupNavigation = popupNavigation;
            // Resolved from the service container, so derived constructors keep the
            // three-parameter signature.
            _networkConnectivityHelper = ServiceHelper.GetService<NetworkConnectivityHelper>();

        }

        public async Task LoadInitialDataAsync() {
            await LoadHomeStatsDataAsync();
        }

        public async Task LoadRemainingDataAsync()
        {

        }

        /// <summary>
        /// Runs off the UI thread. Exceptions are swallowed, so HomeStatsLoaded stays false on
        /// failure and DashboardViewModel then fetches stats itself.
        /// </summary>
        public async Task LoadHomeStatsDataAsync()
        {
            await Task.Run(async () => {
                try {
                    AuthenticatedUser user = _mobileAuthService.AuthenticatedUser;
                    user.HomeStats = await _mobileAPIService.GetUserStats();
                    if(_mobileAuthService.AuthenticatedUser.HomeStats != null) {
                        _mobileAuthService.AuthenticatedUser.HomeStatsLoaded = true;
                    }
                }
                catch (Exception) {
                    // Handle exception that may have
                    // occurred in any of the previous tasks.
                }
            });
        }

        public async Task LoadReleasesDataAsync() {
            await Task.Run(async () => {
                GetUserNewReleasesRequest request = new GetUserNewReleasesRequest();

                request.PagingRequest = new PagingRequest {
                    Page = 0,
                    PageSize = Take * 3
                };

                // Page 0 with PageSize Take * 3. The cache is replaced only on a non-null result,
                // but ReleasesLoaded is set either way.
                PagedResults<ReleaseListItem> pagedUserReleases = await _mobileAPIService.GetUserNewReleaseListItems(request);
                if(pagedUserReleases != null) {
                    _mobileAuthService.AuthenticatedUser.ReleaseListItems.Clear();
                    _mobileAuthService.AuthenticatedUser.ReleaseListItems = pagedUserReleases.Results.ToList();
                }
                _mobileAuthService.AuthenticatedUser.ReleasesLoaded = true;
            });
        }

        public async Task LoadArtistsDataAsync() {
            await Task.Run(async () => {
                AuthenticatedUser user = _mobileAuthService.AuthenticatedUser;
                IEnumerable<UserArtist> artists = await _mobileAPIService.GetActiveUserArtists();
                user.Artists = (List<UserArtist>)artists;
            });
            // Set after the background work completes. UserArtistsLoadedChangedMessage tells
            // listeners that user.Artists is populated.
            _mobileAuthService.AuthenticatedUser.ArtistsLoaded = true;
            _ = WeakReferenceMessenger.Default.Send(new UserArtistsLoadedChangedMessage(true));
        }

        [RelayCommand]
        private async Task GoBackAsync()
        {
            await Microsoft.Maui.Controls.Shell.Current.GoToAsync("..");
        }

        /// <summary>
        /// Callers must use the returned collection, because on iOS a new instance is returned
        /// instead of clearing in place. Null or empty input comes back unchanged.
        /// </summary>
        public ObservableCollection<T> ClearCollection<T>(ObservableCollection<T> collection)
        {
            if (collection != null && collection.Count > 0)
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // iOS has this strange limitation that only one observable collection can be generated... https://github.com/xamarin/Xamarin.Forms/issues/12426
                    collection = new ObservableCollection<T>();
                }
                else
                {
                    collection.Clear();
                }
            }
            return collection;
        }

        [RelayCommand]
        public async Task TabNavigateAsync(string tab) {
            // Maps tab names to absolute Shell routes. An unknown name does nothing.
            if(tab == "Home") {
                await Microsoft.Maui.Controls.Shell.Current.GoToAsync("//DashboardPage");
            }
            else if (tab == "Releases") {
                await Microsoft.Maui.Controls.Shell.Current.GoToAsync("//DashboardPage/ReleasesPage");
            }
            else if (tab == "Upcoming") {
                await Microsoft.Maui.Controls.Shell.Current.GoToAsync("//DashboardPage/UpcomingReleasesPage");
            }
            else if (tab == "Account") {
                await Microsoft.Maui.Controls.Shell.Current.GoToAsync("//DashboardPage/AccountPage");
            }
        }

        public async Task UpdateUserDataPlaylist(Playlist playlist)
        {
            // Replaces the cached playlist with the same PlaylistId. An id not in the cache is
            // ignored.
            var index = _mobileAuthService.AuthenticatedUser.Playlists.FindIndex(fi => fi.PlaylistId == playlist.PlaylistId);
            if (index >= 0)
            {
                _mobileAuthService.AuthenticatedUser.Playlists[index] = playlist;
            }
        }
    }
}
