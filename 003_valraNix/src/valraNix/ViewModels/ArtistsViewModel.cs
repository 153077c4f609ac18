/*
 * Backs the artists page. It fetches the user's artists from the API service in pages and collects
 * them in _artists. It then moves them in chunks of Take into the bound FilteredArtists
 * collection. The list is newest first in a selectable layout or A to Z in a basic one.
 * LoadArtistsAsync starts loading, and LoadMoreAsync shows more buffered items and fetches the
 * next server page while the last one came back full. A search replaces FilteredArtists with
 * server results, and clearing the term rebuilds the list from _artists; messages from popups and
 * connectivity changes trigger reloads.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Pagination;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Mopups.Interfaces;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using valraNix.Services;
using valraNix.Views.Popups;
using rennozo.Models.Artists;
using valraNix.ViewModels.Popups;

namespace valraNix.ViewModels;

[QueryProperty("ArtistsData", "ArtistsData")]
public partial class ArtistsViewModel : BaseViewModel
{
    #region Fields
    /// <summary>
    /// Holds the most recent page returned by the API; each load, refresh and load-more fetch
    /// overwrites it, so it is never the full list.
    /// </summary>
    private List<UserArtist>? _artistsData;
    /// <summary>
    /// Shell can set this from an "ArtistsData" navigation parameter; it shares the backing field
    /// that every fetch overwrites.
    /// </summary>
    public List<UserArtist>? ArtistsData { get => _artistsData; set => _artistsData = value; }

    private int _searchResultCount;

    [ObservableProperty]
    private bool _displayListHeading;

    /// <summary>
    /// Set only while SwitchLayoutAsync runs, letting RefreshArtistsDataAsync proceed although
    /// IsBusy is already true.
    /// </summary>
    private bool _switchingLayouts;

    [ObservableProperty]
    private bool _displaySearch;

    /// <summary>
    /// Bound list: outside a search it holds a prefix of _artists grown Take items at a time,
    /// during a search the whole result set.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<SelectableUserArtist> _filteredArtists = [];
    /// <summary>
    /// Only a change from non-empty to empty, such as clearing the box, starts ResetSearchAsync, in
    /// the background and without awaiting it; other edits just store the text for
    /// SearchChangedAsync.
    /// </summary>
    public string SearchTerm
    {
        get => _searchTerm;
        set
        {
            if (_searchTerm.Length > 0 && value.Length is 0)
            {
                _searchTerm = value;
                _ = Task.Run(async () => await ResetSearchAsync());
            }
            else
            {
                _searchTerm = value;
            }
        }
    }

    [ObservableProperty]
    private bool _searchActive;

    /// <summary>
    /// Accumulates every fetched page in order and is the source PopulateList pages through; a
    /// refresh starts it over.
    /// </summary>
    private List<UserArtist> _artists = [];

    private GetUserArtistsRequest _getArtistsRequest = new();

    /// <summary>
    /// True while the last fetched page was full: 48 items back with PageSize 48 means another page
    /// may exist, 30 means the end was reached.
    /// </summary>
    private bool _moreDataAvailable = true;

    [ObservableProperty]
    private ArtistsFilter _filter = new();

    private string _searchTerm = string.Empty;

    /// <summary>
    /// 2 in the newest-first layout and 5 in the A to Z layout, as set by SwitchLayoutAsync.
    /// </summary>
    [ObservableProperty]
    private int _itemsInView = 2;

    [ObservableProperty]
    private string _listLayoutTemplate = "SelectableUserArtistListViewControlTemplate";

    [ObservableProperty]
    private string _heading = UIResources.ArtistsLatestAddedHeading;

    [ObservableProperty]
    private string _switchLayoutLabel = UIResources.ArtistsAToZHeading;

    [ObservableProperty]
    private bool _itemsSelected;

    [ObservableProperty]
    private string _itemsSelectedHeading = string.Empty;

    #endregion


    #region Constructor
    public ArtistsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Default request: first page of 48, newest additions first; SwitchLayoutAsync toggles
        // between this and 250 per page by Name ascending.
        _getArtistsRequest.PagingRequest = new()
        {
            Page = 1,
            PageSize = 48,
            OrderBy = "DateAdded",
            Ascending = false
        };
        // A reconnect retries the initial load only when the last attempt failed.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await LoadArtistsAsync();
            }
        });
        // A true value fills the list on the main thread, because FilteredArtists is bound, and
        // clears IsBusy.
        WeakReferenceMessenger.Default.Register<UserArtistsLoadedChangedMessage>(this, async (r, m) =>
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (m.Value)
                {
                    PopulateList();
                    IsBusy = false;
                }
            });
        });
        // Adding, deleting or unlinking artists elsewhere rebuilds the whole list from page one.
        WeakReferenceMessenger.Default.Register<ArtistAddedMessage>(this, async (r, m) => await RefreshArtistsDataAsync());
        WeakReferenceMessenger.Default.Register<ArtistAddedViaSearchMessage>(this, async (r, m) =>
        {
            await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            await RefreshArtistsDataAsync();
        });
        WeakReferenceMessenger.Default.Register<ArtistsDeletedMessage>(this, async (r, m) =>
        {
            await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            await RefreshArtistsDataAsync();
        });
        WeakReferenceMessenger.Default.Register<ArtistsDeletedFromReleaseMessage>(this, async (r, m) =>
        {
            await RefreshArtistsDataAsync();
        });


        // Points the shared ArtistListViewTemplate resource at the selectable template;
        // SwitchLayoutAsync repoints it after each switch.
        Application.Current.Resources["ArtistListViewTemplate"] = Application.Current.Resources["SelectableUserArtistListViewControlTemplate"];
    }
    #endregion


    #region Commands
    [RelayCommand]
    async Task SearchChangedAsync(View searchBar)
    {
        // Ignored while another operation holds IsBusy; hiding the list heading here is what
        // ToggleSearchAsync later checks to know search results are showing.
        if (IsBusy)
            return;

        SearchActive = true;
        DisplayListHeading = false;
        IsBusy = true;

        DisplayLoadMore = false;
        await Task.Delay(100);
        Skip = 0;
        Take = 24;
        // The search starts at the first page with the trimmed term; the results are added in full
        // rather than through PopulateList.
        _getArtistsRequest.PagingRequest.Page = 1;
        _getArtistsRequest.SearchTerm = _searchTerm.Trim();
        List<UserArtist>? searchResults = new();

        await Task.Run(async () =>
        {
            searchResults = await _mobileAPIService.GetUserArtistsNoPagingAsync(_getArtistsRequest);
        });
        // When the call returns null, the earlier contents of FilteredArtists stay in place.
        if (searchResults != null)
        {
            await Application.Current!.Dispatcher.DispatchAsync(async () =>
            {
                // On iOS the search bar is flagged focused and then unfocused, so focus leaves it
                // once results arrive.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    ((Microsoft.Maui.IView)searchBar).IsFocused = true;
                    searchBar.Unfocus();
                }
                // Results replace the list wholesale, and LoadMoreAsync stays off while
                // SearchActive is true so they are not mixed with paged items.
                FilteredArtists = [];
                List<SelectableUserArtist> filteredResults = [];
                foreach (UserArtist artist in searchResults)
                {
                    filteredResults.Add(new SelectableUserArtist(artist));
                }
                FilteredArtists.AddRange(filteredResults, NotifyCollectionChangedAction.Add);
            });
        }

        IsBusy = false;
    }

    private async Task ResetSearchAsync()
    {
        // Does nothing while IsBusy is set, so clearing the term during another operation does not
        // restore the list.
        if (IsBusy)
            return;

        IsBusy = true;
        SearchActive = false;
        // The artists loaded before the search are shown again: carry on from their last page
        _getArtistsRequest.PagingRequest.Page = Math.Max(1, _artists.Count / _getArtistsRequest.PagingRequest.PageSize);
        _getArtistsRequest.SearchTerm = string.Empty;
        Skip = 0;

        // SearchChangedAsync set Take to 24, so the A to Z layout's chunk of 100 is restored; the
        // newest-first layout already uses 24.
        if (ListLayoutTemplate is "BasicUserArtistListViewControlTemplate")
        {
            Take = 100;
        }
        
        await Task.Delay(100);

        await Application.Current!.Dispatcher.DispatchAsync(async () =>
        {
            // Emptying first makes PopulateList start at Skip 0 and show the first Take items
            // again.
            FilteredArtists = [];
            PopulateList();
        });

        IsBusy = false;
        DisplayListHeading = true;
    }

    [RelayCommand]
    async Task LoadArtistsAsync()
    {
        // Runs once: after a success DataLoaded blocks repeats, so later reloads go through
        // RefreshArtistsDataAsync.
        if (IsBusy || DataLoaded) return;

        LoadingDataFailed = false;
        DisplayListHeading = false;
        IsBusy = true;
        await Task.Delay(100);
        Skip = 0;
        Take = 24;
        try
        {
            await Task.Run(async () =>
            {
                _artistsData = await _mobileAPIService.GetUserArtistsNoPagingAsync(_getArtistsRequest);

                if (_artistsData != null)
                {
                    DataLoaded = true;
                    _moreDataAvailable = (_artistsData.Count == _getArtistsRequest.PagingRequest.PageSize);
                    _artists.AddRange(_artistsData);

                    await Application.Current!.Dispatcher.DispatchAsync(async () =>
                    {
                        PopulateList();
                    });
                }
                else
                {
                    // A null result counts as failure; IsOffline records whether a lost connection
                    // explains it.
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }
            });
        }
        catch (Exception)
        {
            LoadingDataFailed = true;
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }
        // Offline failures get no error snackbar; the ConnectivityReturnedMessage handler retries
        // them.
        if (LoadingDataFailed && !IsOffline)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }
        IsBusy = false;
        DisplayListHeading = true;
    }

    [RelayCommand]
    async Task RefreshArtistsDataAsync()
    {
        // Restarts from page one with no search term, discarding _artists and the selection flag;
        // the layout switch calls it while already busy.
        if (IsBusy && !_switchingLayouts)
            return;

        IsBusy = true;
        Skip = 0;
        ItemsSelected = false;
        _artists = new();

        await Task.Run(async () =>
        {
            _getArtistsRequest.PagingRequest.Page = 1;
            _getArtistsRequest.SearchTerm = string.Empty;
            _artistsData = await _mobileAPIService.GetUserArtistsNoPagingAsync(_getArtistsRequest);
        });

        IsRefreshing = false;
        DisplayListHeading = false;
        await Task.Delay(150);

        if (_artistsData != null)
        {
            _moreDataAvailable = (_artistsData.Count == _getArtistsRequest.PagingRequest.PageSize);
            _artists.AddRange(_artistsData);

            await Application.Current!.Dispatcher.DispatchAsync(async () =>
            {
                FilteredArtists = [];

                PopulateList();
            });
        }

        IsBusy = false;
        DisplayListHeading = true;
    }

    void PopulateList()
    {
        // Appends up to Take items after those already shown: with 24 shown, Take 24 and 60
        // loaded, it adds items 24 to 47; once all are shown it adds nothing. Every caller runs it
        // on the UI thread.
        Skip = FilteredArtists.Count;
        if (FilteredArtists.Count < _artists.Count)
        {
            List<SelectableUserArtist> results = [];
            foreach (UserArtist artist in _artists.Skip(Skip).Take(Take))
            {
                results.Add(new SelectableUserArtist(artist));
            }
            FilteredArtists.AddRange(results, NotifyCollectionChangedAction.Add);
        }
    }

    [RelayCommand]
    async Task LoadMoreAsync()
    {
        // Skipped during a search, since search results are not paged, and while an earlier call
        // is still running.
        if (LoadingMore || _artists.Count is 0 || SearchActive)
            return;

        LoadingMore = true;

        await Application.Current!.Dispatcher.DispatchAsync(async () =>
        {
            PopulateList();
        });

        // Skip still holds the count from before PopulateList appended, so the difference is the
        // number just added, at most Take; the next server page is then fetched while the last one
        // came back full.
        if ((FilteredArtists.Count - Skip) <= Take && _moreDataAvailable)
        {
            await Task.Delay(100);
            await Task.Run(async () =>
            {
                // The fetched page only extends _artists; its items reach FilteredArtists on a
                // later LoadMoreAsync call.
                _getArtistsRequest.PagingRequest.Page++;

                _artistsData = await _mobileAPIService.GetUserArtistsNoPagingAsync(_getArtistsRequest);

                if (_artistsData != null)
                {
                    _moreDataAvailable = (_artistsData.Count == _getArtistsRequest.PagingRequest.PageSize);
                    _artists.AddRange(_artistsData);
                }
                else
                {
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }
            });
        }
        LoadingMore = false;
    }

    [RelayCommand]
    async Task DisplayAddArtistAsync()
    {
        await _popupNavigation.PushAsync(new AddArtistSearchPopup(new AddArtistSearchViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation)), true);
    }

    [RelayCommand]
    async Task ItemSelectedAsync(SelectableUserArtist artist)
    {
        // Toggles one artist, then recounts all selected items for the heading and for
        // ItemsSelected, which turns taps into selection toggles.
        artist.Selected = !artist.Selected;

        ItemsSelected = FilteredArtists.Any(x => x.Selected);

        ItemsSelectedHeading = string.Format(UIResources.ListItemsSelected, FilteredArtists.Where(w => w.Selected).Count());
    }

    [RelayCommand]
    async Task ClearSelectionAsync()
    {
        foreach (SelectableUserArtist artist in FilteredArtists.Where(w => w.Selected))
        {
            artist.Selected = false;
        }
        ItemsSelected = false;
    }

    [RelayCommand]
    async Task NavigateToArtistAsync(SelectableUserArtist artist)
    {
        // While any item is selected, a tap toggles that item instead of opening the details page.
        if (ItemsSelected)
        {
            await ItemSelectedAsync(artist);
        }
        else
        {
            var navigationParameter = new Dictionary<string, object>
            {
                ["Artist"] = artist.ReturnUserArtist()
            };
            await Shell.Current.GoToAsync(nameof(Views.ArtistDetailsPage), navigationParameter);
        }
    }

    [RelayCommand]
    async Task SwitchLayoutAsync()
    {
        // IsBusy is held for the whole switch and _switchingLayouts lets the nested refresh run
        // anyway; RefreshArtistsDataAsync clears IsBusy when it finishes.
        IsBusy = true;
        DisplayListHeading = false;
        _switchingLayouts = true;
        if (ListLayoutTemplate is "SelectableUserArtistListViewControlTemplate")
        {
            ListLayoutTemplate = "BasicUserArtistListViewControlTemplate";
            Heading = UIResources.ArtistsAToZHeading;
            SwitchLayoutLabel = UIResources.ArtistsLatestAddedHeading;
            _getArtistsRequest.PagingRequest.PageSize = 250;
            _getArtistsRequest.PagingRequest.OrderBy = "Name";
            _getArtistsRequest.PagingRequest.Ascending = true;
            ItemsInView = 5;
            Take = 100;

            await RefreshArtistsDataAsync();
        }
        else
        {
            ListLayoutTemplate = "SelectableUserArtistListViewControlTemplate";
            Heading = UIResources.ArtistsLatestAddedHeading;
            SwitchLayoutLabel = UIResources.ArtistsAToZHeading;
            _getArtistsRequest.PagingRequest.PageSize = 48;
            _getArtistsRequest.PagingRequest.OrderBy = "DateAdded";
            _getArtistsRequest.PagingRequest.Ascending = false;
            ItemsInView = 2;
            Take = 24;

            await RefreshArtistsDataAsync();
        }

        // The shared template resource is repointed only after the new data has loaded.
        Application.Current!.Resources["ArtistListViewTemplate"] = Application.Current.Resources[ListLayoutTemplate];
        _switchingLayouts = false;
    }

    [RelayCommand]
    async Task ToggleSearchAsync()
    {
        DisplaySearch = !DisplaySearch;
        // Closing search while the heading is hidden, as SearchChangedAsync leaves it, restores
        // the full list.
        if (!DisplaySearch && !DisplayListHeading)
            await ResetSearchAsync();
    }

    [RelayCommand]
    async Task DisplayDeleteArtistsAsync()
    {
        ObservableCollection<UserArtist> userArtists = [];
        // The UserArtist returned for each selected item is flagged for deletion and handed to the
        // delete popup.
        foreach (SelectableUserArtist selectableArtist in FilteredArtists.Where(w => w.Selected))
        {
            UserArtist userArtist = selectableArtist.ReturnUserArtist();
            userArtist.DeleteFlag = true;
            userArtists.Add(userArtist);
        }

        await _popupNavigation.PushAsync(new DeleteArtistsPopup(new DeleteArtistsViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, userArtists, false)), true);
    }

    [RelayCommand]
    async Task DisplayMenuAsync()
    {
        await _popupNavigation.PushAsync(new ArtistsMenuPopup(new ArtistsMenuViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation)), true);
    }
    #endregion
}
