/*
 * Drives a playlist details page: it resolves the playlist named by the navigation query, shows
 * its name, flags and filter counts, checks its remote status and pages its tracks in batches.
 * LoadPlaylistDetailsAsync is the main entry point. It finds the playlist, hands it to
 * SetUpPlaylistDetailsAsync, and then fetches the first page of tracks, while LoadMoreTracksAsync
 * appends later pages using the shared offset. Messenger handlers registered in the constructor
 * refresh the same state when the playlist is updated, recreated or deleted elsewhere, or when
 * connectivity returns. Popup and navigation commands pass the current Playlist or its filters on
 * to other views.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Enums;
using rennozo.Models.Playlists;
using rennozo.Models.Resources;
using rennozo.Models.Spotify;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels
{
    [QueryProperty("PlaylistId", "PlaylistId")]
    public partial class PlaylistDetailsViewModel : BaseViewModel
    {
        #region Observable properties

        /// <summary>
        /// Filled from the "PlaylistId" navigation query parameter by the QueryProperty attribute.
        /// LoadPlaylistDetailsAsync uses it to find the playlist.
        /// </summary>
        [ObservableProperty]
        int _playlistId;

        /// <summary>
        /// The playlist currently shown. The messenger handlers compare incoming messages against
        /// its PlaylistId, and the commands pass it on to popups.
        /// </summary>
        [ObservableProperty]
        PlaylistWithStatus _playlist;

        [ObservableProperty]
        string _playlistName;

        [ObservableProperty]
        string _playlistDescription;

        [ObservableProperty]
        bool _playlistDefault;

        [ObservableProperty]
        bool _playlistPublic;

        [ObservableProperty]
        bool _playlistExists;

        /// <summary>
        /// Stays false while the background status lookup in SetUpPlaylistDetailsAsync is running,
        /// and becomes true once PlaylistExists and the image fields have been set.
        /// </summary>
        [ObservableProperty]
        bool _playlistStatusChecked;

        [ObservableProperty]
        bool _playlistHasImage;

        [ObservableProperty]
        int _artistFilterCount;

        [ObservableProperty]
        int _labelFilterCount;

        [ObservableProperty]
        int _genreFilterCount;

        /// <summary>
        /// Holds the singular resource text when exactly one filter of this type exists and the
        /// plural text otherwise, zero included.
        /// </summary>
        [ObservableProperty]
        string _artistFilterHeading;

        [ObservableProperty]
        string _labelFilterHeading;

        [ObservableProperty]
        string _genreFilterHeading;

        [ObservableProperty]
        ObservableCollection<SelectablePlaylistFilter> _selectableArtistFilters = new();

        /// <summary>
        /// True while at least one artist filter is selected. FilterSelectedAsync recomputes it
        /// after every toggle.
        /// </summary>
        [ObservableProperty]
        bool _artistFiltersSelected;

        /// <summary>
        /// Starts as true and is set to false by SetUpPlaylistDetailsAsync. The label and genre
        /// loading flags below work the same way.
        /// </summary>
        [ObservableProperty]
        bool _artistFiltersLoading = true;

        [ObservableProperty]
        ObservableCollection<SelectablePlaylistFilter> _selectableLabelFilters = new();

        [ObservableProperty]
        bool _labelFiltersSelected;

        [ObservableProperty]
        bool _labelFiltersLoading = true;

        [ObservableProperty]
        ObservableCollection<SelectablePlaylistFilter> _selectableGenreFilters = new();

        [ObservableProperty]
        bool _genreFiltersSelected;

        [ObservableProperty]
        bool _genreFiltersLoading = true;

        /// <summary>
        /// Reset to false at the start of each load, and set to true afterwards only for playlists
        /// that are not the default one.
        /// </summary>
        [ObservableProperty]
        bool _displayFilters;

        [ObservableProperty]
        ObservableCollection<PlaylistTrack> _playlistTracks = new();

        [ObservableProperty]
        bool _tracksLoading;

        [ObservableProperty]
        bool _tracksLoaded;

        #endregion

        /// <summary>
        /// Filter lists handed to the filters page as the "Filters" navigation parameter by the
        /// matching NavigateTo command.
        /// </summary>
        List<PlaylistFilter> _artistFilters;
        List<PlaylistFilter> _labelFilters;
        List<PlaylistFilter> _genreFilters;
        /// <summary>
        /// Index of the first track of the next page. It is reset to 0 on a full load and advanced
        /// by _tracksLimit after each page is fetched.
        /// </summary>
        int _tracksOffset { get; set; }
        /// <summary>
        /// Page size for track browsing. Each request asks for up to 10 tracks.
        /// </summary>
        int _tracksLimit { get; set; } = 10;

        /// <summary>
        /// The constructor
        /// </summary>
        public PlaylistDetailsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            // When connectivity comes back, retries the full load, but only if the previous
            // attempt recorded a failure.
            WeakReferenceMessenger.Default.Register(this, new MessageHandler<object, ConnectivityReturnedMessage>(async (r, m) =>
            {
                if (LoadingDataFailed)
                {
                    await LoadPlaylistDetailsAsync();
                }
            }));

            WeakReferenceMessenger.Default.Register(this, new MessageHandler<object, PlaylistUpdatedMessage>(async (r, m) =>
            {
                // Ignores updates that belong to other playlists.
                if (m.Playlist.PlaylistId == Playlist.PlaylistId)
                {
                    // The message carries the new playlist data, so the details are rebuilt from
                    // it directly and the remote status check is skipped (false is passed to the
                    // setup method).
                    Playlist = new PlaylistWithStatus(m.Playlist);

                    IsBusy = true;

                    // Keeps the cached user playlists consistent, so a later
                    // LoadPlaylistDetailsAsync picks up the new data rather than the old copy.
                    ReplacePlaylistInUserData(m.Playlist);
                    await SetUpPlaylistDetailsAsync(false);

                    IsBusy = false;

                    await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                }
            }));

            // After a recreation, the playlist is fetched again and its remote status is checked
            // again, because the provider-side playlist may have changed.
            WeakReferenceMessenger.Default.Register(this, new MessageHandler<object, PlaylistRecreatedMessage>(async (r, m) =>
            {
                if (m.Playlist.PlaylistId == Playlist.PlaylistId)
                {
                    IsBusy = true;

                    ReplacePlaylistInUserData(m.Playlist);

                    // If GetPlaylistAsync returns null (it navigates back in that case), the
                    // current Playlist is kept so the setup call below still has a value.
                    Playlist = await GetPlaylistAsync() ?? Playlist;
                    await SetUpPlaylistDetailsAsync(true);

                    IsBusy = false;

                    await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                }
            }));

            WeakReferenceMessenger.Default.Register(this, new MessageHandler<object, PlaylistDeletedMessage>(async (r, m) =>
            {
                // Reads the backing field rather than the property. When the shown playlist is
                // deleted, the page pops back to the previous route on the UI dispatcher.
                if (m.PlaylistId == _playlist.PlaylistId)
                {
                    await Application.Current.Dispatcher.DispatchAsync(async () =>
                   {
                       await Shell.Current.GoToAsync("..");
                   });
                }
            }));
        }

        /// <summary>
        /// Reloads the current playlist from the API on a worker thread. If the API returns null,
        /// it navigates back and returns null. Otherwise it broadcasts a
        /// PlaylistUpdateInListMessage with the fetched playlist and wraps it in a
        /// PlaylistWithStatus.
        /// </summary>
        private async Task<PlaylistWithStatus> GetPlaylistAsync()
        {
            Playlist playlist = new();

            await Task.Run(async () =>
            {
                playlist = await _mobileAPIService.GetPlaylistAsync(Playlist.PlaylistId);
            });

            if (playlist == null)
            {
                await Shell.Current.GoToAsync("..");
                return null;
            }

            WeakReferenceMessenger.Default.Send(new PlaylistUpdateInListMessage
            {
                Playlist = playlist,
            });

            return new PlaylistWithStatus(playlist);
        }

        /// <summary>
        /// Full page load. It returns immediately while another operation holds IsBusy, which keeps
        /// a connectivity retry from overlapping a load that is already running.
        /// </summary>
        [RelayCommand]
        async Task LoadPlaylistDetailsAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // Clears the state left by any earlier attempt, so the page starts from the loading
            // state and shows no stale tracks or filters.
            LoadingDataFailed = false;
            DisplayFilters = false;
            IsBusy = true;
            TracksLoaded = false;
            TracksLoading = false;

            Playlist playlist = new();

            // First we get the playlist object
            // If there are playlists in the authenticated user object, get it from there
            // Otherwise we'll use the API to get it
            if (_mobileAuthService.AuthenticatedUser.Playlists.Count == 0)
            {
                // If the user's cached playlist list is empty, the playlist has to come from the
                // API instead.
                await Task.Run(async () =>
                {
                    // Get the playlist from the db
                    playlist = await _mobileAPIService.GetPlaylistAsync(PlaylistId);
                });

                if (playlist == null)
                {
                    // A null result while offline is treated as a retryable failure, and the
                    // connectivity handler will run the load again. A null result while online
                    // means the playlist is not available, so the page navigates back.
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                    if (IsOffline)
                    {
                        LoadingDataFailed = true;
                        IsBusy = false;
                        return;
                    }
                    else
                    {
                        await Shell.Current.GoToAsync("..");
                        return;
                    }
                }
            }
            else
            {
                // Get the playlist from the list of playlists in the authenticated user object
                playlist = _mobileAuthService.AuthenticatedUser.Playlists
                    .Where(w => w.PlaylistId == PlaylistId)
                    .FirstOrDefault();

                // Not found in the cached list, so there is nothing to show and the page navigates
                // back.
                if (playlist == null)
                {
                    await Shell.Current.GoToAsync("..");
                    return;
                }
            }

            Playlist = new PlaylistWithStatus(playlist);

            // Then we set up the playlist details
            try
            {
                // The status check is requested here, so the first display also fetches the
                // existence flag, image and track count from the API.
                await SetUpPlaylistDetailsAsync(true);
            }
            catch (Exception)
            {
                // A failure during setup stops the load before any tracks are requested, and
                // leaves LoadingDataFailed set for the connectivity retry.
                LoadingDataFailed = true;
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                IsBusy = false;
                return;
            }

            // If this fails because the user is offline/ something went wrong, display a snackbar message
            if (LoadingDataFailed && !IsOffline)
            {
                // The error snackbar is shown only for online failures, because offline failures
                // are shown through IsOffline instead.
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }

            IsBusy = false;

            // The filters view will be displayed only for non-default playlists
            if (!PlaylistDefault)
            {
                DisplayFilters = true;
            }

            // Then, in the background, we load the first x tracks
            TracksLoading = true;
            _tracksOffset = 0;

            // The first page is fetched off the UI thread. The collection is changed only inside
            // the dispatcher callback, because the view is bound to it.
            await Task.Run(async () =>
            {
                try
                {
                    var tracks = await _mobileAPIService.BrowsePlaylistTracksAsync(Playlist.ProviderPlaylistId, _tracksLimit, _tracksOffset);
                    if (tracks != null)
                    {
                        await Application.Current.Dispatcher.DispatchAsync(async () =>
                        {
                            // Replaces the previous contents, so a reload does not append to the
                            // tracks of an earlier load.
                            PlaylistTracks = ClearCollection(PlaylistTracks);
                            tracks.ForEach(fe => PlaylistTracks.Add(fe));
                            // For example, with NumberOfTracks 25, the first page gives 10 < 25,
                            // so "load more" is shown. After three pages the count is 25 and it is
                            // hidden.
                            DisplayLoadMore = PlaylistTracks.Count < Playlist.NumberOfTracks;
                        });
                    }
                    // Advanced whether or not a page came back, so the next LoadMoreTracksAsync
                    // call starts at 10.
                    _tracksOffset += _tracksLimit;
                }
                catch (Exception)
                {
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                    TracksLoading = false;
                }
            });

            // Set even after a failure in the track fetch, so the view leaves its loading state in
            // either case.
            TracksLoaded = true;
            TracksLoading = false;
        }

        /// <summary>
        /// Copies the playlist's fields into the bound properties and counts its filters by type.
        /// When checkStatus is true, it also asks the API for the provider-side status on a worker
        /// thread. When Filters is null, the counts and headings keep their previous values.
        /// </summary>
        [RelayCommand]
        async Task SetUpPlaylistDetailsAsync(bool checkStatus)
        {
            PlaylistName = Playlist.Name;
            PlaylistDescription = Playlist.Description;
            PlaylistDefault = Playlist.Default;
            PlaylistPublic = Playlist.Public;

            // Set up filter heading
            if (Playlist.Filters != null)
            {
                // For example, filters of types Artist, Artist, Genre give ArtistFilterCount 2
                // (plural heading), LabelFilterCount 0 (plural heading) and GenreFilterCount 1
                // (singular heading).
                ArtistFilterCount = Playlist.Filters.Where(w => w.PlaylistFilterType == (int)PlaylistFilterTypes.Artist).Count();
                LabelFilterCount = Playlist.Filters.Where(w => w.PlaylistFilterType == (int)PlaylistFilterTypes.Label).Count();
                GenreFilterCount = Playlist.Filters.Where(w => w.PlaylistFilterType == (int)PlaylistFilterTypes.Genre).Count();

                ArtistFilterHeading = ArtistFilterCount == 1 ? UIResources.PlaylistFilterArtist : UIResources.PlaylistFiltersArtist;
                LabelFilterHeading = LabelFilterCount == 1 ? UIResources.PlaylistFilterLabelSearch : UIResources.PlaylistFiltersLabelSearch;
                GenreFilterHeading = GenreFilterCount == 1 ? UIResources.PlaylistFilterGenre : UIResources.PlaylistFiltersGenre;
            }

            ArtistFiltersLoading = false;
            LabelFiltersLoading = false;
            GenreFiltersLoading = false;

            if (checkStatus)
            {
                await Task.Run(async () =>
                {
                    PlaylistStatusChecked = false;

                    PlaylistInfo info = await _mobileAPIService.GetPlaylistInfoAsync(Playlist.ProviderPlaylistId);

                    // The provider info updates the Playlist object itself (image, track count and
                    // count text). That count is what the track paging later compares against.
                    if (info != null)
                    {
                        PlaylistExists = info.Exists;
                        Playlist.Image = info.Image;
                        Playlist.NumberOfTracks = info.NumberOfTracks;
                        // Chooses the one-track wording when the count is exactly 1, and the
                        // formatted plural wording otherwise.
                        Playlist.NumberOfTracksText = info.NumberOfTracks == 1 ? string.Format(UIResources.Playlist1Track, info.NumberOfTracks) : string.Format(UIResources.PlaylistXTracks, info.NumberOfTracks);

                        PlaylistHasImage = !string.IsNullOrEmpty(Playlist.Image);
                    }
                    else
                    {
                        // A missing info result is treated as the playlist not existing on the
                        // provider side.
                        PlaylistExists = false;
                    }

                    // Copies the result onto the Playlist object, so popups that receive Playlist
                    // see the same existence flag.
                    Playlist.Exists = PlaylistExists;

                    PlaylistStatusChecked = true;
                });
            }
        }

        /// <summary>
        /// Flips the tapped filter's selection, then recomputes the "any selected" flag for that
        /// filter's type only. For example, deselecting the last selected artist sets
        /// ArtistFiltersSelected to false, and the label and genre flags are left alone.
        /// </summary>
        [RelayCommand]
        async Task FilterSelectedAsync(SelectablePlaylistFilter filter)
        {
            filter.Selected = !filter.Selected;

            if (filter.PlaylistFilterType == (int)PlaylistFilterTypes.Artist)
            {
                ArtistFiltersSelected = SelectableArtistFilters.Any(a => a.Selected);
            }
            else if (filter.PlaylistFilterType == (int)PlaylistFilterTypes.Label)
            {
                LabelFiltersSelected = SelectableLabelFilters.Any(a => a.Selected);
            }
            else if (filter.PlaylistFilterType == (int)PlaylistFilterTypes.Genre)
            {
                GenreFiltersSelected = SelectableGenreFilters.Any(a => a.Selected);
            }
        }

        [RelayCommand]
        async Task DeleteArtistFiltersAsync()
        {
            // Collects the IDs of the selected artist filters. With none selected the command does
            // nothing. Otherwise it opens the delete-filters popup with this playlist's ID and
            // those IDs. The label and genre commands below follow the same pattern.
            var filterIds = SelectableArtistFilters.Where(w => w.Selected).Select(s => s.PlaylistFilterId).ToList();
            if (filterIds == null || filterIds.Count == 0)
            {
                return;
            }

            await _popupNavigation.PushAsync(new DeletePlaylistFiltersPopup(new ViewModels.Popups.DeletePlaylistFiltersViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist.PlaylistId, filterIds)));
        }

        [RelayCommand]
        async Task DeleteLabelFiltersAsync()
        {
            var filterIds = SelectableLabelFilters.Where(w => w.Selected).Select(s => s.PlaylistFilterId).ToList();
            if (filterIds == null || filterIds.Count == 0)
            {
                return;
            }

            await _popupNavigation.PushAsync(new DeletePlaylistFiltersPopup(new ViewModels.Popups.DeletePlaylistFiltersViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist.PlaylistId, filterIds)));
        }

        [RelayCommand]
        async Task DeleteGenreFiltersAsync()
        {
            var filterIds = SelectableGenreFilters.Where(w => w.Selected).Select(s => s.PlaylistFilterId).ToList();
            if (filterIds == null || filterIds.Count == 0)
            {
                return;
            }

            await _popupNavigation.PushAsync(new DeletePlaylistFiltersPopup(new ViewModels.Popups.DeletePlaylistFiltersViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist.PlaylistId, filterIds)));
        }

        [RelayCommand]
        async Task DisplayMenuAsync()
        {
            await _popupNavigation.PushAsync(new PlaylistDetailsMenuPopup(new ViewModels.Popups.PlaylistDetailsMenuViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist)));
        }

        [RelayCommand]
        async Task DisplayDeletePlaylistAsync()
        {
            // Delete is never offered for the default playlist. The command returns without
            // opening the popup.
            if (Playlist.Default)
            {
                return;
            }

            await _popupNavigation.PushAsync(new DeletePlaylistPopup(new ViewModels.Popups.DeletePlaylistViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist)));
        }

        [RelayCommand]
        async Task DisplayRecreatePlaylistAsync()
        {
            await _popupNavigation.PushAsync(new RecreatePlaylistPopup(new ViewModels.Popups.RecreatePlaylistViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist)));
        }

        [RelayCommand]
        async Task DisplayDefaultInfoAsync()
        {
            // Builds the heading and text for the information popup that explains default
            // playlists.
            Info info = new()
            {
                Heading = UIResources.InfoDefaultPlaylistHeading,
                Text = UIResources.InfoDefaultPlaylistText,
            };

            await _popupNavigation.PushAsync(new InfoPopup(new ViewModels.Popups.InfoViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, info)));
        }

        /// <summary>
        /// Waits one second, then fades the given view to full opacity over 500 ms.
        /// </summary>
        [RelayCommand]
        async Task AnimatePlaylistImageAsync(View image)
        {
            await Task.Delay(1000);
            await image.FadeTo(1, 500, null);
        }

        /// <summary>
        /// Appends the next page of tracks. LoadingMore blocks a second request while a page is in
        /// flight, so two calls cannot fetch the same offset twice.
        /// </summary>
        [RelayCommand]
        async Task LoadMoreTracksAsync()
        {
            if (LoadingMore)
            {
                return;
            }

            // The work is posted to the main thread without being awaited, so the command returns
            // before the page arrives. LoadingMore is what stops overlapping requests.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LoadingMore = true;

                await Task.Delay(100);

                // Then, in the background, we load the next x tracks
                try
                {
                    // Uses the current offset. For example, after the first load the offset is 10,
                    // so this call requests tracks 10 to 19.
                    var tracks = await _mobileAPIService.BrowsePlaylistTracksAsync(Playlist.ProviderPlaylistId, _tracksLimit, _tracksOffset);
                    if (tracks != null)
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            tracks.ForEach(fe => PlaylistTracks.Add(fe));
                            DisplayLoadMore = PlaylistTracks.Count < Playlist.NumberOfTracks;
                        });
                    }
                }
                catch (Exception)
                {
                    // On failure the offset is not advanced, so the same page is requested again
                    // the next time.
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                    LoadingMore = false;
                    return;
                }

                LoadingMore = false;
                // Reached only after a successful call, so the offset moves forward once per
                // fetched page (10 becomes 20).
                _tracksOffset += _tracksLimit;
            });
        }

        /// <summary>
        /// Swaps the cached copy of the playlist in the authenticated user's list with the given
        /// one, matched by PlaylistId. If no cached entry matches, nothing changes.
        /// </summary>
        private void ReplacePlaylistInUserData(Playlist playlist)
        {
            int playlistIndex = _mobileAuthService.AuthenticatedUser.Playlists.FindIndex(w => w.PlaylistId == playlist.PlaylistId);
            if (playlistIndex >= 0)
            {
                _mobileAuthService.AuthenticatedUser.Playlists[playlistIndex] = playlist;
            }
        }

        [RelayCommand]
        async Task NavigateToArtistFiltersAsync()
        {
            // Passes the playlist ID, the filter type and the current artist filter list to the
            // filters page through Shell navigation parameters. The label and genre commands
            // differ only in the type and the list they send.
            var parameters = new Dictionary<string, object>
                {
                    { "PlaylistId", Playlist.PlaylistId },
                    { "FilterType", PlaylistFilterTypes.Artist },
                    { "Filters", _artistFilters },
                };

            await Shell.Current.GoToAsync($"{nameof(Views.PlaylistFiltersPage)}", parameters);
        }

        [RelayCommand]
        async Task NavigateToLabelFiltersAsync()
        {
            var parameters = new Dictionary<string, object>
                {
                    { "PlaylistId", Playlist.PlaylistId },
                    { "FilterType", PlaylistFilterTypes.Label },
                    { "Filters", _labelFilters },
                };

            await Shell.Current.GoToAsync($"{nameof(Views.PlaylistFiltersPage)}", parameters);
        }

        [RelayCommand]
        async Task NavigateToGenreFiltersAsync()
        {
            var parameters = new Dictionary<string, object>
                {
                    { "PlaylistId", Playlist.PlaylistId },
                    { "FilterType", PlaylistFilterTypes.Genre },
                    { "Filters", _genreFilters },
                };

            await Shell.Current.GoToAsync($"{nameof(Views.PlaylistFiltersPage)}", parameters);
        }
    }
}
