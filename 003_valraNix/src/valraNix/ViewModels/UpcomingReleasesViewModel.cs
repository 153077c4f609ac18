/*
 * Loads the user's upcoming release groups from the API service and shows them in an observable
 * collection that the view can sort by release date or by date added. A load runs when a refresh
 * or connectivity message arrives or when the RefreshData query flag turns true. The last fetched
 * list is kept in a field, so changing the sort order reorders it locally without calling the
 * service again. IsBusy is shared by loading and sorting, so a call that arrives while either one
 * is running is dropped, not queued.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Pagination;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels;

[QueryProperty(nameof(RefreshData), nameof(RefreshData))]
[QueryProperty(nameof(OrderBy), nameof(OrderBy))]
public partial class UpcomingReleasesViewModel : BaseViewModel
{
    [ObservableProperty]
    private ObservableRangeCollection<UpcomingReleaseGroupNotification> _releaseGroups = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OrderByReleaseDate))]
    [NotifyPropertyChangedFor(nameof(OrderByDateAdded))]
    private string _orderBy = "ReleaseDate";

    /// <summary>
    /// Any value other than "DateAdded" counts as release-date order, so both "ReleaseDate" and an
    /// unknown string give true here; this check is case-sensitive.
    /// </summary>
    public bool OrderByReleaseDate => OrderBy != "DateAdded";
    public bool OrderByDateAdded => OrderBy == "DateAdded";

    [ObservableProperty]
    private bool _refreshData;

    /// <summary>
    /// Holds the last list fetched; ToggleOrderByAsync sorts this list and does nothing while it is
    /// null.
    /// </summary>
    private List<UpcomingReleaseGroupNotification> _releases;

    public UpcomingReleasesViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Retries only when the previous load failed, so a reconnect does not reload data that
        // already loaded.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) => {
            if (LoadingDataFailed)
            {
                await LoadUpcomingReleasesAsync();
            }
        });

        WeakReferenceMessenger.Default.Register<RefreshUpcomingReleasesMessage>(this, async (r, m) => {
            await LoadUpcomingReleasesAsync();
        });
    }

    partial void OnRefreshDataChanging(bool oldValue, bool newValue)
    {
        // Only a change from false to true starts a refresh, so setting the flag to true again
        // while it is already true does nothing.
        if (oldValue == false && newValue)
        {
            RefreshUpcomingReleasesDataAsync();
        }
    }

    [RelayCommand]
    private async Task RefreshUpcomingReleasesDataAsync()
    {
        IsRefreshing = false;

        await LoadUpcomingReleasesAsync();

        // Runs after the reload finishes, so the home statistics refresh after this list does.
        WeakReferenceMessenger.Default.Send(new RefreshHomeStatsMessage());
    }

    [RelayCommand]
    private async Task LoadUpcomingReleasesAsync()
    {
        // A load that arrives during another load or sort returns at once and is not retried.
        if (IsBusy)
        {
            return;
        }

        LoadingDataFailed = false;
        IsBusy = true;

        await Task.Delay(100);

        try
        {
            var request = new GetUserUpcomingReleasesRequest
            {
                PagingRequest = new PagingRequest
                {
                    OrderBy = OrderBy
                }
            };

            await Task.Run(async () => {
                _releases = await _mobileAPIService.GetUpcomingReleasesAsync(request);
            });

            if (_releases != null)
            {
                // The collection is replaced on the UI thread because the fetch ran on a pool
                // thread.
                await Application.Current!.Dispatcher.DispatchAsync(async () => {
                    ReleaseGroups = new ObservableRangeCollection<UpcomingReleaseGroupNotification>(_releases);
                });
            }
            else
            {
                // A null result counts as a failure, and IsOffline records whether the internet
                // was missing.
                LoadingDataFailed = true;
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }
        }
        catch (Exception ex)
        {
            LoadingDataFailed = true;
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }

        // The error snackbar appears only for failures while online, because an offline failure is
        // retried when the connectivity message arrives.
        if (LoadingDataFailed && !IsOffline)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        IsBusy = false;
    }

    [RelayCommand]
    private async Task ToggleOrderByAsync(string orderBy)
    {
        if (IsBusy || OrderBy == orderBy || _releases is null)
        {
            return;
        }

        IsBusy = true;

        await Task.Delay(10);

        OrderBy = orderBy;

        // This comparison ignores case, so "DateAdded" sorts by newest DateSent first; any other
        // value sorts by earliest FirstReleaseDate.
        if (orderBy.ToLower() == "dateadded")
        {
            ReleaseGroups.ReplaceRange(_releases.OrderByDescending(o => o.DateSent.Value));
        }
        else
        {
            ReleaseGroups.ReplaceRange(
                _releases.OrderBy(o => o.UpcomingReleaseGroup.FirstReleaseDate));
        }

        IsBusy = false;
    }

    [RelayCommand]
    private async Task NavigateToUpcomingReleaseAsync(UpcomingReleaseGroupNotification release)
    {
        var parameters = new Dictionary<string, object>()
        {
            {"Release", release}
        };
    }
}
