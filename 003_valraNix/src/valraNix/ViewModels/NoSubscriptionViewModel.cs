/*
 * Backs the page shown to users without a subscription; its one command opens the web app in the
 * system browser and ignores any failure to launch it.
 */
using CommunityToolkit.Mvvm.Input;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels
{
    public partial class NoSubscriptionViewModel : BaseViewModel
    {
        public NoSubscriptionViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
        }

        [RelayCommand]
        private async Task LaunchWebAppAsync()
        {
            try
            {
                // The address is fixed here rather than read from configuration as the login view
                // model does.
                Uri uri = new("https://www.mobileapp.example");
                await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
    }
}
