/*
 * Loads the user's config from the mobile API, lists the Windows time zone ids the converter can
 * resolve, sorted by base UTC offset, and saves the chosen zone back. Load and submit run as relay
 * commands, guarded by IsBusy and FormSubmitted. EnableSubmit is recomputed on every selection
 * change, so submit only proceeds when a config is loaded and the pick differs from its saved
 * zone. A ConnectivityReturnedMessage retries the load only after a failed one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;
using System.Collections.ObjectModel;
using TimeZoneConverter;

namespace valraNix.ViewModels;

public partial class SettingsViewModel : BaseViewModel
{
    /// <summary>
    /// Null until a load succeeds; submit changes and sends this same instance.
    /// </summary>
    private UserConfig _userConfig;

    [ObservableProperty]
    private ObservableCollection<TimeZoneOption> _timeZoneOptions = new ObservableCollection<TimeZoneOption>();

    [ObservableProperty]
    private TimeZoneOption _selectedTimeZoneOption;

    partial void OnSelectedTimeZoneOptionChanged(TimeZoneOption value)
    {
        // Clearing the selection, or picking the zone already saved, disables submit.
        EnableSubmit = _userConfig is not null && value is not null && value.Id != _userConfig.TimeZone;
    }

    public SettingsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // The handler does nothing unless the last load failed, so regaining the connection never
        // reloads good data.
        WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await LoadSettingsAsync();
            }
        });
    }

    [RelayCommand]
    private async Task LoadSettingsAsync()
    {
        // Drops overlapping loads; IsBusy is cleared at the end on every path because exceptions
        // are caught.
        if (IsBusy) return;

        LoadingDataFailed = false;
        IsBusy = true;

        try
        {
            _userConfig = await _mobileAPIService.GetUserConfig();

            if (_userConfig is null)
            {
                LoadingDataFailed = true;
                // Marks offline failures so the error snackbar below is skipped for them.
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }
            else
            {
                // Time zones are held by their Windows ids, as set up saves them
                var timeZones = new List<(string Id, TimeZoneInfo TimeZone)>();
                foreach (var id in TZConvert.KnownWindowsTimeZoneIds)
                {
                    // Ids the converter cannot map are left out of the list.
                    if (TZConvert.TryGetTimeZoneInfo(id, out TimeZoneInfo? timeZone)) timeZones.Add((id, timeZone));
                }

                TimeZoneOptions = new ObservableCollection<TimeZoneOption>(timeZones.OrderBy(o => o.TimeZone.BaseUtcOffset)
                    .Select(s => new TimeZoneOption { Id = s.Id, DisplayName = s.TimeZone.DisplayName }));

                // If the saved zone is not in the list, the selection stays null and submit stays
                // disabled.
                SelectedTimeZoneOption = TimeZoneOptions.FirstOrDefault(f => f.Id == _userConfig.TimeZone);
            }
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

        IsBusy = false;
    }

    [RelayCommand]
    private async Task SubmitSettingsAsync()
    {
        if (!EnableSubmit || FormSubmitted) return;

        FormSubmitted = true;

        try
        {
            // SelectedTimeZoneOption is non-null here because EnableSubmit was checked above.
            _userConfig.TimeZone = SelectedTimeZoneOption.Id;

            var response = await _mobileAPIService.UpdateUserConfig(_userConfig);

            if (response is null)
            {
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
            else
            {
                // The config already holds the new zone, so submit turns on again only when a
                // different zone is picked.
                EnableSubmit = false;
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Success, UIResources.SettingsSavedSuccessMessage);
            }
        }
        catch (Exception)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        // Reset after success, failure or exception alike, so the form can be submitted again.
        FormSubmitted = false;
    }
}
