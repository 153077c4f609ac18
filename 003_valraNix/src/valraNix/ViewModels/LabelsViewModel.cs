/*
 * Drives a labels screen: it keeps the user's full label list, a search-filtered copy bound to the
 * view, and a separate list of labels taken from releases. LoadLabelsAsync fills these, first from
 * navigation-supplied LabelsData if present, otherwise from the API. Messages registered in the
 * constructor reload the lists after connectivity returns, a refresh or an update, or prune one
 * label after a deletion. Reloads triggered by messages set _loadFromAPI so the API is used. The
 * remaining commands navigate to label details or open add-label popups.
 */
using rennozo.Models;
using rennozo.Models.Entities;
using rennozo.Models.Labels;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using valraNix.ViewModels.Popups;
using valraNix.Views.Popups;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels;


[QueryProperty(nameof(LabelsData), nameof(LabelsData))]
public partial class LabelsViewModel : BaseViewModel
{

    [ObservableProperty]
    private ObservableCollection<UserLabel> _filteredLabels = new();
    [ObservableProperty]
    private List<UserLabel> _labelsData;
    public string SearchTerm
    {
        get => _searchTerm;
        set
        {
            _searchTerm = value;
            // Rebuilds the filtered list from the full _userLabels on each change, matching a
            // trimmed, case-insensitive substring, so " rec " matches a label named "Records".
            FilteredLabels = new ObservableCollection<UserLabel>(_userLabels.Where(w => w.Name.Contains(_searchTerm.Trim(), StringComparison.InvariantCultureIgnoreCase)));
        }
    }
    private string _searchTerm = string.Empty;
    private List<UserLabel> _userLabels = new();
    [ObservableProperty]
    private ObservableCollection<LabelWithArtists> _labelsFromReleases = new();
    [ObservableProperty]
    private bool _labelsFromReleasesLoading = true;
    /// <summary>
    /// When true, LoadLabelsAsync ignores LabelsData and calls the API; message handlers set it
    /// only around their own reload.
    /// </summary>
    private bool _loadFromAPI = false;

    public LabelsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Only retries if the previous load ended in failure.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await LoadLabelsAsync();
            }
        });
        WeakReferenceMessenger.Default.Register<LabelDeletedMessage>(this, async (r, m) =>
        {
            await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            await RemoveLabelFromListAsync(m.UserLabelId);
        });
        WeakReferenceMessenger.Default.Register<RefreshLabelsMessage>(this, async (r, m) =>
        {
            _loadFromAPI = true;
            // A refresh message may carry no text, in which case no snackbar is shown.
            if (!string.IsNullOrEmpty(m.SnackbarMessage))
            {
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            }
            await LoadLabelsAsync();
            _loadFromAPI = false;
        });
        WeakReferenceMessenger.Default.Register<LabelUpdatedMessage>(this, async (r, m) =>
        {
            _loadFromAPI = true;
            await LoadLabelsAsync();
            _loadFromAPI = false;
        });
    }

    [RelayCommand]
    private async Task LoadLabelsAsync()
    {
        // A load already running makes this call return immediately, so a reload requested
        // mid-load is skipped rather than queued.
        if (IsBusy)
            return;

        LoadingDataFailed = false;
        IsBusy = true;
        LabelsFromReleasesLoading = true;

        FilteredLabels = ClearCollection(FilteredLabels);
        List<UserLabel> userLabels = new();
        try
        {
            if (LabelsData is not null && !_loadFromAPI)
            {
                userLabels = LabelsData;
                // LabelsData is consumed once and cleared, so every later load goes to the API.
                LabelsData = null;
            }
            else
            {
                userLabels = await _mobileAPIService.GetUserLabelsAsync();
                // A null result counts as a failure; IsOffline records whether it coincided with
                // lost connectivity.
                if (userLabels is null)
                {
                    LoadingDataFailed = true;
                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;
                }
            }

            if (userLabels is not null)
            {
                // Reapplies the current search term so the filter persists across reloads.
                userLabels.Where(w => w.Name.Contains(_searchTerm.Trim(), StringComparison.InvariantCultureIgnoreCase)).ToList().ForEach(FilteredLabels.Add);
                _userLabels = userLabels;
            }

            LabelsFromReleases = ClearCollection(LabelsFromReleases);
            // Release labels are fetched even if the user labels failed, and are skipped if this
            // returns null.
            var labelsFromReleases = await _mobileAPIService.GetLabelsFromReleasesAsync();
            if (labelsFromReleases is not null)
            {
                labelsFromReleases.ForEach(LabelsFromReleases.Add);
            }
        }
        catch (Exception ex)
        {
            LoadingDataFailed = true;
            IsOffline = !_networkConnectivityHelper.IsInternetConnected;
        }
        // Offline failures get no error snackbar, leaving IsOffline to reflect the state.
        if (LoadingDataFailed && !IsOffline)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }
        LabelsFromReleasesLoading = false;
        IsBusy = false;
    }

    [RelayCommand]
    private async Task RemoveLabelFromListAsync(int userLabelId)
    {
        await Application.Current.Dispatcher.DispatchAsync(async () =>
        {
            // Removes the id from all three lists so the deleted label can't reappear through
            // filtering or LabelsData; the work runs on the UI dispatcher because FilteredLabels
            // is bound to the view.
            LabelsData?.Remove(LabelsData.Where(w => w.UserLabelId == userLabelId).FirstOrDefault());
            _userLabels.RemoveAll(w => w.UserLabelId == userLabelId);
            FilteredLabels.Remove(FilteredLabels.Where(w => w.UserLabelId == userLabelId).FirstOrDefault());
        });
    }

    [RelayCommand]
    private async Task NavigateToLabelAsync(UserLabel label)
    {
        var navigationParameter = new Dictionary<string, object>
        {
            ["Label"] = label
        };
        // The details page receives the label under the "Label" key.
        await Shell.Current.GoToAsync("LabelDetailsPage", navigationParameter);
    }

    [RelayCommand]
    private async Task DisplayAddCustomLabelSearchPopupAsync()
    {
        // Passes the current release-labels collection instance to the popup's view model.
        await _popupNavigation.PushAsync(new CustomLabelSearchPopup(new CustomLabelSearchViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, null, _labelsFromReleases)));
    }

    [RelayCommand]
    private async Task DisplayAddLabelSearchPopupAsync(LabelWithArtists label)
    {
        // Opens the add popup for the chosen release label, passing its name.
        await _popupNavigation.PushAsync(new AddLabelSearchPopup(new AddLabelSearchViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, label.Name, 0)));
    }
}
