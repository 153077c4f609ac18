/*
 * Backs the popup where a user asks for their account to be deleted. The constructor takes the
 * email and confirmation text from the given account and flags deletion as disabled for subscribed
 * accounts. The comment validator gates submission by comment length. The submit command sends a
 * request with the email, reason, comment and device platform, then closes the popup. Success is
 * announced through a messenger broadcast, and failure through an error snackbar shown here.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using CommunityToolkit.Maui.Views;
using System.Threading.Tasks;
using System.Security.Policy;
using rennozo.Models.Users;
using rennozo.Models.Resources;

namespace valraNix.ViewModels.Popups;

public partial class DeleteAccountViewModel : BaseViewModel
{
    private string _emailAddress;

    public DeleteAccountViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, UserAccount userAccount) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // The email is captured here, so the confirmation text and the request both use the
        // address the account had when the popup was built.
        _confirmationText2 = string.Format(UIResources.UserDeletionRequestConfirmationText2, userAccount.Email);
        _emailAddress = userAccount.Email;
      
        // A null Subscribed counts as not subscribed; only an explicit true sets DeletionDisabled.
        if (userAccount.Subscribed.GetValueOrDefault())
            DeletionDisabled = true;
    }

    #region Observable Properties

    [ObservableProperty]
    private string _confirmationText2;

    [ObservableProperty]
    private string _reason;

    [ObservableProperty]
    private string _comment;

    [ObservableProperty]
    private bool _validationError;

    [ObservableProperty]
    private bool _deletionDisabled;

    #endregion

    #region Relay Commands

    [RelayCommand]
    private async Task CreateUserDeletionRequestAsync()
    {
        // FormSubmitted stops a second tap from starting a parallel request while one is running;
        // it is cleared after the try block so the form can be submitted again.
        if (FormSubmitted)
            return;

        FormSubmitted = true;

        try
        {
            UserDeletionRequest request = new UserDeletionRequest
            {
                Email = _emailAddress,
                Reason = _reason,
                Comment = _comment,
                Platform = DeviceInfo.Platform.ToString(),
            };

            var result = await _mobileAPIService.CreateUserDeletionRequestAsync(request);
            if (result)
            {
                // Success feedback travels inside the message as snackbar text and type, and is
                // sent before the popup closes.
                WeakReferenceMessenger.Default.Send<DeletionRequestCreatedMessage>(new DeletionRequestCreatedMessage
                {
                    SnackbarMessage = UIResources.UserDeletionRequestCreatedSuccessMessage,
                    SnackbarMessageType = SnackbarMessageType.Success,
                });

                await _popupNavigation.PopAsync(true);
            }
            else
            {
                // On failure the popup is closed first, then the error snackbar is shown.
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
    private async Task ValidateCommentAsync()
    {
        // Example: an empty comment gives EnableSubmit false and no error, 120 characters enables
        // submit, and 501 characters disables submit and sets ValidationError.
        EnableSubmit = Comment.Length > 0 && Comment.Length <= 500;
        ValidationError = Comment.Length > 500;

    }


    [RelayCommand]
    private async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }

    #endregion
}
