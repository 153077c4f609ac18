/*
 * Backs a menu popup with two commands: one closes the popup and then opens the deleted-artists
 * page, the other only closes it.
 */
using CommunityToolkit.Mvvm.Input;
using valraNix.Services;
using Mopups.Interfaces;
using Mopups.Services;

namespace valraNix.ViewModels.Popups
{
	public partial class ArtistsMenuViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
		IPopupNavigation popupNavigation) : BaseViewModel(mobileAuthService, mobileAPIService, popupNavigation)
	{
		[RelayCommand]
		private async Task DisplayDeletedArtistsAsync()
		{
			await _popupNavigation.PopAsync();
			// Runs only after the popup is popped, and navigates by the page type's name as the
			// Shell route.
			await Shell.Current.GoToAsync(nameof(Views.DeletedArtistsPage));
		}
		
		[RelayCommand]
		private async Task CloseAsync()
		{
			await _popupNavigation.PopAsync();
		}
	}
}
