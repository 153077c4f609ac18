/*
 * Polls the API every three seconds until account setup finishes, then refreshes the access token,
 * loads home stats and navigates to the dashboard, forwarding the three flags received as query
 * parameters. The constructor sets IsBusy so the page starts out busy.
 */
using System.Timers;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using valraNix.Helpers;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels;

[QueryProperty("FreeTrialCreated", "FreeTrialCreated")]
[QueryProperty("NewUser", "NewUser")]
[QueryProperty("V1User", "V1User")]
public partial class SetUpInProgressViewModel : BaseViewModel
{
    [ObservableProperty]
    private bool _freeTrialCreated;

    [ObservableProperty]
    private bool _newUser;

    [ObservableProperty]
    private bool _v1User;

    public SetUpInProgressViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation)
        : base(mobileAuthService, mobileAPIService, popupNavigation) =>
        IsBusy = true;

    [RelayCommand]
    private async Task CheckSetUpProgressAsync()
    {
        // The first tick arrives three seconds after the command starts, so even a finished setup
        // is detected only after that delay.
        var timer = new PeriodicTimer(TimeSpan.FromSeconds(3));

        // The loop has no other exit condition, so it ends only through the break once setup is
        // done.
        while (await timer.WaitForNextTickAsync())
        {
            var setUpInProgress = await _mobileAPIService.IsUserSetUpInProgressAsync();

            if (!setUpInProgress)
            {
                await _mobileAuthService.GetNewUserAccessTokenAsync(true);

                await LoadHomeStatsDataAsync();

                // Keys match the QueryProperty names, so the dashboard receives the same flags
                // this page was given.
                var parameters = new Dictionary<string, object>
                {
                    { "FreeTrialCreated", FreeTrialCreated },
                    { "NewUser", NewUser },
                    { "V1User", V1User }
                };

                await Shell.Current.GoToAsync("//DashboardPage", parameters);
                break;
            }
        }

        timer?.Dispose();
    }

    private async Task CheckSetUpProgress(object source, ElapsedEventArgs e) =>
        await _mobileAuthService.GetNewUserAccessTokenAsync(true);
}
