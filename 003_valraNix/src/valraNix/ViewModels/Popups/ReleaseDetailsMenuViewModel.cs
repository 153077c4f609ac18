/*
 * Backs a popup menu for one release: it holds the release and a delete heading chosen from how
 * many artists the release has. The commands are generated by the relay-command attribute. The
 * share, delete and close commands first pop this menu through the shared popup navigation. Share
 * and delete then build the next view model from the same services and push its popup. Playback
 * opens the release in Spotify.
 */
using rennozo.Models.Entities;
using rennozo.Models.Helpers;
using rennozo.Models.Releases;
using valraNix.Services;
using valraNix.Views.Popups;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Mopups.Interfaces;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Extensions.Configuration;
using rennozo.Models.Resources;

namespace valraNix.ViewModels.Popups;

public partial class ReleaseDetailsMenuViewModel : BaseViewModel
{   
    [ObservableProperty]
    private FullRelease _fullRelease;

    [ObservableProperty]
    private string _deleteArtistsText = string.Empty;

    #region Constructor

    public ReleaseDetailsMenuViewModel(
        MobileAuthService mobileAuthService,
        MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation,
        FullRelease fullRelease) 
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        _fullRelease = fullRelease;

        // A null release leaves DeleteArtistsText empty; otherwise exactly one artist picks the
        // singular heading, and two or more pick the plural heading.
        if (_fullRelease != null)
        {
            if (_fullRelease.Artists.Count == 1)
            {
                _deleteArtistsText = UIResources.DeleteArtistHeading;
            }
            else
            {
                _deleteArtistsText = UIResources.DeleteArtistsHeading;
            }
        }
    }

    #endregion

    #region Commands

    [RelayCommand]
    private async Task PlayOnSpotifyAsync()
    {
        try
        {
            // The app link is tried first; if OpenAsync returns false or anything throws, the web
            // album page for the same ProviderReleaseId is opened instead.
            var uri = new Uri("spotify://album/" + _fullRelease.Release.ProviderReleaseId);

            if (!await Launcher.Default.OpenAsync(uri))
            {
                await Launcher.Default.OpenAsync(new Uri("https://open.spotify.com/album/" + _fullRelease.Release.ProviderReleaseId));
            }
        }
        catch (Exception)
        {
            await Launcher.Default.OpenAsync(new Uri("https://open.spotify.com/album/" + _fullRelease.Release.ProviderReleaseId));
        }
    }

    [RelayCommand]
    private async Task DisplayShareReleaseAsync()
    {
        // Popping before pushing makes the share popup replace this menu rather than stack on top
        // of it.
        await _popupNavigation.PopAsync(true);

        var configuration = ServiceHelper.GetService<IConfiguration>();

        var shareReleaseViewModel = new ShareReleaseViewModel(
            _mobileAuthService,
            _mobileAPIService,
            _popupNavigation,
            configuration,
            _fullRelease.Release.ProviderReleaseId);

        var shareReleasePopup = new ShareReleasePopup(shareReleaseViewModel);

        await _popupNavigation.PushAsync(shareReleasePopup);
    }
    
    [RelayCommand]
    private async Task DisplayDeleteArtistsAsync()
    {
        await _popupNavigation.PopAsync(true);

        // Only artists with a nonzero UserArtistId go to the delete popup; a null release or
        // artist list yields a null collection.
        var userArtists = _fullRelease?.Artists?.Where(w => w.UserArtistId != 0).ToObservableCollection<UserArtist>();

        var deleteArtistsViewModel = new DeleteArtistsViewModel(
            _mobileAuthService,
            _mobileAPIService,
            _popupNavigation,
            userArtists,
            true);

        var deleteArtistsPopup = new DeleteArtistsPopup(deleteArtistsViewModel);

        await _popupNavigation.PushAsync(deleteArtistsPopup);
    }

    [RelayCommand]
    private async Task CloseAsync()
    {
        // Passing true animates the dismissal, matching the other commands.
        await _popupNavigation.PopAsync(true);
    }

    #endregion
}
