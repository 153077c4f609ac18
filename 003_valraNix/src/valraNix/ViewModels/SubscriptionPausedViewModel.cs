/*
 * Backs the paused-subscription page with one command that opens the web app in the system's
 * preferred browser; any exception while building the URI or launching is caught, so the command
 * does not throw.
 */
using CommunityToolkit.Mvvm.Input;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels;

public partial class SubscriptionPausedViewModel : BaseViewModel
{
    public SubscriptionPausedViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation)
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
    }

    [RelayCommand]
    private async Task LaunchWebAppAsync()
    {
        try
        {
            var uri = new Uri("https://www.rennozo.example");

            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception ex)
        {
            // ignored
        }
    }
}
