/*
 * Backs a confirmation popup for reactivating one or more artists. The constructor takes the
 * artist collection and uses its count to choose singular or plural heading and confirmation text,
 * and hides the list when it holds more than 20 artists. The reactivate command sends each
 * artist's provider ID to the API. On success it broadcasts an ArtistAddedMessage with snackbar
 * text for other views and closes the popup; otherwise it shows an error snackbar and leaves the
 * popup open.
 */
using rennozo.Models;
using rennozo.Models.Entities;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Mopups.Interfaces;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Messaging;

namespace valraNix.ViewModels.Popups;

public partial class ReactivateArtistsViewModel : BaseViewModel
{
    [ObservableProperty]
    private string _headingText;

    [ObservableProperty]
    private string _confirmationText;

    [ObservableProperty]
    private bool _multipleArtists;

    /// <summary>
    /// Inverse of MultipleArtists, read straight from its backing field.
    /// </summary>
    public bool SingleArtist 
    {
        get
        {
            return !_multipleArtists;
        }
    }

    [ObservableProperty]
    private bool _checkbox;

    [ObservableProperty]
    private ObservableCollection<UserArtist> _artists = new ObservableCollection<UserArtist>();

    [ObservableProperty]
    private bool _listArtists = true;

    public ReactivateArtistsViewModel(
        MobileAuthService mobileAuthService, 
        MobileAPIService mobileAPIService, 
        IPopupNavigation popupNavigation, 
        ObservableCollection<UserArtist> artists) 
        : base(mobileAuthService, mobileAPIService, popupNavigation)
    {   
        // With a null collection nothing here runs, so Artists stays the empty default and both
        // texts stay null.
        if (artists != null)
        {
            Artists = artists;

            if (Artists.Count > 1)
            {
                MultipleArtists = true;

                HeadingText = UIResources.ReactivateArtistsHeading;

                // The artist count is passed as the only format argument to the plural
                // confirmation text.
                ConfirmationText = string.Format(UIResources.ReactivateArtistsConfirmationText, Artists.Count);

                // The list is hidden only above 20 artists: 21 hides it, while 20 still shows it.
                if (Artists.Count > 20)
                {
                    ListArtists = false;
                }
            }
            else
            {
                // Reached for one artist and also for an empty collection, which both get the
                // singular wording.
                MultipleArtists = false;

                HeadingText = UIResources.ReactivateArtistHeading;

                ConfirmationText = UIResources.ReactivateArtistConfirmationText;
            }
        }
    }

    #region Commands

    [RelayCommand]
    private async Task ReactivateArtistsAsync()
    {
        FormSubmitted = true;

        try
        {
            // The projection is lazy, so the Count() call below enumerates Artists again.
            var artists = Artists.Select(s => { return s.ProviderArtistId; }).AsEnumerable();

            bool response = await _mobileAPIService.ActivateArtists(artists);

            if (response)
            {
                string message = string.Empty;

                // Exactly one ID selects the singular success text; any other count selects the
                // plural one.
                message = artists.Count() == 1 
                        ? UIResources.ReactivateArtistSuccessMessage 
                        : UIResources.ReactivateArtistsSuccessMessage;

                WeakReferenceMessenger.Default.Send(new ArtistAddedMessage()
                {
                    SnackbarMessage = message,
                    SnackbarMessageType = SnackbarMessageType.Success
                });

                // The popup closes only on success, so after a failure it stays open for another
                // attempt.
                await _popupNavigation.PopAsync(true);
            }
            else
            {
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
        }
        catch (Exception)
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        // Reached after success, a false response or an exception alike, because the catch handles
        // every exception.
        FormSubmitted = false;
    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }

    #endregion
}
