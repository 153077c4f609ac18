/*
 * Keeps the user's playlist list for the page: it loads the playlists from data passed in by
 * navigation or from the API, shows them default-first and then by descending id, and afterwards
 * fills in each entry's existence, image and track count with one API call per playlist. Handlers
 * registered in the constructor keep the list in step with playlists created, updated, deleted or
 * refreshed elsewhere, and retry the load when connectivity returns after a failure. After each
 * load, add, update or remove, the list is also copied into AuthenticatedUser.Playlists. Changes
 * to the bound collection go through the UI dispatcher.
 */
using rennozo.Models.Entities;
using rennozo.Models.Playlists;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.ViewModels.Popups;
using valraNix.Views.Popups;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels
{
    [QueryProperty(nameof(PlaylistsData), "PlaylistsData")]
    public partial class PlaylistsViewModel : BaseViewModel
    {
        [ObservableProperty]
        private ObservableCollection<PlaylistWithStatus> _playlists = [];
        /// <summary>
        /// Filled from the "PlaylistsData" navigation query; LoadPlaylistsAsync uses it once and
        /// then sets it back to null.
        /// </summary>
        [ObservableProperty]
        private List<Playlist>? _playlistsData;
        /// <summary>
        /// A separate wrapper from the matching entry in Playlists, so status values set on it do
        /// not reach that list entry.
        /// </summary>
        [ObservableProperty]
        private PlaylistWithStatus _defaultPlaylist;
        /// <summary>
        /// When true, the load goes to the API even if PlaylistsData is set; only the refresh
        /// handler sets it, and only for the length of its load call.
        /// </summary>
        private bool _loadFromAPI = false;

        public PlaylistsViewModel(MobileAuthService mobileAuthService,
                                     MobileAPIService mobileAPIService,
                                     IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
            {
                // Only a load that previously failed is retried.
                if (LoadingDataFailed)
                {
                    await LoadPlaylistsAsync();
                }
            });
            WeakReferenceMessenger.Default.Register<PlaylistCreatedMessage>(this, async (r, m) =>
            {
                await AddNewPlaylistToListAsync(new PlaylistWithStatus(m.Playlist));
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            });
            WeakReferenceMessenger.Default.Register<PlaylistUpdatedMessage>(this, async (r, m) =>
            {
                await UpdatePlaylistInListAsync(new PlaylistWithStatus(m.Playlist));
            });
            WeakReferenceMessenger.Default.Register<PlaylistUpdateInListMessage>(this, async (r, m) =>
            {
                await UpdatePlaylistInListAsync(new PlaylistWithStatus(m.Playlist));
            });
            WeakReferenceMessenger.Default.Register<RefreshPlaylistsMessage>(this, async (r, m) =>
            {
                // If a load is already running, the call returns at once on the IsBusy check and
                // this refresh does nothing.
                _loadFromAPI = true;
                await LoadPlaylistsAsync();
                _loadFromAPI = false;
            });
            WeakReferenceMessenger.Default.Register<PlaylistDeletedMessage>(this, async (r, m) =>
            {
                await RemovePlaylistFromListAsync(m.PlaylistId);
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            });
        }

        [RelayCommand]
        private async Task LoadPlaylistsAsync()
        {
            // Guard against overlapping loads.
            if (IsBusy)
            {
                return;
            }
            LoadingDataFailed = false;
            IsBusy = true;
            await Task.Delay(100);
            List<Playlist> playlists = new();
            try
            {
                // For example, after arriving with navigation data the first load uses that data,
                // and every later load calls the API because the data has been cleared.
                if (PlaylistsData != null && !_loadFromAPI)
                {
                    // if app comes from unauthorized(playlist select), we already have data from database
                    playlists = PlaylistsData;
                    PlaylistsData = null;
                }
                else
                {
                    // coming back from browser, refresh playlists from API
                    await Task.Run(async () =>
                    {
                        playlists = await _mobileAPIService.GetPlaylistsAsync();
                        // A null result counts as a failed load; null is then stored on the user
                        // and the list is left empty.
                        if (playlists == null)
                        {
                            LoadingDataFailed = true;
                            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                        }
                    });
                }
                // The user object gets the unsorted list as loaded, before any status lookups.
                _mobileAuthService.AuthenticatedUser.Playlists = playlists;
                await Application.Current.Dispatcher.DispatchAsync(async () =>
                {
                    Playlists = ClearCollection(Playlists);
                    if (playlists != null)
                    {
                        // Only the first playlist flagged Default is used.
                        DefaultPlaylist = new PlaylistWithStatus(playlists.Where(w => w.Default).FirstOrDefault());
                        // For example, ids 3, 7 (default) and 5 appear as 7, 5, 3.
                        playlists.OrderByDescending(o => o.Default).ThenByDescending(tb => tb.PlaylistId).ToList().ForEach(fe =>
                        {
                            Playlists.Add(new PlaylistWithStatus(fe) { FiltersInfoText = GetPlaylistFilterText(fe.Filters) });
                        });
                    }
                });
                // Cleared once the list is filled; the status lookups below run with IsBusy false.
                IsBusy = false;
                // The default playlist's status is looked up on its own object before the
                // per-entry loop.
                await Task.Run(async () =>
                {
                    if (DefaultPlaylist != null)
                    {
                        var defaultPlaylistFromAPI = await _mobileAPIService.GetPlaylistInfoAsync(DefaultPlaylist.ProviderPlaylistId);
                        if (defaultPlaylistFromAPI != null)
                        {
                            DefaultPlaylist.Exists = defaultPlaylistFromAPI.Exists;
                            DefaultPlaylist.Image = defaultPlaylistFromAPI.Image;
                            DefaultPlaylist.NumberOfTracks = defaultPlaylistFromAPI.NumberOfTracks;
                            // The singular text is used only for exactly one track, so zero tracks
                            // uses the plural text.
                            DefaultPlaylist.NumberOfTracksText = defaultPlaylistFromAPI.NumberOfTracks == 1 ? string.Format(UIResources.Playlist1Track, defaultPlaylistFromAPI.NumberOfTracks) : string.Format(UIResources.PlaylistXTracks, defaultPlaylistFromAPI.NumberOfTracks);
                        }
                        else
                        {
                            DefaultPlaylist.Exists = false;
                        }
                        DefaultPlaylist.StatusChecked = true;
                    }
                });
                // The lookups run one after another; an exception from any of them ends the loop
                // and lands in the catch, which marks the load as failed.
                foreach (var playlist in Playlists)
                {   // try to get playlist from remote store and update status, if doesn't exist, this info is less important, won't break if it fails
                    await Task.Run(async () =>
                    {
                        var playlistFromAPI = await _mobileAPIService.GetPlaylistInfoAsync(playlist.ProviderPlaylistId);
                        if (playlistFromAPI != null)
                        {
                            playlist.Exists = playlistFromAPI.Exists;
                            playlist.Image = playlistFromAPI.Image;
                            playlist.NumberOfTracks = playlistFromAPI.NumberOfTracks;
                            playlist.NumberOfTracksText = playlistFromAPI.NumberOfTracks == 1 ? string.Format(UIResources.Playlist1Track, playlistFromAPI.NumberOfTracks) : string.Format(UIResources.PlaylistXTracks, playlistFromAPI.NumberOfTracks);
                        }
                        else
                        {
                            playlist.Exists = false;
                        }
                        playlist.StatusChecked = true;
                    });
                }
            }
            catch (Exception)
            {
                LoadingDataFailed = true;
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }
            // The error snackbar is shown only when the failure happened while online.
            if (LoadingDataFailed && !IsOffline)
            {
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
            IsBusy = false;
        }

        /// <summary>
        /// A newly created playlist starts with no filters and zero tracks, and is marked as
        /// existing and already checked, so it needs no status lookup.
        /// </summary>
        [RelayCommand]
        private async Task AddNewPlaylistToListAsync(PlaylistWithStatus playlist)
        {
            playlist.Filters = new List<PlaylistFilter>();
            playlist.NumberOfTracks = 0;
            playlist.NumberOfTracksText = string.Format(UIResources.PlaylistXTracks, 0);
            playlist.Exists = true;
            playlist.StatusChecked = true;
            await Application.Current.Dispatcher.DispatchAsync(async () =>
            {
                // A playlist whose id is already in the list is not added again.
                if (!Playlists.Any(a => a.PlaylistId == playlist.PlaylistId))
                {
                    if (playlist.Default)
                    {
                        Playlists.Insert(0, playlist);
                    }
                    else
                    {
                        // Places the playlist just after the first entry, where the default sits:
                        // with an empty list the index is 0, and with 4 entries it is 1.
                        Playlists.Insert(Math.Min(1, Playlists.Count), playlist);
                    }
                }
            });
            _mobileAuthService.AuthenticatedUser.Playlists = Playlists.Cast<Playlist>().ToList();
        }

        [RelayCommand]
        private async Task UpdatePlaylistInListAsync(PlaylistWithStatus playlist)
        {
            // An id that is not in the list changes nothing, but the user's playlists are still
            // copied from the collection at the end.
            var playlistInList = Playlists.Where(w => w.PlaylistId == playlist.PlaylistId).FirstOrDefault();
            if (playlistInList != null)
            {
                int index = Playlists.IndexOf(playlistInList);
                if (index >= 0)
                {
                    // The filter text is rebuilt because the incoming object is a new wrapper that
                    // does not carry the old text.
                    playlist.FiltersInfoText = GetPlaylistFilterText(playlist.Filters);
                    IsBusy = true;
                    await Application.Current.Dispatcher.DispatchAsync(async () =>
                    {
                        // Clearing every flag first leaves the incoming playlist as the only
                        // default once it replaces its old entry.
                        if (playlist.Default)
                        {
                            foreach (var item in Playlists)
                            {
                                item.Default = false;
                            }
                        }
                        // The entry is replaced at its old position first, and the whole list is
                        // then sorted again, so a change to Default moves it to its new place.
                        Playlists[index] = playlist;
                        var list = Playlists.OrderByDescending(o => o.Default).ThenByDescending(tb => tb.PlaylistId).ToList();
                        Playlists = ClearCollection(Playlists);
                        list.ForEach(Playlists.Add);
                    });
                    IsBusy = false;
                }
            }
            _mobileAuthService.AuthenticatedUser.Playlists = _playlists.Cast<Playlist>().ToList();
        }

        [RelayCommand]
        private async Task RemovePlaylistFromListAsync(int playlistId)
        {
            await Application.Current.Dispatcher.DispatchAsync(async () =>
            {
                // An id that is not found passes null to Remove, which leaves the list unchanged.
                Playlists.Remove(Playlists.Where(w => w.PlaylistId == playlistId).FirstOrDefault());
            });
            _mobileAuthService.AuthenticatedUser.Playlists = Playlists.Cast<Playlist>().ToList();
        }

        [RelayCommand]
        private async Task DisplayCreatePlaylistAsync()
        {
            // Opens the playlist form as a popup; the null argument is passed to the form's view
            // model unchanged.
            await _popupNavigation.PushAsync(new PlaylistFormPopup(new PlaylistFormViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, null)), true);
        }

        [RelayCommand]
        private async Task NavigateToPlaylistAsync(PlaylistWithStatus playlist)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    {"PlaylistId", playlist.PlaylistId }
                };
            // The page receives the id under the "PlaylistId" key.
            await Shell.Current.GoToAsync("PlaylistDetailsPage", parameters);
        }

        /// <summary>
        /// Null filters give the plural text with a count of 0, one filter gives the singular text,
        /// and any other count is formatted into the plural text, for example 3 gives the text with
        /// 3.
        /// </summary>
        private string GetPlaylistFilterText(ICollection<PlaylistFilter> filters)
        {
            if (filters == null)
            {
                return string.Format(UIResources.PlaylistFiltersSetupText, 0);
            }
            return filters.Count == 1 ? UIResources.PlaylistFilterSetupText : string.Format(UIResources.PlaylistFiltersSetupText, filters.Count);
        }
    }
}
