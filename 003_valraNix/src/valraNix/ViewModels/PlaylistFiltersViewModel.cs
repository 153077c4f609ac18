/*
 * Drives a page that lists one playlist's filters of a single type and lets the user select
 * filters to delete, or add a new one, through popups. Shell navigation supplies PlaylistId and
 * FilterType. LoadPlaylistFiltersAsync resolves the playlist and sets the heading, then
 * SetUpPlaylistFiltersAsync rebuilds SelectableFilters on the UI dispatcher. Messenger handlers
 * registered in the constructor reload the page after connectivity returns following a failed
 * load, and refetch the playlist after filter add or delete messages for the same playlist.
 * IsBusy, FiltersLoading and FiltersSelected are flags shared by these paths.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Enums;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;
using Mopups.Pages;

namespace valraNix.ViewModels;
[QueryProperty(nameof(PlaylistId), nameof(PlaylistId))]
[QueryProperty(nameof(FilterType), nameof(FilterType))]
[QueryProperty(nameof(Filters), nameof(Filters))]
public partial class PlaylistFiltersViewModel : BaseViewModel
{
    public PlaylistFiltersViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Retries only when the previous load failed; LoadPlaylistFiltersAsync also returns at
        // once if IsBusy is already set.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await LoadPlaylistFiltersAsync();
            }
        });

        WeakReferenceMessenger.Default.Register<PlaylistFilterAddedMessage>(this, async (r, m) =>
        {
            // Messages carrying another playlist's id are ignored.
            if (m.PlaylistId == Playlist.PlaylistId)
            {
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                // IsBusy stays set across the refetch, so a concurrent LoadPlaylistFiltersAsync
                // call returns early. FiltersSelected is reset because the rebuilt list holds new,
                // unselected items.
                IsBusy = true;
                FiltersLoading = true;
                FiltersSelected = false;
                await RefreshPlaylistFiltersAsync();
                await SetUpPlaylistFiltersAsync();
                IsBusy = false;
            }
        });

        // Deletion follows the same refetch-and-rebuild sequence as an added filter.
        WeakReferenceMessenger.Default.Register<PlaylistFiltersDeletedMessage>(this, async (r, m) =>
        {
            if (m.PlaylistId == Playlist.PlaylistId)
            {
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                IsBusy = true;
                FiltersLoading = true;
                FiltersSelected = false;
                await RefreshPlaylistFiltersAsync();
                await SetUpPlaylistFiltersAsync();
                IsBusy = false;
            }
        });
    }

    /// <summary>
    /// Fetches the current playlist by the id of the existing Playlist on a thread-pool task. When
    /// the API returns null, it navigates back one level and returns null. Otherwise it broadcasts
    /// PlaylistUpdatedMessage and wraps the result.
    /// </summary>
    private async Task<PlaylistWithStatus?> GetPlaylistAsync()
    {
        var playlist = new Playlist();

        await Task.Run(async () =>
        {
            playlist = await _mobileAPIService.GetPlaylistAsync(_playlist.PlaylistId);
        });

        if (playlist == null)
        {
            await Shell.Current.GoToAsync("..");
            return null;
        }

        WeakReferenceMessenger.Default.Send(new PlaylistUpdatedMessage() { Playlist = playlist });

        return new PlaylistWithStatus(playlist);
    }

    [RelayCommand]
    private async Task LoadPlaylistFiltersAsync()
    {
        if (IsBusy)
        {
            return;
        }

        // Cleared before each attempt so a successful retry removes the failure state.
        LoadingDataFailed = false;

        IsBusy = true;
        try
        {
            // Prefers the playlist cached on the authenticated user and calls the API only when no
            // cached playlist has a matching id.
            var playlist = _mobileAuthService.AuthenticatedUser.Playlists.Where(w => w.PlaylistId == PlaylistId).FirstOrDefault()
                ?? await _mobileAPIService.GetPlaylistAsync(PlaylistId);

            Playlist = new PlaylistWithStatus(playlist);
        }
        catch (Exception)
        {
            // On failure Playlist keeps its previous value and setup still runs below. A null
            // Playlist or null Filters leaves the list empty.
            LoadingDataFailed = true;
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }

        // IsArtist is only ever set to true, and Heading is left unchanged for any other filter
        // type.
        if (FilterType == PlaylistFilterTypes.ArtistFilter)
        {
            IsArtist = true;
            Heading = UIResources.PlaylistArtistFiltersHeading;
        }
        else if (FilterType == PlaylistFilterTypes.LabelSearchFilter)
        {
            Heading = UIResources.PlaylistLabelSearchFiltersHeading;
        }
        else if (FilterType == PlaylistFilterTypes.GenreFilter)
        {
            Heading = UIResources.PlaylistGenreFiltersHeading;
        }

        await Task.Delay(250);

        await SetUpPlaylistFiltersAsync();

        FiltersLoading = false;
        IsBusy = false;
    }

    private async Task RefreshPlaylistFiltersAsync()
    {
        try
        {
            // RefreshPlaylistFiltersAsync reuses GetPlaylistAsync, which may already have
            // navigated away and returned null.
            Playlist = await GetPlaylistAsync();

            if (Playlist == null)
            {
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                return;
            }

            await SetUpPlaylistFiltersAsync();

            // Broadcasts a second update carrying an empty snackbar message with the Success type.
            WeakReferenceMessenger.Default.Send(new PlaylistUpdatedMessage()
            {
                Playlist = Playlist,
                SnackbarMessage = string.Empty,
                SnackbarMessageType = SnackbarMessageType.Success
            });
        }
        catch (Exception)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }
    }

    [RelayCommand]
    private async Task SetUpPlaylistFiltersAsync()
    {
        // Keeps only filters whose stored integer type equals the enum value, ordered by
        // DisplayName.
        if (Playlist?.Filters != null)
        {
            await Microsoft.Maui.Controls.Application.Current.Dispatcher.DispatchAsync(async () =>
            {
                // The result of ClearCollection is assigned back to the property before new items
                // are added.
                SelectableFilters = ClearCollection(SelectableFilters);

                Playlist.Filters
                    .Where(w => w.PlaylistFilterType == (int)FilterType)
                    .OrderBy(o => o.DisplayName)
                    .ToList()
                    .ForEach(fe =>
                    {
                        SelectableFilters.Add(new SelectablePlaylistFilter(fe));
                    });
            });
        }
        else
        {
            await Microsoft.Maui.Controls.Application.Current.Dispatcher.DispatchAsync(async () =>
            {
                SelectableFilters = ClearCollection(SelectableFilters);
            });
        }


        // Runs in both branches, so the loading indicator always ends after setup.
        FiltersLoading = false;
    }

    [RelayCommand]
    private async Task FilterSelectedAsync(SelectablePlaylistFilter filter)
    {
        // Toggles the item, then rechecks the whole collection. For example, deselecting one of
        // two selected filters leaves FiltersSelected true.
        filter.Selected = !filter.Selected;
        FiltersSelected = SelectableFilters.Any(a => a.Selected);
    }

    [RelayCommand]
    private async Task DeleteFiltersAsync()
    {
        var deletePlaylistFiltersIds = SelectableFilters.Where(w => w.Selected).Select(s => s.PlaylistFilterId).ToList();

        // With nothing selected, no popup is shown.
        if (deletePlaylistFiltersIds == null || deletePlaylistFiltersIds.Count == 0)
        {
            return;
        }

        // The popup gets the playlist id and the selected filter ids. The list here is rebuilt
        // only when a PlaylistFiltersDeletedMessage for this playlist arrives.
        await _popupNavigation.PushAsync(new DeletePlaylistFiltersPopup(new ViewModels.Popups.DeletePlaylistFiltersViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist.PlaylistId, deletePlaylistFiltersIds)));
    }

    [RelayCommand]
    private async Task DisplayAddFilterAsync()
    {
        // Passes the whole playlist and the page's current filter type.
        await _popupNavigation.PushAsync(new AddPlaylistFilterPopup(new ViewModels.Popups.AddPlaylistFilterViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, Playlist, FilterType)));
    }

    /// <summary>
    /// Set from the navigation query. It decides which filters are shown and which heading is used.
    /// </summary>
    [ObservableProperty]
    private PlaylistFilterTypes _filterType;

    /// <summary>
    /// Navigation id used for the lookup in LoadPlaylistFiltersAsync.
    /// </summary>
    [ObservableProperty]
    private int _playlistId;

    [ObservableProperty]
    private PlaylistWithStatus _playlist;

    [ObservableProperty]
    private List<PlaylistFilter> _filters = new List<PlaylistFilter>();

    /// <summary>
    /// Bound list rebuilt by SetUpPlaylistFiltersAsync. Each item tracks its own Selected flag.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<SelectablePlaylistFilter> _selectableFilters = new ObservableCollection<SelectablePlaylistFilter>();

    [ObservableProperty]
    private bool _filtersSelected;

    /// <summary>
    /// Starts true so the loading state shows until the first setup completes.
    /// </summary>
    [ObservableProperty]
    private bool _filtersLoading = true;

    [ObservableProperty]
    private bool _isArtist;

    [ObservableProperty]
    private string _heading;
}
