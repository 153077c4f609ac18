using CommunityToolkit.Mvvm.Input;

namespace valraNix.ViewModels
{
    public partial class AppShellViewModel
    {
        [RelayCommand]
        private async Task Logout()
        {
            SecureStorage.Default.Remove("apitoken");
            await Shell.Current.GoToAsync("//LoginPage");
        }
    }

    public class AppTabBarViewModel
    {
    }
}
