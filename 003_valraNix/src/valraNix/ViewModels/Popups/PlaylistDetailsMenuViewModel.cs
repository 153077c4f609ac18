/*
 * Backs a popup menu of actions for one playlist. Each action closes this menu and then opens a
 * follow-up popup, whose view model gets this menu's auth, API and popup-navigation services plus
 * the same playlist. Adding filters and deleting are refused for the default playlist, while
 * editing and recreating are always allowed. Closing first and then pushing means the new popup
 * replaces the menu instead of stacking above it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using rennozo.Models.Enums;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Models;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;

namespace valraNix.ViewModels.Popups;

public partial class PlaylistDetailsMenuViewModel : BaseViewModel
{
    [ObservableProperty]
    PlaylistWithStatus _playlist;

    public PlaylistDetailsMenuViewModel(
            MobileAuthService       mobileAuthService,
            MobileAPIService        mobileAPIService,
            IPopupNavigation        popupNavigation,
            PlaylistWithStatus      playlist)
                : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Assigning the backing field instead of the generated Playlist property raises no change
        // notification, which is harmless because nothing is bound yet during construction.
        _playlist = playlist;
    }

    [RelayCommand]
    async Task DisplayEditPlaylistAsync()
    {
        // Removes this menu from the popup stack before the edit form is shown, so cancelling the
        // form returns to the page and not to the menu.
        await _popupNavigation.PopAsync();

        await _popupNavigation.PushAsync(new PlaylistFormPopup(
                new PlaylistFormViewModel(
                        _mobileAuthService,
                        _mobileAPIService,
                        _popupNavigation,
                        _playlist
                    )
            ));
    }

    [RelayCommand]
    async Task DisplayAddArtistFilterAsync()
    {
        // A default playlist cannot take filters, so the command returns without closing the menu
        // and the user stays on it.
        if (_playlist.Default)
            return;

        await _popupNavigation.PopAsync();

        // The artist, label and genre commands differ only in the PlaylistFilterTypes value passed
        // here, which tells the shared filter popup what kind of filter to add.
        await _popupNavigation.PushAsync(new AddPlaylistFilterPopup(
                new AddPlaylistFilterViewModel(
                        _mobileAuthService,
                        _mobileAPIService,
                        _popupNavigation,
                        _playlist,
                        PlaylistFilterTypes.Artist
                    )
            ));
    }

    [RelayCommand]
    async Task DisplayAddLabelFilterAsync()
    {
        if (_playlist.Default)
            return;

        await _popupNavigation.PopAsync();

        await _popupNavigation.PushAsync(new AddPlaylistFilterPopup(
                new AddPlaylistFilterViewModel(
                        _mobileAuthService,
                        _mobileAPIService,
                        _popupNavigation,
                        _playlist,
                        PlaylistFilterTypes.Label
                    )
            ));
    }

    [RelayCommand]
    async Task DisplayAddGenreFiltersAsync()
    {
        if (_playlist.Default)
            return;

        await _popupNavigation.PopAsync();

        await _popupNavigation.PushAsync(new AddPlaylistFilterPopup(
                new AddPlaylistFilterViewModel(
                        _mobileAuthService,
                        _mobileAPIService,
                        _popupNavigation,
                        _playlist,
                        PlaylistFilterTypes.Genre
                    )
            ));
    }

    [RelayCommand]
    async Task DisplayDeletePlaylistAsync()
    {
        // Deletion is blocked for the default playlist by the same silent early return as the
        // filter commands.
        if (_playlist.Default)
            return;

        await _popupNavigation.PopAsync();

        await _popupNavigation.PushAsync(new DeletePlaylistPopup(
                new DeletePlaylistViewModel(
                        _mobileAuthService,
                        _mobileAPIService,
                        _popupNavigation,
                        _playlist
                    )
            ));
    }

    /// <summary>
    /// Unlike delete and the filter commands, recreate has no default-playlist check.
    /// </summary>
    [RelayCommand]
    async Task DisplayRecreatePlaylistAsync()
    {
        await _popupNavigation.PopAsync();

        await _popupNavigation.PushAsync(new RecreatePlaylistPopup(
                new RecreatePlaylistViewModel(
                        _mobileAuthService,
                        _mobileAPIService,
                        _popupNavigation,
                        _playlist
                    )
            ));
    }

    [RelayCommand]
    async Task CloseAsync()
    {
        // Only closes the menu and opens nothing after it.
        await _popupNavigation.PopAsync();
    }
}
