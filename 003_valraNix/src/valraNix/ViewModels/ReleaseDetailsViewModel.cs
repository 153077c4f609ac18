/*
 * Backs a release detail view. Shell navigation supplies ReleaseId, DateSent and Playlist.
 * LoadReleaseDetailsAsync fetches the full release, its tracks checked for repeats, and the user's
 * first label search that matches the release label, then publishes them together on the UI
 * thread. The constructor subscribes to messenger messages that run that same load again after a
 * failed load once connectivity returns, or when this release, its artists or an added artist
 * change. The other commands open popups or navigate, and they read FullRelease and the private
 * fields that the load fills.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Releases;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.ViewModels.Popups;
using valraNix.Views.Popups;
using Mopups.Interfaces;

namespace valraNix.ViewModels;

[QueryProperty(nameof(ReleaseId), nameof(ReleaseId))]
[QueryProperty(nameof(DateSent), nameof(DateSent))]
[QueryProperty(nameof(Playlist), nameof(Playlist))]
public partial class ReleaseDetailsViewModel : BaseViewModel
{
    #region Fields
    /// <summary>
    /// Every load fetches by this id, and RefreshReleaseMessage reloads only when its id equals
    /// this one.
    /// </summary>
    [ObservableProperty]
    private int _releaseId;

    [ObservableProperty]
    private DateTime _dateSent;

    [ObservableProperty]
    private Playlist _playlist;

    /// <summary>
    /// Stays null until a load succeeds. DisplayMenuAsync returns early while it is null, and the
    /// ArtistAddedMessage handler ignores messages until it is set.
    /// </summary>
    [ObservableProperty]
    private FullRelease _fullRelease;

    /// <summary>
    /// Starts as the singular heading. Each load picks the singular heading only for exactly one
    /// artist, so a release with 0 or 2 artists gets the plural.
    /// </summary>
    [ObservableProperty]
    private string _artistHeading = UIResources.ReleaseDetailsArtistHeading;

    /// <summary>
    /// Both collections are replaced with new instances on each load rather than filled in place,
    /// so the property change itself refreshes bindings.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<UserArtist> _artistsCollection = new();

    [ObservableProperty]
    private ObservableRangeCollection<Track> _tracksCollection = new();

    [ObservableProperty]
    private bool _hasLabel;

    /// <summary>
    /// Changing this also raises a change for NoMatchingLabelSearchExists, which is computed from
    /// it and has no storage of its own.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NoMatchingLabelSearchExists))]
    private bool _matchingLabelSearchExists;

    public bool NoMatchingLabelSearchExists => !MatchingLabelSearchExists;

    /// <summary>
    /// Holds the first label search that matches the release label, or null. LabelTappedAsync
    /// passes it as the route parameter.
    /// </summary>
    private UserLabel? _matchingLabel;
    /// <summary>
    /// Copied from the user config at load time and false when the config is null. Both the repeat
    /// check and the repeat info text use it.
    /// </summary>
    private bool _ignoreRepeatSingleTracks;
    #endregion

    #region Constructor
    public ReleaseDetailsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // The view model starts busy, so a loading state shows before the first load finishes.
        IsBusy = true;

        // WeakReferenceMessenger holds this recipient weakly. This handler retries only after a
        // failed load; a loaded view is left alone when connectivity returns.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await LoadReleaseDetailsAsync();
            }
        });

        WeakReferenceMessenger.Default.Register<RefreshReleaseMessage>(this, async (r, m) =>
        {
            if (m.ReleaseId == ReleaseId)
            {
                await LoadReleaseDetailsAsync();
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            }
        });

        // Reloads for every such message, without checking which release it names.
        WeakReferenceMessenger.Default.Register<ArtistsDeletedFromReleaseMessage>(this, async (r, m) =>
        {
            await LoadReleaseDetailsAsync();
            await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
        });

        // Reloads only when the added artist's provider id is among this release's artists.
        WeakReferenceMessenger.Default.Register<ArtistAddedMessage>(this, async (r, m) =>
        {
            if (FullRelease?.Artists != null && FullRelease.Artists.Any(a => a.ProviderArtistId == m.ProviderArtistId))
            {
                await LoadReleaseDetailsAsync();
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            }
        });
    }
    #endregion

    #region Commands
    [RelayCommand]
    private async Task LoadReleaseDetailsAsync()
    {
        // Clearing the flag first lets a retry start fresh, so a success afterwards no longer
        // counts as failed.
        LoadingDataFailed = false;
        IsBusy = true;

        try
        {
            var fullRelease = await _mobileAPIService.GetFullRelease(ReleaseId);

            if (fullRelease != null)
            {
                var userConfig = await _mobileAPIService.GetUserConfig();
                // A null config and a null flag both give false.
                _ignoreRepeatSingleTracks = userConfig?.IgnoreRepeatSingleTracks ?? false;

                var tracks = await _mobileAPIService.CheckTracksForRepeatsAsync(new CheckTracksRequest
                {
                    FullRelease = fullRelease,
                    IgnoreRepeatSingleTracks = _ignoreRepeatSingleTracks
                });

                // Cleared before the label lookup, so a label that is now empty or unmatched
                // leaves no match from an earlier load.
                _matchingLabel = null;

                if (!string.IsNullOrEmpty(fullRelease.Release.Label))
                {
                    var matchingLabels = await _mobileAPIService.GetMatchingUserLabelsAsync(fullRelease.Release.Label);
                    _matchingLabel = matchingLabels?.FirstOrDefault();
                }

                // All bound properties are assigned together on the UI thread through the
                // dispatcher, after the awaited service calls above.
                await Application.Current.Dispatcher.DispatchAsync(async () =>
                {
                    FullRelease = fullRelease;
                    ArtistHeading = fullRelease.Artists.Count == 1 ? UIResources.ReleaseDetailsArtistHeading : UIResources.ReleaseDetailsArtistsHeading;
                    ArtistsCollection = new ObservableRangeCollection<UserArtist>(fullRelease.Artists);
                    // Falls back to the release's own tracks when the repeat check returns null,
                    // then to an empty list.
                    TracksCollection = new ObservableRangeCollection<Track>(tracks ?? fullRelease.Tracks ?? new List<Track>());
                    HasLabel = !string.IsNullOrEmpty(fullRelease.Release.Label);
                    MatchingLabelSearchExists = _matchingLabel != null;
                });
            }
            else
            {
                // A null release counts as a failure without any exception being thrown.
                LoadingDataFailed = true;
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }
        }
        catch (Exception)
        {
            // Any exception from the service calls is handled the same way as a null release.
            LoadingDataFailed = true;
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }

        // The error snackbar shows only when the device is online. Offline failures wait for
        // ConnectivityReturnedMessage to retry instead.
        if (LoadingDataFailed && !IsOffline)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        // Reached after a success and after a caught failure alike.
        IsBusy = false;
    }

    [RelayCommand]
    private async Task DisplayMenuAsync()
    {
        // The menu needs the loaded release, so this does nothing before a successful load.
        if (FullRelease == null)
        {
            return;
        }

        await _popupNavigation.PushAsync(new ReleaseDetailsMenuPopup(new ReleaseDetailsMenuViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, FullRelease)));
    }

    [RelayCommand]
    private async Task NavigateToPlaylistAsync(Playlist playlist)
    {
        // Only the playlist id is passed, and it is read directly, so a playlist must be given.
        Dictionary<string, object> routeParams = new()
        {
            { "PlaylistId", playlist.PlaylistId }
        };

        await Shell.Current.GoToAsync("PlaylistDetailsPage", routeParams);
    }

    [RelayCommand]
    private async Task PlayOnSpotifyAsync()
    {
        try
        {
            // Tries the Spotify app URI first. If the launcher reports false or throws, the same
            // album opens on the web player instead.
            var uri = new Uri($"spotify://album/{FullRelease.Release.ProviderReleaseId}");
            if (!await Launcher.Default.OpenAsync(uri))
            {
                await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{FullRelease.Release.ProviderReleaseId}"));
            }
        }
        catch (Exception)
        {
            await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{FullRelease.Release.ProviderReleaseId}"));
        }
    }

    [RelayCommand]
    private async Task AnimateReleaseImageAsync(View image)
    {
        // Waits one second, then fades the view to fully opaque over 500 ms.
        await Task.Delay(1000);
        await image.FadeTo(1, 500);
    }

    [RelayCommand]
    private async Task ArtistTappedAsync(UserArtist artist)
    {
        // A UserArtistId of 0 opens the add-artist popup for that artist. Any other id navigates
        // to the artist details page with the artist as a route parameter.
        if (artist.UserArtistId == 0)
        {
            await _popupNavigation.PushAsync(new AddArtistPopup(new AddArtistViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, artist)));
            return;
        }

        Dictionary<string, object> routeParams = new()
        {
            { "Artist", artist }
        };

        await Shell.Current.GoToAsync("ArtistDetailsPage", routeParams);
    }

    [RelayCommand]
    private async Task LabelTappedAsync()
    {
        // With a matching label search, this navigates to that label's details. Otherwise it opens
        // the add-label-search popup for the release label together with ReleaseId, which needs
        // FullRelease to be loaded.
        if (MatchingLabelSearchExists)
        {
            Dictionary<string, object> routeParams = new()
            {
                { "Label", _matchingLabel }
            };

            await Shell.Current.GoToAsync("LabelDetailsPage", routeParams);
            return;
        }

        await _popupNavigation.PushAsync(new AddLabelSearchPopup(new AddLabelSearchViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, FullRelease.Release.Label, ReleaseId)));
    }

    [RelayCommand]
    private async Task DisplayRepeatTrackInfoAsync()
    {
        // The text follows the ignore-repeat setting from the last load, which is false before any
        // load.
        var info = new Info
        {
            Heading = UIResources.InfoRepeatTracksHeading,
            Text = _ignoreRepeatSingleTracks ? UIResources.InfoRepeatTracksIgnoredText : UIResources.InfoRepeatTracksText
        };

        await _popupNavigation.PushAsync(new InfoPopup(new InfoViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, info)));
    }
    #endregion
}
