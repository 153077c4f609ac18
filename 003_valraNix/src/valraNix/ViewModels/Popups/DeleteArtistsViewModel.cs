/*
 * Drives the popup that deactivates one or more artists. The constructor reads the DeleteFlag
 * values already set on the passed collection to choose headings and texts, and to decide whether
 * the user may still change the selection. ArtistSelectionChanged keeps ArtistsSelected in step
 * with those flags. The delete command sends only the flagged artists. On success it broadcasts
 * their provider ids, through a release-specific or a general message depending on how the popup
 * was opened; on failure it shows an error snackbar.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels.Popups;

public partial class DeleteArtistsViewModel : BaseViewModel
{
    private bool _fromRelease;

    public DeleteArtistsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, ObservableCollection<UserArtist> artists, bool fromRelease) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        _fromRelease = fromRelease;
        // A null collection leaves the default empty Artists, with selection and listing allowed
        // and no heading text.
        if (artists != null)
        {

            Artists = artists;

            // With several artists, submit availability follows the flags the caller already set;
            // for example, 3 artists with 1 flagged give ArtistsSelected true with selection still
            // allowed.
            if (Artists.Count > 1)
            {
                ArtistsSelected = artists.Any(a =>a.DeleteFlag == true);
                MultipleArtists = true;
                HeadingText = UIResources.DeleteArtistsHeading;
                ConfirmationText = UIResources.DeleteArtistsConfirmationText;
                // When every artist is already flagged, the choice is fixed: selection is switched
                // off and the text states the count. For example, 25 flagged artists give a text
                // formatted with 25 and, being over 20, ListArtists false.
                if (!Artists.Any(a => a.DeleteFlag == false))
                {
                    AllowSelection = false;
                    ConfirmationText = string.Format(UIResources.DeleteArtistsNoSelectionConfirmationText, Artists.Count);

                    if (Artists.Count > 20)
                    {
                        ListArtists = false;
                    }


                }
            }
            else
            {
                // A lone artist is flagged here, so the delete command has exactly one artist to
                // send without any user selection.
                MultipleArtists = false;
                AllowSelection = false;
                ArtistsSelected = true;
                Artists.FirstOrDefault().DeleteFlag = true;
                HeadingText = UIResources.DeleteArtistHeading;
                ConfirmationText = UIResources.DeleteArtistConfirmationText;

            }
        }


    }

    #region Observable Properties

    [ObservableProperty]
    private ObservableCollection<UserArtist> _artists = new ObservableCollection<UserArtist>();

    [ObservableProperty]
    private string _headingText;

    [ObservableProperty]
    private string _confirmationText;

    [ObservableProperty]
    private bool _multipleArtists;

    [ObservableProperty]
    private bool _checkbox;


    [ObservableProperty]
    private bool _artistsSelected;

    [ObservableProperty]
    private bool _allowSelection = true;

    [ObservableProperty]
    private bool _listArtists = true;


    #endregion

    #region Public Properties


    /// <summary>
    /// Reads the backing field directly, so it is the negation of MultipleArtists.
    /// </summary>
    public bool SingleArtist
    {
        get { return !_multipleArtists; }
    }

    #endregion

    #region Relay Commands

    [RelayCommand]
    private async Task DeleteArtistsAsync()
    {
        // Does nothing until at least one artist is flagged.
        if (!ArtistsSelected)
            return;

        FormSubmitted = true;


        // Only flagged artists go into the request, and their count then picks the singular or
        // plural success text.
        try
        {
            //send request
            DeleteArtistsRequest request = new DeleteArtistsRequest
            {
                Artists = Artists.Where(w => w.DeleteFlag == true).ToList()
            };

            var result = await _mobileAPIService.DeactivateArtists(request);
            if (result)
            {
                string successMessage = string.Empty;
                if (request.Artists.Count == 1)
                    successMessage = UIResources.DeleteArtistSuccessMessage;
                else
                    successMessage = UIResources.DeleteArtistsSuccessMessage;


                // Deletions from a release also send RefreshHomeStatsMessage; both message kinds
                // carry the deleted ProviderArtistIds and the success snackbar.
                if (_fromRelease)
                {
                    var message = new ArtistsDeletedFromReleaseMessage
                    {
                        ProviderArtistIds = request.Artists.Select(s => s.ProviderArtistId).ToList(),
                        SnackbarMessage = successMessage,
                        SnackbarMessageType = SnackbarMessageType.Success,
                    };

                    WeakReferenceMessenger.Default.Send<ArtistsDeletedFromReleaseMessage>(message);

                    WeakReferenceMessenger.Default.Send<RefreshHomeStatsMessage>(new RefreshHomeStatsMessage() { });
                }
                else
                {
                    WeakReferenceMessenger.Default.Send<ArtistsDeletedMessage>(new ArtistsDeletedMessage
                    {
                        ProviderArtistIds = request.Artists.Select(s => s.ProviderArtistId).ToList(),
                        SnackbarMessage = successMessage,
                        SnackbarMessageType = SnackbarMessageType.Success,
                    });
                }

               
                await _popupNavigation.PopAsync(true);
            }
            else
            {
                // Failure and exception paths close the popup before showing the error snackbar.
                await _popupNavigation.PopAsync(true);
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }
        }
        catch (Exception ex)
        {
            await _popupNavigation.PopAsync(true);
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
        }

        FormSubmitted = false;

    }

    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }


    #endregion

    /// <summary>
    /// Recomputes ArtistsSelected from the current DeleteFlag values; in this class nothing else
    /// updates it after construction, so it must run after a flag changes for the delete command to
    /// see the new state.
    /// </summary>
    public void ArtistSelectionChanged()
    {
        var selected = Artists.Any(a => a.DeleteFlag == true);
        if (selected)
        {
            ArtistsSelected = true;
        }
        else
        {
            ArtistsSelected = false;
        }
    }
}
