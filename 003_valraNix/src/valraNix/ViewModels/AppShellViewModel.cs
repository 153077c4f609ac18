/*
 * Provides a logout command that signs the user out, then resets Shell navigation to the login
 * page.
 */
using CommunityToolkit.Mvvm.Input;
using rennozo.Models.Helpers;
using valraNix.Services;

namespace valraNix.ViewModels
{
    public partial class AppShellViewModel
    {
        [RelayCommand]
        private async Task Logout()
        {
            ServiceHelper.GetService<MobileAuthService>().Logout();
            // The leading "//" makes this an absolute route, so the navigation stack is replaced
            // rather than pushed onto.
            await Shell.Current.GoToAsync("//LoginPage");
        }
    }

    public class AppTabBarViewModel
    {
    }
}
