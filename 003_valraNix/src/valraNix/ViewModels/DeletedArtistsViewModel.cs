using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Artists;
using rennozo.Models.Collections;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;

namespace valraNix.ViewModels;

public partial class DeletedArtistsViewModel : BaseViewModel
{
    /// <summary>
    /// Holds the last fetched inactive artists. PopulateList reads it, so it must be assigned
    /// before that runs.
    /// </summary>
    IEnumerable<rennozo.Models.Entities.UserArtist> _artists;

    [ObservableProperty]
    ObservableRangeCollection<SelectableUserArtist> _filteredArtists = new ObservableRangeCollection<SelectableUserArtist>();

    [ObservableProperty]
    rennozo.Models.Pagination.PagedResults<rennozo.Models.Entities.UserArtist> _artistsData;

    [ObservableProperty]
    ArtistsFilter _filter = new ArtistsFilter();

    [ObservableProperty]
    bool _itemsSelected;

    [ObservableProperty]
    string _itemsSelectedHeading = string.Empty;

    public DeletedArtistsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        //Register the message receiver for when connectivity is restored. This message receiver will respond when an instance
        //of the ConnectivityReturnedMessage is sent from somewhere in the app.

        //This allows us to respond to the connectivity changed event without having to create an explicit dependency on
        //this class. i.e. the _networkConnectivityHelper class can be instantiated in potentially any class/viewmodel, and
        //when it receives a change of connectivity, can send a ConnectivityReturnedMessage to any class that has registered
        //itself to receive messages of this type eg. this class.

        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await LoadArtistsAsync();
            }
        });

        // Shows the sender's snackbar, then reloads so the list reflects the change.
        WeakReferenceMessenger.Default.Register<ArtistAddedMessage>(this, async (r, m) =>
        {
            await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            await LoadArtistsAsync();
        });
    }

    /// <summary>
    /// IsBusy prevents overlapping loads. ItemsSelected is cleared because the rebuilt list holds
    /// fresh, unselected wrappers.
    /// </summary>
    [RelayCommand]
    private async Task LoadArtistsAsync()
    {
        if (IsBusy)
        {
            return;
        }

        //Hide the prompt to reload data (if exists)
        LoadingDataFailed = false;

        //Clear the selection flag
        ItemsSelected = false;

        //Set the busy flag
        IsBusy = true;

        //This fixes an issue with the ActivityIndicator not showing in some situations
        await Task.Delay(100);

        try
        {
            await Task.Run(async () =>
            {
                //Load user artists
                _artists = await _mobileAPIService.GetInactiveUserArtists();

                if (_artists != null)
                {
                    // A fresh collection is created on the UI dispatcher before PopulateList fills
                    // it, so old items never mix with new ones.
                    await Application.Current.Dispatcher.DispatchAsync(async () =>
                    {
                        //If the call was successful, create a new collection
                        FilteredArtists = new();

                        PopulateList();
                    });
                }
                else
                {
                    //Display the prompt to reload data
                    LoadingDataFailed = true;

                    //Override the message if we are not connected to the internet
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }
            });
        }
        catch (Exception)
        {
            //Display the prompt to reload data
            LoadingDataFailed = true;

            //Display the offline prompt instead of the GenericError message if we are not connected to the internet
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }

        //Display generic snackbar error if loading data failed and it wasn't due to a lost connection
        if (LoadingDataFailed == true && IsOffline == false)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        //Clear the busy flag
        IsBusy = false;
    }

    /// <summary>
    /// Wraps each artist so it can carry a Selected flag. All wrappers are added in one AddRange
    /// with the Add action instead of one notification per item.
    /// </summary>
    void PopulateList()
    {
        List<SelectableUserArtist> selectableArtists = new List<SelectableUserArtist>();

        foreach (var item in _artists)
        {
            selectableArtists.Add(new SelectableUserArtist(item));
        }

        FilteredArtists.AddRange(selectableArtists, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
    }

    [RelayCommand]
    private async Task ItemSelectedAsync(SelectableUserArtist artist)
    {
        // Toggles the tapped artist, then recomputes the flag and heading from the whole list. For
        // example, 3 selected formats ListItemsSelected with 3.
        artist.Selected = !artist.Selected;

        ItemsSelected = FilteredArtists.Any(x => x.Selected);

        ItemsSelectedHeading = string.Format(UIResources.ListItemsSelected, FilteredArtists.Where(w => w.Selected).Count());
    }

    [RelayCommand]
    private async Task ClearSelectionAsync()
    {
        // Only the selected wrappers are touched. Their flags are cleared individually because the
        // items stay in the list.
        foreach (var artist in FilteredArtists.Where(w => w.Selected))
        {
            artist.Selected = false;
        }

        ItemsSelected = false;
    }

    [RelayCommand]
    private async Task DisplayReactivateArtistsAsync()
    {
        // Unwraps the selected items into plain UserArtist objects for the popup. The selection
        // itself is left unchanged here.
        var artists = new ObservableCollection<rennozo.Models.Entities.UserArtist>();

        foreach (var artist in FilteredArtists.Where(w => w.Selected))
        {
            artists.Add(artist.ReturnUserArtist());
        }

        await _popupNavigation.PushAsync(new ReactivateArtistsPopup(new valraNix.ViewModels.Popups.ReactivateArtistsViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, artists)), true);
    }
}
