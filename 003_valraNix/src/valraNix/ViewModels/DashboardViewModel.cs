/*
 * Drives the home dashboard. It loads a user-stats snapshot, either the copy cached on the
 * authenticated user or a fresh one from the API, and copies its lists into observable collections
 * the view binds to. LoadHomeStatsAsync is the central path, reached from commands, UILoaded and a
 * messenger handler; it is guarded by IsBusy, so overlapping calls return early. After loading, it
 * checks subscription state, may redirect to an account page, and then shows one-time popups whose
 * display is remembered in SecureStorage. The other handlers and commands refresh lists or
 * navigate through Shell routes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Releases;
using rennozo.Models.Resources;
using rennozo.Models.Users;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.Views.Popups;
using Microsoft.Extensions.Configuration;
using Mopups.Interfaces;
using Mopups.Pages;

namespace valraNix.ViewModels;

[QueryProperty(nameof(FreeTrialCreated), "FreeTrialCreated")]
[QueryProperty(nameof(NewUser), "NewUser")]
[QueryProperty(nameof(V1User), "V1User")]
[QueryProperty(nameof(StatsData), "StatsData")]
public partial class DashboardViewModel : BaseViewModel
{
    /// <summary>
    /// These bound lists are replaced wholesale by LoadHomeStatsAsync and CheckAndReloadLists
    /// rather than edited in place.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<ReleaseListItem> _latestReleases = new();

    [ObservableProperty]
    private ObservableRangeCollection<UpcomingReleaseGroupNotification> _upcomingReleases = new();

    [ObservableProperty]
    private ObservableRangeCollection<UpcomingReleaseGroupNotification> _latestUpcomingReleases = new();

    [ObservableProperty]
    private ObservableRangeCollection<UserArtist> _latestArtistsAdded = new();

    [ObservableProperty]
    private UserHomeStats _statsData;

    /// <summary>
    /// Current stats snapshot; null means nothing has loaded yet, which FirstLoadAsync and
    /// LoadHomeStatsAsync test to decide whether to wait, load, or reuse the copy cached on the
    /// user.
    /// </summary>
    [ObservableProperty]
    private UserHomeStats _stats;

    [ObservableProperty]
    private bool _onFreeTrial;

    [ObservableProperty]
    private bool _freeTrialCreated;

    [ObservableProperty]
    private bool _freeTrialEnded;

    [ObservableProperty]
    private bool _subscriptionOverdue;

    [ObservableProperty]
    private bool _subscriptionPaused;

    [ObservableProperty]
    private bool _newUser;

    [ObservableProperty]
    private bool _v1User;

    [ObservableProperty]
    private bool _multiplePlaylistsUpdated;

    [ObservableProperty]
    private Playlist _playlistUpdated = new();

    [ObservableProperty]
    private bool _playlistsUpdatedVisible;

    [ObservableProperty]
    private string _playlistsUpdatedText;

    public DashboardViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // WeakReferenceMessenger holds these registrations weakly, so they do not keep the view
        // model alive. Because LoadHomeStatsAsync returns early while IsBusy is set, a deletion
        // arriving mid-load still shows its snackbar but skips the reload.
        WeakReferenceMessenger.Default.Register<ArtistsDeletedMessage>(this, async (r, m) =>
        {
            await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);

            await LoadHomeStatsAsync();            
        });

        // Reloads releases on a background thread and only afterwards broadcasts
        // RefreshReleasesMessage, so receivers act on the new data rather than the old.
        WeakReferenceMessenger.Default.Register<ReloadReleasesFromAPIMessage>(this, async (r, m) =>
        {
            await Task.Run(async () =>
            {
                await LoadReleasesDataAsync();
            });

            WeakReferenceMessenger.Default.Send(new RefreshReleasesMessage());
        });

        // A lighter refresh than LoadHomeStatsAsync: it ignores IsBusy and the subscription
        // checks, and rebuilds only the lists whose first item changed.
        WeakReferenceMessenger.Default.Register<RefreshHomeStatsMessage>(this, async (r, m) =>
        {
            await Task.Run(async () =>
            {
                try
                {
                    Stats = await _mobileAPIService.GetUserStats();

                    if (Stats != null)
                    {
                        CheckAndReloadLists();
                    }                    
                }
                catch (Exception)
                {
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }
            });
        });
    }

    [RelayCommand]
    private async Task RefreshHomeStatsAsync()
    {
        // Clears the pull-to-refresh flag first, then relies on the IsBusy guard inside
        // LoadHomeStatsAsync to drop repeated refreshes.
        IsRefreshing = false;
        await LoadHomeStatsAsync();
    }

    [RelayCommand]
    private async Task FirstLoadAsync()
    {
        // Loads only while Stats is still null; once set, returning to the page keeps the existing
        // lists. The 500 ms delay comes before the load starts.
        if (Stats == null)
        {
            await Task.Delay(500);

            await LoadHomeStatsAsync();
        }        
    }

    [RelayCommand]
    private async Task ShowSpinnerAsync()
    {
        // Because LoadHomeStatsAsync returns when IsBusy is true, any load requested during this
        // 500 ms window is skipped, not queued.
        IsBusy = true;

        await Task.Delay(500);

        IsBusy = false;
    }

    /// <summary>
    /// Public, non-command entry point for the view; it goes through the same busy guard as the
    /// commands.
    /// </summary>
    public async Task UILoaded()
	{
		await LoadHomeStatsAsync();
	}

    [RelayCommand]
    private async Task LoadHomeStatsAsync()
    {
        // Guards against overlapping loads; every later exit path must reset IsBusy, or all future
        // loads would return here immediately.
        if (IsBusy)
        {
            return;
        }

        IsBusy = true;

		// A user still being set up is sent to an absolute route, which replaces the Shell stack,
		// before any stats are read.
		if (_mobileAuthService.AuthenticatedUser.SetUpInProgress)
		{
			await Shell.Current.GoToAsync("//SetUpInProgressPage");
			IsBusy = false;
			return;
		}

        if (Stats == null)
        {
            await Task.Delay(100);
        }

		LoadingDataFailed = false;

        // The stats cached on the authenticated user are reused only for the first load; once
        // Stats is set, every later call fetches fresh data from the API.
        if (Stats == null && _mobileAuthService.AuthenticatedUser.HomeStatsLoaded && _mobileAuthService.AuthenticatedUser.HomeStats != null)
        {
            Stats = _mobileAuthService.AuthenticatedUser.HomeStats;
        }
        else
        {
            // The API call runs on a thread-pool thread; a failure leaves Stats at its previous
            // value, sets LoadingDataFailed and records offline state. The error snackbar appears
            // only when the device is still online.
            await Task.Run(async () =>
            {
                try
                {
                    Stats = await _mobileAPIService.GetUserStats();
                }
                catch (Exception)
                {
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }

                if (LoadingDataFailed && !IsOffline)
                {
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                }
            });
        }

        if (Stats != null)
        {
			// The collections are rebuilt on the UI dispatcher because the stats may have been
			// fetched on a background thread.
			await App.Current.Dispatcher.DispatchAsync(async () =>
            {
                LatestReleases = new ObservableRangeCollection<ReleaseListItem>(Stats.LatestReleaseListItems);
                UpcomingReleases = new ObservableRangeCollection<UpcomingReleaseGroupNotification>(Stats.UpcomingReleases);
                LatestUpcomingReleases = new ObservableRangeCollection<UpcomingReleaseGroupNotification>(Stats.LatestUpcomingReleaseNotifications);
                LatestArtistsAdded = new ObservableRangeCollection<UserArtist>(Stats.LatestArtistsAdded);                
            });
        }

		// Flags are reset first so a state from an earlier load does not linger. Precedence runs
		// paused, then a past_due status, then a trial that ended without a subscription, so at
		// most one flag ends up set.
		SubscriptionPaused = SubscriptionOverdue = FreeTrialEnded = false;

		if (_mobileAuthService.AuthenticatedUser.SubscriptionPaused)
		{
			SubscriptionPaused = true;
        }
        else if (!string.IsNullOrEmpty(_mobileAuthService.AuthenticatedUser.SubscriptionStatus) && _mobileAuthService.AuthenticatedUser.SubscriptionStatus == "past_due")
        {
            SubscriptionOverdue = true;
        }
        else if (_mobileAuthService.AuthenticatedUser.FreeTrialEnded && !_mobileAuthService.AuthenticatedUser.Subscribed)
		{
			FreeTrialEnded = true;
		}

		if (SubscriptionPaused || FreeTrialEnded)
		{
			IsBusy = false;
			// Overdue users stay on the dashboard with only a flag set. Paused users, and users
			// whose trial ended, are redirected: with a trial ended, HasSubscribed true goes to
			// NoSubscriptionPage and false goes to FreeTrialEndedPage. IsBusy is cleared before
			// leaving so later loads are not blocked.
			await Shell.Current.GoToAsync(SubscriptionPaused ? "//SubscriptionPausedPage" : _mobileAuthService.AuthenticatedUser.HasSubscribed ? "//NoSubscriptionPage" : "//FreeTrialEndedPage");
			return;
		}

		OnFreeTrial = _mobileAuthService.AuthenticatedUser.OnFreeTrial;

		IsBusy = false;

		if (!SubscriptionPaused)
		{
			if (OnFreeTrial || FreeTrialEnded)
			{
				await DisplayFreeTrialPopupAsync();
			}
		}

		// The announcement is shown once per device: its key is stored as "true" after the popup
		// is pushed, and any non-empty stored value skips it.
		string popupDisplayed = await SecureStorage.Default.GetAsync("popupdisplayed-announcement-3.05");

		if (string.IsNullOrEmpty(popupDisplayed))
		{
			await _popupNavigation.PushAsync(new AnnouncementPopup(new ViewModels.Popups.AnnouncementViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation)));
			await SecureStorage.Default.SetAsync("popupdisplayed-announcement-3.05", "true");
		}
	}

    /// <summary>
    /// Compares only the first item ID of each list with the fetched stats. Example: shown first
    /// ReleaseId 42, fetched 57, so LatestReleases is rebuilt; two empty lists compare null with
    /// null and are left alone. UpcomingReleases is rebuilt together with LatestUpcomingReleases,
    /// based on the latter's first item.
    /// </summary>
    private void CheckAndReloadLists()
    {
        if (LatestReleases.FirstOrDefault()?.ReleaseId != Stats.LatestReleaseListItems.FirstOrDefault()?.ReleaseId)
        {
            LatestReleases = new ObservableRangeCollection<ReleaseListItem>(Stats.LatestReleaseListItems);
        }
        if (LatestUpcomingReleases.FirstOrDefault()?.UpcomingReleaseGroupId != Stats.LatestUpcomingReleaseNotifications.FirstOrDefault()?.UpcomingReleaseGroupId)
        {
            UpcomingReleases = new ObservableRangeCollection<UpcomingReleaseGroupNotification>(Stats.UpcomingReleases);
            LatestUpcomingReleases = new ObservableRangeCollection<UpcomingReleaseGroupNotification>(Stats.LatestUpcomingReleaseNotifications);                
        }
        if (LatestArtistsAdded.FirstOrDefault()?.UserArtistId != Stats.LatestArtistsAdded.FirstOrDefault()?.UserArtistId)
        {
            LatestArtistsAdded = new ObservableRangeCollection<UserArtist>(Stats.LatestArtistsAdded);
        }        
    }

    [RelayCommand]
    private async Task GetAuthStateAsync()
    {
        var user = _mobileAuthService.AuthenticatedUser;
    }

    [RelayCommand]
    private async Task TogglePlaylistUpdatedVisibleAsync()
    {
        PlaylistsUpdatedVisible = !PlaylistsUpdatedVisible;
    }

    [RelayCommand]
    private async Task NavigateToReleasesAsync()
    {
        // Relative route, pushed onto the current Shell stack so back navigation returns here,
        // unlike the absolute // routes used for the account redirects.
        await Shell.Current.GoToAsync("ReleasesPage");
    }

    [RelayCommand]
    private async Task NavigateToReleaseAsync(ReleaseListItem releaseListItem)
    {
        // The detail page always receives a Playlist; when the release has no PlaylistId, it gets
        // a default, empty one.
        var playlist = new Playlist();

        if (releaseListItem.PlaylistId != null)
        {
            playlist.PlaylistId = (int)releaseListItem.PlaylistId!;
            playlist.Default = releaseListItem.PlaylistDefault;
            playlist.Name = releaseListItem.PlaylistName;
            playlist.ProviderPlaylistId = releaseListItem.PlaylistProviderId;
        }

        Dictionary<string, object> routeParams = new()
        {
            { "ReleaseId", releaseListItem.ReleaseId },
            { "DateSent", releaseListItem.DateSent },
            { "Playlist", playlist }            
        };

        await Shell.Current.GoToAsync("ReleaseDetailsPage", routeParams);
    }

    [RelayCommand]
    private async Task NavigateToUpcomingReleasesAsync()
    {
        await Shell.Current.GoToAsync("UpcomingReleasesPage");
    }

    [RelayCommand]
    private async Task NavigateToArtistsAsync()
    {
        await Shell.Current.GoToAsync("ArtistsPage");
    }

    [RelayCommand]
    private async Task NavigateToArtistAsync(UserArtist artist)
    {
        Dictionary<string, object> routeParams = new()
        {
            { "Artist", artist }
        };

        await Shell.Current.GoToAsync("ArtistDetailsPage", routeParams);
    }

    [RelayCommand]
    private async Task NavigateToPlaylistAsync(Playlist playlist)
    {
        Dictionary<string, object> routeParams = new()
        {
            { "PlaylistId", playlist.PlaylistId }
        };

        await Shell.Current.GoToAsync("PlaylistDetailsPage", routeParams);
    }

    [RelayCommand]
    private async Task NavigateToSettingsAsync()
    {
        await Shell.Current.GoToAsync("SettingsPage");
    }

    [RelayCommand]
    private async Task NavigateToAccountDetailsAsync()
    {
        await Shell.Current.GoToAsync("AccountDetailsPage");
    }

    [RelayCommand]
    private async Task NavigateToLatestUpcomingReleasesAsync()
    {
        // Same page as NavigateToUpcomingReleasesAsync, but with an OrderBy query parameter set to
        // DateAdded.
        Dictionary<string, object> routeParams = new()
        {
            { "OrderBy", "DateAdded" }
        };

        await Shell.Current.GoToAsync("UpcomingReleasesPage", routeParams);
    }

    [RelayCommand]
    private async Task PlayOnSpotifyAsync(ReleaseListItem releaseListItem)
    {
        try
        {
            // Tries the app URI scheme first; when OpenAsync returns false, meaning nothing
            // handled it, it falls back to the web player URL for the same album ID.
            var uri = new Uri(@$"spotify://album/{releaseListItem.ProviderReleaseId}");
            if (!await Launcher.Default.OpenAsync(uri))
            {
                await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{releaseListItem.ProviderReleaseId}"));
            }
        }
        catch (Exception)
        {
            // Invalid, so just default to trying to open in a browser / web player
            await Launcher.Default.OpenAsync(new Uri($"https://open.spotify.com/album/{releaseListItem.ProviderReleaseId}"));
        }
    }

    [RelayCommand]
    private async Task DisplayFreeTrialPopupAsync()
    {
        // FreeTrialCreated comes from the navigation query; showing the welcome popup also marks
        // the free-trial popup as shown, so the two are not stacked.
        if (FreeTrialCreated)
        {
            string welcomeDisplayed = await SecureStorage.Default.GetAsync("popupdisplayed-welcome");

            if (string.IsNullOrEmpty(welcomeDisplayed))
            {
                await _popupNavigation.PushAsync(new WelcomePopup(new ViewModels.Popups.WelcomeViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, V1User)));
                await SecureStorage.Default.SetAsync("popupdisplayed-welcome", "true");
                await SecureStorage.Default.SetAsync("popupdisplayed-freetrial", "true");
            }
        }

        string freeTrialDisplayed = await SecureStorage.Default.GetAsync("popupdisplayed-freetrial");

        // Whole days between today's UTC date and the trial end date; for example, an end on the
        // 10th with today the 7th gives 3.
        var daysLeft = (_mobileAuthService.AuthenticatedUser.FreeTrialEndDate.Date - DateTime.UtcNow.Date).Days;

        // With 5 or more days left, the intro popup is shown once. Otherwise, 1 to 3 days shows
        // the warning once, and 0 days shows it under a separate key, so a user who saw the
        // earlier warning still sees it on the last day. Popup failures in the warning branch are
        // swallowed.
        if (freeTrialDisplayed == null && daysLeft > 4)
        {
            await _popupNavigation.PushAsync(new FreeTrialPopup(new ViewModels.Popups.FreeTrialViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, FreeTrialCreated)));
            await SecureStorage.Default.SetAsync("popupdisplayed-freetrial", "true");
        }
        else
        {
            try
            {
                if (daysLeft > 0 && daysLeft < 4)
                {
                    string freeTrialWarningDisplayed = await SecureStorage.Default.GetAsync("popupdisplayed-freetrialwarning");

                    if (freeTrialWarningDisplayed == null)
                    {
                        await _popupNavigation.PushAsync(new FreeTrialWarningPopup(new ViewModels.Popups.FreeTrialViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, false)));
                        await SecureStorage.Default.SetAsync("popupdisplayed-freetrialwarning", "true");
                    }
                }
                else if (daysLeft == 0)
                {
                    string freeTrialWarningTodayDisplayed = await SecureStorage.Default.GetAsync("popupdisplayed-freetrialwarningtoday");

                    if (freeTrialWarningTodayDisplayed == null)
                    {
                        await _popupNavigation.PushAsync(new FreeTrialWarningPopup(new ViewModels.Popups.FreeTrialViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, false)));
                        await SecureStorage.Default.SetAsync("popupdisplayed-freetrialwarningtoday", "true");
                    }
                }
            }
            catch (Exception)
            {
            }            
        }
    }

    [RelayCommand]
    private async Task InitialLoadAsync()
    {
        // Only waits 500 ms; it loads nothing itself.
        await Task.Delay(500);
    }
}
