/*
 * Exposes one Info object to an informational popup, with a command that closes the popup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;

namespace valraNix.ViewModels.Popups;

public partial class InfoViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, Info info)
    : BaseViewModel(mobileAuthService, mobileAPIService, popupNavigation)
{
    /// <summary>
    /// Seeded from the constructor argument; setting Info later notifies the bound view.
    /// </summary>
    [ObservableProperty]
    private Info _info = info;

    [RelayCommand]
    private async Task CloseAsync()
    {
        await _popupNavigation.PopAsync(true);
    }
}
