/*
 * Backs a page that lists the signed-in user's new releases. Releases are fetched from
 * MobileAPIService in server pages of Take * 2 items and kept in the _releases cache. PopulateList
 * moves that cache into the bound FilteredReleaseListItems, Take items at a time, and
 * LoadMoreAsync also requests further server pages while the server reports more. A search
 * replaces the bound list with server results until the term is cleared, which rebuilds the list
 * from the cache. Constructor messenger registrations let connectivity, refresh and load
 * notifications re-enter this flow, and IsBusy keeps the loaders from overlapping.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Releases;
using rennozo.Models.Pagination;
using rennozo.Models.Requests;
using Microsoft.Extensions.Configuration;
using Mopups.Interfaces;
using rennozo.Models.Resources;
using valraNix.Messages;
using valraNix.Helpers;
using valraNix.Models;
using valraNix.Services;

namespace valraNix.ViewModels;

[QueryProperty(nameof(RefreshData), "RefreshData")]
public partial class ReleasesViewModel : BaseViewModel
{
    /// <summary>
    /// Filled from the Shell navigation query; only a change from false to true starts a refresh
    /// (see OnRefreshDataChanging).
    /// </summary>
    [ObservableProperty]
    private bool _refreshData;

    [ObservableProperty]
    private ReleaseNotificationDateGroup _releaseNotificationDateGroup;

    [ObservableProperty] private ObservableRangeCollection<ReleaseListItemDateGroup> _filteredReleaseDateGroups =
        new ObservableRangeCollection<ReleaseListItemDateGroup>();

    [ObservableProperty] private ObservableRangeCollection<ReleaseListItem> _filteredReleaseListItems =
        new ObservableRangeCollection<ReleaseListItem>();

    [ObservableProperty] private bool _displayFilters;
    
    [ObservableProperty] private bool _displaySingleFilter;
    
    [ObservableProperty]
    private bool _displayAlbumFilter;
    
    [ObservableProperty]
    private bool _displayCompilationFilter;

    [ObservableProperty] private ObservableRangeCollection<string> _releaseTypes =
        new ObservableRangeCollection<string>();

    /// <summary>
    /// An empty string means no type filter; otherwise it is the single release type sent in the
    /// request's ReleaseTypes.
    /// </summary>
    [ObservableProperty] private string _selectedReleaseFilter = string.Empty;

    /// <summary>
    /// True while server search results stand in for the cached list; LoadMoreAsync does nothing in
    /// this state.
    /// </summary>
    [ObservableProperty] private bool _searchActive = false;

    [ObservableProperty] private bool _displaySearch = false;

    private string _searchTerm = string.Empty;

    public string SearchTerm
    {
        get => _searchTerm;
        set
        {
            // Only a change from a non-empty term to an empty one restores the full list. Setting
            // an empty term when it is already empty stores it and does not reset.
            if (_searchTerm.Length > 0 && value.Length == 0)
            {
                _searchTerm = value;

                // The reset runs as a fire-and-forget task, so the setter returns before the list
                // has been rebuilt.
                _ = Task.Run(async () => { await ResetSearchAsync(); });

                return;
            }

            _searchTerm = value;
        }
    }

    /// <summary>
    /// Cache of every release fetched so far, in server order; the bound list is always a prefix of
    /// it outside search mode.
    /// </summary>
    private List<ReleaseListItem> _releases = new List<ReleaseListItem>();
    /// <summary>
    /// True when the last fetch returned a full page, so another page may exist.
    /// </summary>
    private bool _moreDataAvailable = true;

    private int _searchResultCount = 0;
    private int _releaseCount = 0;
    /// <summary>
    /// Stays unset until LoadReleasesAsync builds it. ToggleReleaseTypeFilterAsync and
    /// LoadMoreAsync reuse and change this same request, so they depend on a load having run first.
    /// </summary>
    private GetUserNewReleasesRequest _getReleasesRequest = null!;
    private List<ReleaseListItem>? _releasesData;

    public ReleasesViewModel(
        MobileAuthService mobileAuthService,
        MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // After a failed load, regained connectivity retries it automatically.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
            {
                if (LoadingDataFailed)
                {
                    await LoadReleasesAsync();
                }
            }
        );

        WeakReferenceMessenger.Default.Register<UserReleasesLoadedChangedMessage>(this, async (r, m) =>
            {
                if (m.Value)
                {
                    // When another component reports the user's releases as loaded, the next slice
                    // of the cache is shown and the busy flag is cleared.
                    await PopulateList();

                    IsBusy = false;
                }
            }
        );

        WeakReferenceMessenger.Default.Register<RefreshReleasesMessage>(this, async (r, m) =>
        {
            await RefreshReleasesDataAsync();
        });
    }

    /// <summary>
    /// Reacting in the Changing hook to a false-to-true edge means that passing RefreshData=true
    /// again while it is already true does not refresh twice.
    /// </summary>
    partial void OnRefreshDataChanging(bool oldValue, bool newValue)
    {
        if (!oldValue && newValue)
        {
            _ = RefreshReleasesDataAsync();
        }
    }

    [RelayCommand]
    async Task SearchChangedAsync(View searchBar)
    {
        // Ignored while another load or search runs, so two requests never fill the list at once.
        if (IsBusy)
        {
            return;
        }

        IsBusy = true;
        DisplayLoadMore = false;
        Skip = 0;
        _releaseCount = 0;
        _searchResultCount = 0;
        // Setting this before the results arrive stops LoadMoreAsync from appending cached items
        // to the search results.
        SearchActive = true;

        await Task.Delay(100);

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            ((IView)searchBar).IsFocused = true;
            searchBar.Unfocus();
        }

        List<ReleaseListItem>? searchResults = new();

        await Task.Run(async () =>
        {
            var searchReleasesRequest = new SearchUserReleasesRequest()
            {
                SearchTerm = SearchTerm.Trim(),
            };

            searchResults = await _mobileAPIService.SearchUserNewReleasesListItemsAsync(searchReleasesRequest);

            _searchResultCount = searchResults != null ? searchResults.Count : 0;
        });

        // A null result leaves the current list as it was; a non-null result replaces it on the UI
        // thread.
        if (searchResults != null)
        {
            await Application.Current.Dispatcher.DispatchAsync(async () =>
            {
                FilteredReleaseListItems = new ObservableRangeCollection<ReleaseListItem>();

                FilteredReleaseListItems.AddRange(searchResults,
                    System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            });
        }

        IsBusy = false;
    }

    private async Task ResetSearchAsync()
    {
        if (IsBusy)
        {
            return;
        }

        IsBusy = true;
        // Leaving search mode re-enables LoadMoreAsync.
        SearchActive = false;

        await Task.Delay(100);

        await Application.Current.Dispatcher.DispatchAsync(async () =>
        {
            Skip = 0;
            _releaseCount = 0;
            // The list is rebuilt from the _releases cache without a network call. Because Skip
            // follows the list count, PopulateList starts at item 0 and shows the first Take
            // items.
            FilteredReleaseListItems = new ObservableRangeCollection<ReleaseListItem>();

            await PopulateList();
        });

        IsBusy = false;
    }

    [RelayCommand]
    async Task ToggleSearchAsync()
    {
        DisplaySearch = !DisplaySearch;

        // Hiding the search bar during an active search clears the term, and the SearchTerm setter
        // then triggers the reset.
        if (!DisplaySearch && SearchActive)
        {
            SearchTerm = string.Empty;
        }
    }

    [RelayCommand]
    async Task RefreshReleasesDataAsync()
    {
        Skip = 0;
        IsRefreshing = false;
        // Clearing DataLoaded is required, because LoadReleasesAsync returns at once while it is
        // true.
        DataLoaded = false;

        await LoadReleasesAsync();

        // Sent after the reload so that other views can refresh their counts.
        WeakReferenceMessenger.Default.Send(new RefreshHomeStatsMessage());
    }

    [RelayCommand]
    async Task LoadReleasesAsync()
    {
        // DataLoaded makes this a one-time load; only RefreshReleasesDataAsync clears it.
        if (IsBusy || DataLoaded)
        {
            return;
        }

        LoadingDataFailed = false;
        IsBusy = true;

        await Task.Delay(100);

        Skip = 0;
        _searchResultCount = 0;
        _releaseCount = 0;
        bool displayFilters = false;

        await Task.Run(async () =>
        {
            try
            {
                // The first request always asks for page 1 with twice Take items, so one fetch
                // fills two LoadMore steps.
                _getReleasesRequest = new GetUserNewReleasesRequest()
                {
                    PagingRequest = new PagingRequest()
                    {
                        Page = 1,
                        PageSize = Take * 2
                    }
                };

                if (!string.IsNullOrEmpty(SelectedReleaseFilter))
                {
                    _getReleasesRequest.ReleaseTypes = new List<string>() { SelectedReleaseFilter };
                }

                _releasesData = await _mobileAPIService.GetUserNewReleaseListItemsNoPaging(_getReleasesRequest);

                if (_releasesData != null)
                {
                    DataLoaded = true;
                    // A full page suggests more data. With Take = 10 the page size is 20: 20
                    // returned items leave paging open, 13 end it.
                    _moreDataAvailable = _releasesData.Count == (_getReleasesRequest.PagingRequest.PageSize);
                    _releases = _releasesData;

                    await Application.Current.Dispatcher.DispatchAsync(async () =>
                    {
                        FilteredReleaseListItems = new ObservableRangeCollection<ReleaseListItem>();

                        await PopulateList();

                        // The excluded types are matched as substrings of one string, and a null
                        // value counts as nothing excluded.
                        string? excludedReleaseTypes = _mobileAuthService.AuthenticatedUser.ExcludedReleaseTypes != null ? _mobileAuthService.AuthenticatedUser.ExcludedReleaseTypes : string.Empty;

                        int filtersActiveCount = 0;

                        if (!excludedReleaseTypes.Contains("SINGLE"))
                        {
                            DisplaySingleFilter = true;
                            filtersActiveCount++;
                        }

                        if (!excludedReleaseTypes.Contains("ALBUM"))
                        {
                            DisplayAlbumFilter = true;
                            filtersActiveCount++;
                        }

                        if (!excludedReleaseTypes.Contains("COMPILATION"))
                        {
                            DisplayCompilationFilter = true;
                            filtersActiveCount++;
                        }

                        // The filter bar is shown only when at least two release types are
                        // available. With one type there is nothing to choose between.
                        displayFilters = filtersActiveCount > 1;
                    });
                }
            }
            catch (Exception)
            {
                LoadingDataFailed = true;
                IsOffline = !(_networkConnectivityHelper.IsInternetConnected);
            }

            // The error snackbar is skipped when offline, since the connectivity message will
            // retry the load.
            if (LoadingDataFailed && !IsOffline)
            {
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
        });

        IsBusy = false;

        // Set after the background task finishes, from the value captured inside the dispatched
        // block. A failed load leaves it false.
        DisplayFilters = displayFilters;
    }

    [RelayCommand]
    async Task ToggleReleaseTypeFilterAsync(string releaseType)
    {
        // Tapping the active type clears the filter (all types). Tapping another type replaces the
        // filter, so at most one type is ever sent.
        if ((_getReleasesRequest.ReleaseTypes != null) && _getReleasesRequest.ReleaseTypes.Contains(releaseType))
        {
            _getReleasesRequest.ReleaseTypes.Clear();

            SelectedReleaseFilter = string.Empty;
        }
        else
        {
            if (_getReleasesRequest.ReleaseTypes == null)
            {
                _getReleasesRequest.ReleaseTypes = new List<string>();
            }

            _getReleasesRequest.ReleaseTypes.Clear();
            _getReleasesRequest.ReleaseTypes.Add(releaseType);

            SelectedReleaseFilter = releaseType;
        }

        IsBusy = true;

        await Task.Run(async () =>
        {
            // A filter change restarts paging at page 1 with the initial page size on the same
            // request object.
            _getReleasesRequest.PagingRequest.Page = 1;
            _getReleasesRequest.PagingRequest.PageSize = Take * 2;

            _releasesData = await _mobileAPIService.GetUserNewReleaseListItemsNoPaging(_getReleasesRequest);

            if (_releasesData != null)
            {
                _moreDataAvailable = _releasesData.Count == (_getReleasesRequest.PagingRequest.PageSize);
                _releases = _releasesData;
            }
            else
            {
                // A failed fetch leaves an empty cache, so the rebuilt list shows nothing instead
                // of stale items of another type.
                _releases = new List<ReleaseListItem>();
            }
        });

        await Application.Current.Dispatcher.DispatchAsync(async () =>
        {
            FilteredReleaseListItems = new ObservableRangeCollection<ReleaseListItem>();

            await PopulateList();
        });

        IsBusy = false;
    }

    private async Task PopulateList()
    {
        // Skip is the number of items already shown. Example: Take = 10, 10 shown and 20 cached,
        // so items 10–19 are appended. Once the cache is used up, AddRange receives nothing.
        Skip = _filteredReleaseListItems.Count;

        FilteredReleaseListItems.AddRange(_releases.Skip(Skip).Take(Take),
            System.Collections.Specialized.NotifyCollectionChangedAction.Add);
    }

    [RelayCommand]
    async Task LoadMoreAsync()
    {
        // Paging stops during a search, during a load already under way, or when nothing is
        // cached.
        if (LoadingMore || _releases.Count == 0 || SearchActive)
        {
            return;
        }

        // Appends the next slice from the cache first. Items fetched below appear on a later call.
        await Application.Current.Dispatcher.DispatchAsync(async () => { PopulateList(); });

        if ((FilteredReleaseListItems.Count - Skip) <= Take)
        {
            if (_moreDataAvailable)
            {
                await Task.Run(async () =>
                {
                    // Page numbers follow the first request's page size. After page 1 of 20 items,
                    // page 2 returns items 21–40, which are appended to the cache.
                    _getReleasesRequest.PagingRequest.Page++;

                    _releasesData = await _mobileAPIService.GetUserNewReleaseListItemsNoPaging(_getReleasesRequest);

                    if (_releasesData != null)
                    {
                        _moreDataAvailable = _releasesData.Count == (_getReleasesRequest.PagingRequest.PageSize);
                        _releases.AddRange(_releasesData);
                    }
                    else
                    {
                        // Unlike the first load, a failure here shows no snackbar. It only sets
                        // the flags that the connectivity retry and the view read.
                        LoadingDataFailed = true;
                        IsOffline = !(_networkConnectivityHelper.IsInternetConnected);
                    }
                });
            }
        }

        LoadingMore = false;
    }

    [RelayCommand]
    async Task NavigateToReleaseAsync(ReleaseListItem releaseListItem)
    {
        // A release without a playlist still passes an empty Playlist, so the details page always
        // gets a non-null value.
        Playlist? playlist = new Playlist();

        if (releaseListItem.PlaylistId != null)
        {
            playlist.PlaylistId = releaseListItem.PlaylistId.Value;
            playlist.Default = releaseListItem.PlaylistDefault;
            playlist.Name = releaseListItem.PlaylistName;
            playlist.ProviderPlaylistId = releaseListItem.PlaylistProviderId;
        }

        // These keys are the query names the details page reads. Changing them breaks the handoff.
        var navigationParameter = new Dictionary<string, object>
        {
            ["ReleaseId"] = releaseListItem.ReleaseId,
            ["DateSent"] = releaseListItem.DateSent,
            ["Playlist"] = playlist
        };
        
        await Shell.Current.GoToAsync("ReleaseDetailsPage", navigationParameter);
    }

    [RelayCommand]
    async Task PlayOnSpotifyAsync(ReleaseListItem releaseListItem)
    {
        try
        {
            // The app URI is tried first. If the launcher reports failure or throws, the album
            // opens on the Spotify website instead.
            var uri = new Uri($"spotify://album/{releaseListItem.ProviderReleaseId}");

            if (!await Launcher.Default.OpenAsync(uri))
            {
                await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{releaseListItem.ProviderReleaseId}"));
            }
        }
        catch (Exception e)
        {
            await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{releaseListItem.ProviderReleaseId}"));
        }
    }
}
