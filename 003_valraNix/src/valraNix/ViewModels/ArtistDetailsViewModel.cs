/*
 * Backs an artist details page. Shell supplies the Artist through the query property, and
 * LoadArtistDetailsAsync fetches the full artist from the API service. It then fills the bindable
 * properties on the UI dispatcher, and per-section loading flags let the view show placeholders.
 * Messenger subscriptions set up in the constructor reload the page when connectivity returns
 * after a failed load, or when a refresh or playlist change targets this artist. They also
 * navigate back when the artist is deleted. The commands open the menu and change-playlist popups,
 * navigate to release details and open albums outside the app.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Artists;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Enums;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;
using System.Collections.Generic;

namespace valraNix.ViewModels;

[QueryProperty(nameof(Artist), nameof(Artist))]
public partial class ArtistDetailsViewModel : BaseViewModel
{
	#region Fields
	/// <summary>
	/// Set by Shell through QueryProperty; its ProviderArtistId is what LoadArtistDetailsAsync
	/// requests and what deletion messages are matched against.
	/// </summary>
	[ObservableProperty]
	private UserArtist _artist;

	/// <summary>
	/// Stays null until the first successful load; the refresh, playlist, menu and change-playlist
	/// paths all read its Artist or Playlist.
	/// </summary>
	[ObservableProperty]
	private FullArtist _fullArtist;

	[ObservableProperty]
	private string _artistImageUrl = string.Empty;

	[ObservableProperty]
	private Playlist _playlist;

	[ObservableProperty]
	private bool _releasesLoading = true;

	[ObservableProperty]
	private bool _upcomingReleasesLoading = true;

	[ObservableProperty]
	private bool _playlistLoading = true;

	[ObservableProperty]
	private string _playlistName;

	[ObservableProperty]
	private string _addedFrom;

	[ObservableProperty]
	private ObservableRangeCollection<ReleaseNotification> _recentReleases = new();

	[ObservableProperty]
	private ObservableRangeCollection<UpcomingReleaseGroupNotification> _upcomingReleases = new();
	#endregion

	#region Constructor
	public ArtistDetailsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation)
		: base(mobileAuthService, mobileAPIService, popupNavigation)
	{
		// Retries only after a failed load, so reconnecting does not reload data that is already
		// shown.
		WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
		{
			if (LoadingDataFailed)
			{
				await LoadArtistDetailsAsync();
			}
		});

		WeakReferenceMessenger.Default.Register<ArtistsDeletedMessage>(this, async (r, m) =>
		{
			// If any deleted id matches this artist, the page pops back one level with "..".
			if (m.ProviderArtistIds.Any(a => a == _artist.ProviderArtistId))
			{
				await Shell.Current.GoToAsync("..");
			}
		});

		WeakReferenceMessenger.Default.Register<RefreshArtistMessage>(this, async (r, m) =>
		{
			if (m.ProviderArtistId == _fullArtist.Artist.ProviderArtistId)
			{
				await LoadArtistDetailsAsync();
			}
		});

		WeakReferenceMessenger.Default.Register<PlaylistChangedMessage>(this, async (r, m) =>
		{
			// Both the filter type and the artist id must match, so changes for other filters or
			// artists are ignored; the reload runs before the snackbar so the new playlist name is
			// already shown.
			if (m.PlaylistFilter.PlaylistFilterType == (int)PlaylistFilterTypes.Artist && m.PlaylistFilter.ProviderArtistId == _fullArtist.Artist.ProviderArtistId)
			{
				await LoadArtistDetailsAsync();
				await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
			}
		});

	}
	#endregion

	#region Commands
	[RelayCommand]
	private async Task LoadArtistDetailsAsync()
	{
		// Cleared first so a retry starts from a clean state; the null branch and the catch set it
		// again on failure.
		LoadingDataFailed = false;
		IsBusy = true;

		ReleasesLoading = true;
		PlaylistLoading = true;

		try
		{
			FullArtist = await _mobileAPIService.GetFullArtistAsync(Artist.ProviderArtistId);

			if (FullArtist != null)
			{
				// Bound properties and collections are replaced on the UI dispatcher.
				await Application.Current.Dispatcher.DispatchAsync(async () =>
				{
					// Added-by-user takes priority over follows; for example, an artist that was
					// not added by the user and is not followed is labelled as coming from liked
					// songs.
					if (FullArtist.Artist.AddedByUser)
					{
						AddedFrom = UIResources.ArtistAddedByUser;
					}
					else if (!FullArtist.Artist.Follows)
					{
						AddedFrom = UIResources.ArtistAddedFromLikedSongs;
					}
					else
					{
						AddedFrom = UIResources.ArtistAddedFromFollowedArtists;
					}

					ArtistImageUrl = FullArtist.Image?.Url;

					// A null or empty list leaves the existing collection in place instead of
					// clearing it.
					if(FullArtist.RecentReleases != null && FullArtist.RecentReleases.Count > 0)
					{
						RecentReleases = new(FullArtist.RecentReleases);
					}

					ReleasesLoading = false;

					if (FullArtist.UpcomingReleases != null && FullArtist.UpcomingReleases.Count > 0)
					{
						UpcomingReleases = new(FullArtist.UpcomingReleases);
					}

					UpcomingReleasesLoading = false;

					PlaylistName = FullArtist.Playlist?.Name;
					PlaylistLoading = false;
				});
			}
			else
			{
				LoadingDataFailed = true;
				// Records offline state so that the error snackbar below is skipped when there is
				// no connection.
				IsOffline = !_networkConnectivityHelper.IsInternetConnected;
			}
		}
		catch (Exception)
		{
			LoadingDataFailed = true;
			IsOffline = !_networkConnectivityHelper.IsInternetConnected;
		}

		if (LoadingDataFailed && !IsOffline)
		{
			await SnackbarHelper.ShowSnackbar(valraNix.Models.SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
		}

		IsBusy = false;
	}

	[RelayCommand]
	private async Task DisplayMenuAsync()
	{
		// The popup receives the loaded FullArtist, so it relies on a prior successful load.
		var viewModel = new ViewModels.Popups.ArtistDetailsMenuViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, _fullArtist);
		var popupPage = new Views.Popups.ArtistDetailsMenuPopup(viewModel);
		await _popupNavigation.PushAsync(popupPage);
	}

	[RelayCommand]
	private async Task DisplayChangePlaylistAsync()
	{
		// The filter ties the playlist choice to this artist, and the constructor matches the
		// resulting PlaylistChangedMessage on the same type and ProviderArtistId.
		var request = new ChangePlaylistRequest
		{
			PlaylistFilter = new PlaylistFilter()
			{
				FKId = _fullArtist.Artist.UserArtistId,
				PlaylistFilterType = (int)PlaylistFilterTypes.Artist,
				DisplayName = _fullArtist.Artist.Name,
				ProviderArtistId = _fullArtist.Artist.ProviderArtistId
			},
			CurrentPlaylist = _fullArtist.Playlist
		};

		var viewModel = new ViewModels.Popups.ChangePlaylistViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, request);
		var popupPage = new Views.Popups.ChangePlaylistPopup(viewModel);
		await _popupNavigation.PushAsync(popupPage);
	}

	[RelayCommand]
	private async Task NavigateToReleaseAsync(ReleaseNotification releaseNotification)
	{
		// The keys reuse the ReleaseNotification property names as the query parameter names
		// passed with the release details route.
		var route = new Dictionary<string, object>
				{
					{ nameof(ReleaseNotification.ReleaseId), releaseNotification.ReleaseId },
					{ nameof(ReleaseNotification.DateSent), releaseNotification.DateSent },
					{ nameof(ReleaseNotification.Playlist), releaseNotification.Playlist },
				};

		await Shell.Current.GoToAsync(nameof(Views.ReleaseDetailsPage), route);
	}

	[RelayCommand]
	private async Task PlayOnSpotifyAsync(ReleaseNotification releaseNotification)
	{
		try
		{
			// Tries the Spotify app scheme first; if OpenAsync returns false or throws, the same
			// album id is opened as a web link.
			Uri uri = new Uri($"spotify://album/{releaseNotification.Release.ProviderReleaseId}");
			if (!await Launcher.Default.OpenAsync(uri))
			{
				await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{releaseNotification.Release.ProviderReleaseId}"));
			}
		}
		catch (Exception)
		{
			await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{releaseNotification.Release.ProviderReleaseId}"));
		}
	}

	[RelayCommand]
	private async Task NavigateToUpcomingReleaseAsync(UpcomingReleaseGroupNotification release)
	{
		var route = new Dictionary<string, object>
		{
			{ "Release", release }
		};
	}

	[RelayCommand]
	private async Task AnimateArtistImageAsync(View image)
	{
		// Waits one second, then fades the image to full opacity over 500 ms, so the fade is only
		// visible if the view starts the image below full opacity.
		await Task.Delay(1000);
		await image.FadeTo(1, 500);
	}
	#endregion
}
