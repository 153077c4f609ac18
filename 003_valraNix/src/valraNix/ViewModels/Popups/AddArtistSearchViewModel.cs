/*
 * Lets a user search for an artist, select one result and add it through the API service, then
 * broadcasts messages so other parts of the app refresh. SearchResults is shared state: the search
 * command fills it, the selection command marks at most one entry, and the add command reads the
 * selected entry. The usual order of calls is enter a term, run SearchForArtistAsync, pick a
 * result with ResultSelectedAsync, then AddArtistAsync or CancelAsync. IsBusy and FormSubmitted
 * stop a second search or add from starting while one is running. Failures in search or add close
 * the popup and show a generic error snackbar.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Artists;
using rennozo.Models.Resources;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.Helpers;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels.Popups
{
    public partial class AddArtistSearchViewModel : BaseViewModel
    {
        private string _searchTerm = string.Empty;

        /// <summary>
        /// Written by hand so that emptying a non-empty term resets the results. For example, going
        /// from "abc" to "" clears the list, while going from "" to "a" only stores the value.
        /// </summary>
        public string SearchTerm
        {
            get
            {
                return _searchTerm;
            }
            set
            {
                if (_searchTerm.Length > 0 && value.Length == 0)
                {
                    //clear the search results if the search term is emptied

                    _searchTerm = value;

                    // The reset runs on a background task, so the setter returns without waiting
                    // for it.
                    Task.Run(async () =>
                    {
                        await ResetSearchAsync();
                    });
                }
                else
                {
                    _searchTerm = value;
                }
            }
        }

        [ObservableProperty]
        string _artistName;

        [ObservableProperty]
        bool _noMatchesFound;

        [ObservableProperty]
        ObservableCollection<SelectableSearchArtist> _searchResults = new ObservableCollection<SelectableSearchArtist>();

        public AddArtistSearchViewModel(MobileAuthService mobileAuthService,
            MobileAPIService mobileAPIService,
            IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
        }

        [RelayCommand]
        private async Task AddArtistAsync()
        {
            if(FormSubmitted)
            {
                return;
            }

            FormSubmitted = true;

            // Only the first selected entry is used, and ResultSelectedAsync keeps at most one
            // entry selected.
            var selectedArtist = _searchResults.Where(w => w.Selected).FirstOrDefault();

            // With nothing selected, submit is turned off and the guard is released so the user
            // can pick a result and try again.
            if (selectedArtist == null)
            {
                EnableSubmit = false;
                FormSubmitted = false;
                return;
            }

            try
            {
                //add the artist
                var result = await _mobileAPIService.AddArtist(selectedArtist);

                // A null result is handled as a failure, the same way as an exception.
                if (result != null)
                {
                    // The message carries the snackbar text and type so that a receiver can show
                    // the snackbar after this popup has closed.
                    WeakReferenceMessenger.Default.Send(new ArtistAddedViaSearchMessage()
                        {
                            ProviderArtistId = selectedArtist.ProviderArtistId,
                            SnackbarMessage = UIResources.AddArtistSuccessMessage,
                            SnackbarMessageType = SnackbarMessageType.Success
                        });

                    // Releases are reloaded only when the add reports new releases. A count of 3
                    // triggers a reload and 0 does not, while home stats are refreshed in both
                    // cases.
                    if (result.NewReleaseCount > 0)
                    {
                        WeakReferenceMessenger.Default.Send(new ReloadReleasesFromAPIMessage());
                    }

                    WeakReferenceMessenger.Default.Send(new RefreshHomeStatsMessage());

                    //close the popup, send the snackbar so it appears on the home page
                    await _popupNavigation.PopAsync(true);
                }
                else
                {
                    //close the popup, show the snackbar
                    await _popupNavigation.PopAsync(true);
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                }
            }
            catch (Exception e)
            {
                //close the popup, show the snackbar
                await _popupNavigation.PopAsync(true);
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }

            // Cleared after both the success and the failure paths so the command can run again.
            FormSubmitted = false;
        }

        [RelayCommand]
        private async Task SearchForArtistAsync(View searchBar)
        {
            // A search that arrives while another is running is dropped.
            if (IsBusy)
            {
                return;
            }

            if(DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // The focus change is queued on the main thread because it acts on the view.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    //Workaround to fix issue with ClearButtonVisibility on iOS when control is loaded for the first time
                    //https://github.com/dotnet/maui/issues/15793
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        ((IView)searchBar).IsFocused = true;
                        searchBar.Unfocus();
                    }
                });
            }

            IsBusy = true;
            EnableSubmit = false;
            await Task.Delay(100);

            //try to get the results
            try
            {
                // The term is trimmed first, so "  abc " is sent as "abc".
                var results = await _mobileAPIService.SearchArtists(_searchTerm.Trim());

                if (results != null)
                {
                    // The list is cleared and refilled inside the main-thread callback.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        SearchResults = this.ClearCollection(SearchResults);
                        // NoMatchesFound is based on the full response, while only the first five
                        // results are listed. For example, 8 results show 5 entries and leave
                        // NoMatchesFound false.
                        NoMatchesFound = !results.Any();

                        //should just take the first five results as a sanity check
                        foreach (var r in results.Take(5))
                        {
                            //determine if the item is selectable
                            var addedResult = new SelectableSearchArtist(r);

                            // An artist the user already has, and has not deleted, is shown
                            // disabled with an "already exists" message. The exception is when
                            // DbDisabled is true; a null DbDisabled still leads to the entry being
                            // disabled.
                            if (addedResult.UserArtist && !addedResult.DeleteFlag)
                            {
                                if (addedResult.DbDisabled != true)
                                {
                                    addedResult.Disabled = true;

                                    addedResult.DisabledMessage = UIResources.AddArtistAlreadyExists;
                                }
                            }

                            SearchResults.Add(addedResult);
                        }
                    });
                }
                else
                {
                    // A null response counts as a failed load, and IsOffline records whether there
                    // was no internet connection.
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }
            }
            catch (Exception e)
            {
                LoadingDataFailed = true;
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }

            // Either kind of failure closes the popup before the error snackbar is shown.
            if (LoadingDataFailed)
            {
                await _popupNavigation.PopAsync(true);
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }

            IsBusy = false;
        }

        private async Task ResetSearchAsync()
        {
            // Clearing NoMatchesFound here keeps a no-matches state from remaining after the term
            // is blanked.
            SearchResults = this.ClearCollection(SearchResults);
            NoMatchesFound = false;
            EnableSubmit = false;
        }

        [RelayCommand]
        private async Task ResultSelectedAsync(SelectableSearchArtist artist)
        {
            // Disabled entries, such as artists that were already added, ignore taps.
            if (artist == null || artist.Disabled)
            {
                return;
            }

            // Every other entry is deselected before the tapped one is toggled. Tapping the
            // selected entry a second time deselects it, which sets EnableSubmit to false.
            foreach (var item in SearchResults.Where(w => w.ProviderArtistId != artist.ProviderArtistId).ToList())
            {
                item.Selected = false;//only allow one item at a time to be selected
            }

            artist.Selected = !artist.Selected;
            EnableSubmit = SearchResults.Any(a => a.Selected);
        }

        [RelayCommand]
        private async Task CancelAsync()
        {
            // Closes the popup and changes no other state.
            await _popupNavigation.PopAsync(true);
        }
    }
}
