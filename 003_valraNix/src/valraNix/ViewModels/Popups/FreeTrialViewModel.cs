/*
 * Prepares the free-trial popup's state once, in the constructor, from the signed-in user's trial
 * end date compared with today's UTC date; its commands then either close the popup or open the
 * web app in the system browser.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using valraNix.Services;
using Mopups.Interfaces;
using rennozo.Models.Helpers;
using Microsoft.Maui.ApplicationModel;

namespace valraNix.ViewModels.Popups;

public partial class FreeTrialViewModel : BaseViewModel
{
    [ObservableProperty]
    private bool _freeTrialCreated;

    [ObservableProperty]
    private string _daysLeftOnFreeTrialDisplay;

    [ObservableProperty]
    private string _daysLeftOnFreeTrialDisplayHeading;

    [ObservableProperty]
    private bool _freeTrialWarning;

    [ObservableProperty]
    private bool _endsToday;

    [ObservableProperty]
    private bool _ended;

    public FreeTrialViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, bool freeTrialCreated)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        _freeTrialCreated = freeTrialCreated;

        // Both sides are reduced to dates, so Days counts whole calendar days: with the trial
        // ending on the 10th and today the 8th it gives 2, and with it ending on the 7th it gives
        // -1.
        int daysLeft = (_mobileAuthService.AuthenticatedUser.FreeTrialEndDate.Date - DateTime.UtcNow.Date).Days;

        // From 1 to 3 days only the warning is set; 0 also sets EndsToday, a negative count also
        // sets Ended, and 4 or more sets nothing.
        if (daysLeft < 4)
        {
            _freeTrialWarning = true;

            if (daysLeft == 0)
            {
                _endsToday = true;
            }
            else if (daysLeft < 0)
            {
                _ended = true;
            }
        }

        DaysLeftOnFreeTrialDisplayHeading = DateToStringHelper.GetDays(_mobileAuthService.AuthenticatedUser.FreeTrialEndDate.Date, DateTime.UtcNow.Date, false);
        // Lowercased copy of the heading, so the heading must be set first.
        DaysLeftOnFreeTrialDisplay = DaysLeftOnFreeTrialDisplayHeading.ToLower();
    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }

    [RelayCommand]
    private async Task LaunchWebAppAsync()
    {
        try
        {
            Uri uri = new("https://www.webapp.example");

            await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception)
        {
        }
    }
}
