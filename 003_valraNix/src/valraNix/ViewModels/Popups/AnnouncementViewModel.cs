/*
 * Backs a popup whose single command, CancelCommand, closes it by popping the top popup from the
 * shared popup navigation.
 */
using CommunityToolkit.Mvvm.Input;
using valraNix.Services;
using Mopups.Interfaces;
using Mopups.Services;

namespace valraNix.ViewModels.Popups
{
	public partial class AnnouncementViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
		IPopupNavigation popupNavigation) : BaseViewModel(mobileAuthService, mobileAPIService, popupNavigation)
	{

		[RelayCommand]
		private async Task CancelAsync()
		{
			await _popupNavigation.PopAsync();
		}
	}
}
