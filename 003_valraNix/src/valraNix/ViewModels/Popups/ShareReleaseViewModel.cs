/*
 * Backs a popup that builds a shareable link for a release from the configured web app address.
 * The user can copy the link to the clipboard or dismiss the popup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Configuration;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace valraNix.ViewModels.Popups;

public partial class ShareReleaseViewModel: BaseViewModel
{
    [ObservableProperty]
    [NotNull]
    string shareUrl;

    public ShareReleaseViewModel(
        MobileAuthService mobileAuthService, 
        MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation,
        IConfiguration configuration,
        string providerReleaseId) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // The parts are joined with no separator, so WebAppBaseAddress must end with a slash for
        // "share/" to form a proper path.
        ShareUrl = configuration["WebAppBaseAddress"] + "share/" + providerReleaseId;
    }

    [RelayCommand]
    async Task CopyShareUrlAsync()
    {
        // The copy finishes before the success snackbar confirms it.
        await Clipboard.Default.SetTextAsync(ShareUrl);

        await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Success, UIResources.ShareReleaseSuccessMessage);
    }

    [RelayCommand]
    async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }
}
