/*
 * Backs a popup menu of actions for one label within a playlist. Each action command first pops
 * the current popup and then pushes a follow-up popup, so the menu is replaced rather than
 * stacked. Each new view model gets the same auth, API and navigation services plus the label. The
 * change-playlist action also receives a request built from the label and the current playlist.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using CommunityToolkit.Mvvm.Input;
using valraNix.Services;
using valraNix.Views.Popups;
using Mopups.Interfaces;

namespace valraNix.ViewModels.Popups;

public partial class LabelDetailsMenuViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, UserLabel label, Playlist playlist)
    : BaseViewModel(mobileAuthService, mobileAPIService, popupNavigation)
{
    /// <summary>
    /// Observable backing fields; the commands read these fields directly when handing the label or
    /// playlist on to the next popup.
    /// </summary>
    [ObservableProperty]
    private UserLabel _label = label;

    [ObservableProperty]
    private Playlist _playlist = playlist;

    [RelayCommand]
    private async Task DisplayExcludeArtistSearchAsync()
    {
        // Pop before push, so the menu is not left underneath the artist-exclusion popup.
        await _popupNavigation.PopAsync(true);

        ExcludeLabelArtistViewModel popupVM = new(_mobileAuthService, _mobileAPIService, _popupNavigation, _label);

        await _popupNavigation.PushAsync(new ExcludeLabelArtistPopup(popupVM), true);
    }

    [RelayCommand]
    private async Task DisplayChangePlaylistAsync()
    {
        await _popupNavigation.PopAsync(true);

        // The filter identifies the label by its id and marks the filter type as Label. It carries
        // the label's name and name-match type, and the current playlist travels with it so the
        // next view model knows what is being changed.
        ChangePlaylistRequest playlistReq = new()
        {
            PlaylistFilter = new()
            {
                FKId = _label.UserLabelId,
                PlaylistFilterType = (int)rennozo.Models.Enums.PlaylistFilterTypes.Label,
                DisplayName = _label.Name,
                NameMatchType = _label.NameMatchType
            },

            CurrentPlaylist = _playlist
        };

        ChangePlaylistViewModel popupVM = new(_mobileAuthService, _mobileAPIService, _popupNavigation, playlistReq);

        await _popupNavigation.PushAsync(new ChangePlaylistPopup(popupVM), true);
    }

    [RelayCommand]
    private async Task DisplayEditCustomSearchAsync()
    {
        await _popupNavigation.PopAsync(true);

        CustomLabelSearchViewModel popupVM = new(_mobileAuthService, _mobileAPIService, _popupNavigation, _label, null);

        await _popupNavigation.PushAsync(new CustomLabelSearchPopup(popupVM), true);
    }

    [RelayCommand]
    private async Task DisplayDeleteLabelAsync()
    {
        await _popupNavigation.PopAsync(true);

        DeleteLabelViewModel popupVM = new(_mobileAuthService, _mobileAPIService, _popupNavigation, _label);

        await _popupNavigation.PushAsync(new DeleteLabelPopup(popupVM), true);
    }

    [RelayCommand]
    private async Task CloseAsync()
    {
        // Only dismisses the menu; no other popup is opened.
        await _popupNavigation.PopAsync(true);
    }
}
