/*
 * Exposes one command that opens a fixed web address in the system's preferred browser; the
 * constructor only passes its services to the base view model.
 */
using CommunityToolkit.Mvvm.Input;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels;

public partial class FreeTrialEndedViewModel : BaseViewModel
{
    public FreeTrialEndedViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
    }

    /// <summary>
    /// The toolkit generates an asynchronous LaunchWebAppCommand from this method for the view to
    /// bind.
    /// </summary>
    [RelayCommand]
    private async Task LaunchWebAppAsync()
    {
        // Any failure to open the browser is swallowed, so the command never faults.
        try
        {
            Uri uri = new Uri("https://www.webapp.example");
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception)
        {
        }
    }
}
