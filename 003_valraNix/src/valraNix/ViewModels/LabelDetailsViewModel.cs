/*
 * Shows one user label received through Shell navigation: its playlist, the artists excluded from
 * it, and up to ten artists matching the label name that the user can select to exclude.
 * LoadLabelAsync is the single loader, and every messenger handler registered in the constructor
 * calls it again when a message concerns this label's id, usually after showing the message's
 * snackbar. The selection commands keep ExcludedArtistsSelected and LabelArtistsSelected in step
 * with the collections. The delete and exclude commands check those flags before opening popups
 * that receive copies of the chosen artists. The page refreshes when the matching messages arrive.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Enums;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.ViewModels.Popups;
using valraNix.Views;
using valraNix.Views.Popups;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels;

[QueryProperty(nameof(Label), nameof(Label))]
public partial class LabelDetailsViewModel : BaseViewModel
{
    [ObservableProperty]
    private UserLabel _label = new();

    [ObservableProperty]
    private string _labelName;

    [ObservableProperty]
    private Playlist _playlist = new();

    [ObservableProperty]
    private string _playlistName = string.Empty;

    /// <summary>
    /// Excluded artists wrapped with a Selected flag; the collection is rebuilt on each load, so
    /// earlier selections do not survive a reload.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<SelectableUserLabelExcludeArtist> _selectableExcludedArtists = [];

    [ObservableProperty]
    private bool _displayDeleteExcludedArtistsButton = false;

    [ObservableProperty]
    private bool _excludedArtistsSelected = false;

    /// <summary>
    /// Artists matching the label name, minus those already excluded, capped at ten; filled on the
    /// main thread from the background search in LoadLabelAsync.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<SelectableSearchArtist> _selectableLabelArtists = [];

    [ObservableProperty]
    private ObservableCollection<SearchArtist> _labelArtists = [];

    [ObservableProperty]
    private bool _displayDeleteLabelArtistsButton = false;

    [ObservableProperty]
    private bool _labelArtistsSelected = false;

    /// <summary>
    /// These three flags start true so each section shows its loading state until the first load
    /// clears that section's flag.
    /// </summary>
    [ObservableProperty]
    private bool _playlistLoading = true;

    [ObservableProperty]
    private bool _excludedArtistsLoading = true;

    [ObservableProperty]
    private bool _artistsLoading = true;

    public LabelDetailsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Reload only when the last load failed; a page that loaded successfully is left as it is
        // when connectivity returns.
        WeakReferenceMessenger.Default.Register<LabelDetailsViewModel, ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (r.LoadingDataFailed)
            {
                await r.LoadLabelAsync();
            }

        });

        WeakReferenceMessenger.Default.Register<LabelDetailsViewModel, LabelUpdatedMessage>(this, (r, m) =>
        {
            // The backing field's id is compared, so messages about other labels are ignored; the
            // work is queued on the UI thread so bound properties change there.
            if (m.UserLabel.UserLabelId == _label.UserLabelId)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    LabelName = m.UserLabel.Name;
                    await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                    await LoadLabelAsync();
                });
            }
        });

        WeakReferenceMessenger.Default.Register<LabelDetailsViewModel, LabelDeletedMessage>(this, (r, m) =>
        {
            if (m.UserLabelId == _label.UserLabelId)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // The label shown here no longer exists, so navigate back one level.
                    await Shell.Current.GoToAsync("..");
                });
            }
        });

        WeakReferenceMessenger.Default.Register<LabelDetailsViewModel, LabelArtistsExcludedMessage>(this, (r, m) =>
        {
            if (m.UserLabelId == _label.UserLabelId)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                    await LoadLabelAsync();
                });
            }
        });

        WeakReferenceMessenger.Default.Register<LabelDetailsViewModel, ExcludedLabelArtistsDeletedMessage>(this, (r, m) =>
        {
            if (m.UserLabelId == _label.UserLabelId)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                    await LoadLabelAsync();
                });
            }
        });

        WeakReferenceMessenger.Default.Register<LabelDetailsViewModel, PlaylistChangedMessage>(this, (r, m) =>
        {
            // A playlist filter can point at different kinds of entity, so both the filter type
            // and FKId must match before this label reloads.
            if (m.PlaylistFilter.PlaylistFilterType == (int)PlaylistFilterTypes.Label && m.PlaylistFilter.FKId == _label.UserLabelId)
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
                    await LoadLabelAsync();
                });
            }
        });
    }

    [RelayCommand]
    private async Task LoadLabelAsync()
    {
        // Overlapping calls return immediately, so a message that arrives during a load does not
        // start a second load.
        if (IsBusy)
        {
            return;
        }

        LoadingDataFailed = false;
        IsBusy = true;
        // The collections are about to be rebuilt, so the delete buttons and selection flags are
        // reset to match the empty selection.
        DisplayDeleteExcludedArtistsButton = false;
        DisplayDeleteLabelArtistsButton = false;
        ExcludedArtistsSelected = false;
        LabelArtistsSelected = false;
        PlaylistLoading = true;
        ExcludedArtistsLoading = true;
        ArtistsLoading = true;

        // With no label to show, leave the page instead of loading.
        if (Label == null)
        {
            await Shell.Current.GoToAsync("..");
            IsBusy = false;
            return;
        }
        else
        {
            LabelName = Label.Name;
        }

        try
        {
            // The label is fetched again by id so the excluded list is current; a null result is
            // treated as a failure in the else branch.
            var label = await _mobileAPIService.GetUserLabelAsync(Label.UserLabelId);

            if (label != null)
            {
                Playlist = await _mobileAPIService.GetUserLabelPlaylistAsync(Label.UserLabelId);
                PlaylistName = Playlist?.Name;
                PlaylistLoading = false;

                // A null ExcludeArtists list leaves the previous excluded entries in place; an
                // empty list clears them and keeps the delete button hidden.
                if (label.ExcludeArtists != null)
                {
                    SelectableExcludedArtists = this.ClearCollection(SelectableExcludedArtists);
                    foreach (var artist in label.ExcludeArtists)
                    {
                        SelectableExcludedArtists.Add(new SelectableUserLabelExcludeArtist(artist));
                    }

                    if (SelectableExcludedArtists.Any())
                    {
                        DisplayDeleteExcludedArtistsButton = true;
                    }
                }

                ExcludedArtistsLoading = false;

                // The search runs on the thread pool and is awaited, so IsBusy stays true until
                // the search and filtering finish; an exception inside it surfaces at this await.
                await Task.Run(async () =>
                {
                    var labelArtistsResponse = await _mobileAPIService.GetLabelArtistsAsync(Label.Name);
                    List<SelectableSearchArtist> selectableArtists = [];

                    if (labelArtistsResponse != null)
                    {
                        // Only the first ten results are considered, and any whose
                        // ProviderArtistId is already excluded is skipped, so ten results with
                        // three excluded yield seven entries.
                        foreach (var artist in labelArtistsResponse.Take(10))
                        {
                            if (!SelectableExcludedArtists.Any(a => a.ProviderArtistId == artist.ProviderArtistId))
                            {
                                selectableArtists.Add(new SelectableSearchArtist(artist));
                            }
                        }

                        // This is posted, not awaited, so the background task and then the load
                        // can finish and clear IsBusy before these items are added.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            SelectableLabelArtists = this.ClearCollection(SelectableLabelArtists);
                            foreach (var artist in selectableArtists)
                            {
                                SelectableLabelArtists.Add(new SelectableSearchArtist(artist));
                            }

                            if (SelectableLabelArtists.Any())
                            {
                                DisplayDeleteLabelArtistsButton = true;
                            }
                        });
                    }

                    ArtistsLoading = false;
                });
            }
            else
            {
                // A null label counts as a failed load; IsOffline is recorded so the error
                // snackbar below is skipped while offline, and the connectivity message can retry.
                LoadingDataFailed = true;
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }
        }
        catch (Exception)
        {
            // Sections filled before the exception keep their content; only the failure state and
            // offline flag are set here.
            LoadingDataFailed = true;
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }

        // An offline failure is shown through IsOffline, so the error snackbar appears only when a
        // failure happens while connected.
        if(LoadingDataFailed && !IsOffline)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        IsBusy = false;
    }

    [RelayCommand]
    private async Task ExcludedArtistSelectedAsync(SelectableUserLabelExcludeArtist selectableExcludedArtist)
    {
        // The flag is recomputed over the whole collection, so deselecting the last selected
        // artist turns it back to false.
        selectableExcludedArtist.Selected = !selectableExcludedArtist.Selected;
        ExcludedArtistsSelected = SelectableExcludedArtists.Any(a => a.Selected);
    }

    [RelayCommand]
    private async Task LabelArtistSelectedAsync(SelectableSearchArtist selectableArtist)
    {
        selectableArtist.Selected = !selectableArtist.Selected;
        LabelArtistsSelected = SelectableLabelArtists.Any(a => a.Selected);
    }

    [RelayCommand]
    private async Task DeleteExcludedArtistsAsync()
    {
        // The flag mirrors the selection, so this returns early when nothing is selected and no
        // popup opens.
        if (!ExcludedArtistsSelected)
        {
            return;
        }

        // ToList takes a snapshot of the selected items, and only name and provider id are copied
        // into plain SearchArtist objects for the popup.
        var artistsToDelete = new List<SearchArtist>();
        foreach (var artist in SelectableExcludedArtists.Where(w => w.Selected).ToList())
        {
            artistsToDelete.Add(new SearchArtist { Name = artist.Name, ProviderArtistId = artist.ProviderArtistId });
        }

        if (artistsToDelete.Count > 0)
        {
            await _popupNavigation.PushAsync(new DeleteExcludedLabelArtistsPopup(new DeleteExcludedLabelArtistsViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, _label, artistsToDelete)));
        }
    }

    [RelayCommand]
    private async Task ExcludeArtistsAsync()
    {
        if (!LabelArtistsSelected)
        {
            return;
        }

        var artistsToExclude = new List<SearchArtist>();
        // Same snapshot and copy as for deletion, taken from the selectable matching artists.
        foreach (var artist in SelectableLabelArtists.Where(w => w.Selected).ToList())
        {
            artistsToExclude.Add(new SearchArtist { Name = artist.Name, ProviderArtistId = artist.ProviderArtistId });
        }

        if (artistsToExclude.Count > 0)
        {
            await _popupNavigation.PushAsync(new ExcludeSelectedLabelArtistsPopup(new ExcludeSelectedLabelArtistsViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, _label, artistsToExclude)));
        }
    }

    [RelayCommand]
    private async Task DisplayChangePlaylistAsync()
    {
        // The filter uses the same type and FKId pair that the PlaylistChangedMessage handler
        // matches, and carries the current playlist so the popup knows what is being replaced.
        var changePlaylistRequest = new ChangePlaylistRequest { PlaylistFilter = new PlaylistFilter { FKId = _label.UserLabelId, PlaylistFilterType = (int)PlaylistFilterTypes.Label, DisplayName = _label.Name, NameMatchType = _label.NameMatchType }, CurrentPlaylist = _playlist };
        await _popupNavigation.PushAsync(new ChangePlaylistPopup(new ChangePlaylistViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, changePlaylistRequest)));
    }

    [RelayCommand]
    private async Task DisplayArtistInfoAsync()
    {
        // Opens an informational popup whose heading and text come from the UI resources.
        var info = new Info { Heading = UIResources.InfoMatchingArtistsHeading, Text = UIResources.InfoMatchingArtistsText };
        await _popupNavigation.PushAsync(new InfoPopup(new InfoViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, info)));
    }

    [RelayCommand]
    private async Task DisplayMenuAsync()
    {
        // The menu popup receives the label and the playlist loaded most recently.
        await _popupNavigation.PushAsync(new LabelDetailsMenuPopup(new LabelDetailsMenuViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, _label, _playlist)));
    }
}
