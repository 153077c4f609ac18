/*
 * Backs a popup menu for one artist, holding the artist given at construction. Each of its three
 * commands first pops the current popup, then either stops there or pushes a delete or
 * change-playlist popup built from that artist's data.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using rennozo.Models.Artists;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;
using requests = rennozo.Models.Requests;

namespace valraNix.ViewModels.Popups
{
	public partial class ArtistDetailsMenuViewModel : BaseViewModel
	{
		[ObservableProperty]
		private FullArtist _fullArtist;

		public ArtistDetailsMenuViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
			IPopupNavigation popupNavigation, FullArtist fullArtist)
			: base(mobileAuthService, mobileAPIService, popupNavigation)
		{
			_fullArtist = fullArtist;
		}

		[RelayCommand]
		private async Task DisplayDeleteArtistAsync()
		{
			await _popupNavigation.PopAsync();
			// The delete popup takes a collection, so the single artist is wrapped in a
			// one-element list.
			var list = new ObservableCollection<rennozo.Models.Entities.UserArtist>() { _fullArtist.Artist };
			await _popupNavigation.PushAsync(new DeleteArtistsPopup(
				new DeleteArtistsViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, list, false)));
		}
		[RelayCommand]
		private async Task DisplayChangePlaylistAsync()
		{
			await _popupNavigation.PopAsync();
			// The filter is of the Artist type and keyed by the artist's UserArtistId. The
			// artist's current playlist travels with it in the request.
			var changePlaylistRequest = new requests.ChangePlaylistRequest()
			{
				PlaylistFilter = new rennozo.Models.Entities.PlaylistFilter()
				{
					FKId = _fullArtist.Artist.UserArtistId,
					PlaylistFilterType = (int)rennozo.Models.Enums.PlaylistFilterTypes.Artist,
					DisplayName = _fullArtist.Artist.Name,
					ProviderArtistId = _fullArtist.Artist.ProviderArtistId
				},
				CurrentPlaylist = _fullArtist.Playlist
			};
			await _popupNavigation.PushAsync(new ChangePlaylistPopup(new ChangePlaylistViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation,
				changePlaylistRequest)));
		}

		[RelayCommand]
		private async Task CloseAsync()
		{
			// Only pops, so the menu closes without opening another popup.
			await _popupNavigation.PopAsync();
		}
	}
}
