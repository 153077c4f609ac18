/*
 * Backs the feedback popup. The message is checked as the user types, then sent together with the
 * user's email through the mobile API service. The popup closes whether or not the send succeeds.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Requests;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace valraNix.ViewModels.Popups;

public partial class SendFeedbackViewModel: BaseViewModel
{
    [ObservableProperty]
    [NotNull]
    string feedbackMsg;

    string _emailAddress;

    [ObservableProperty]
    [NotNull]
    string introText;

    [ObservableProperty]
    bool validationError;

    public SendFeedbackViewModel(
        MobileAuthService mobileAuthService, 
        MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation,
        string emailAddress) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // The intro resource is a format string, and the user's email fills its placeholder.
        IntroText = string.Format(UIResources.SendFeedbackIntro, emailAddress);
        _emailAddress = emailAddress;
    }

    [RelayCommand]
    async Task SendFeedbackAsync()
    {
        // FormSubmitted blocks a second send while one is still in progress. It is cleared after
        // every outcome, including an exception.
        if (FormSubmitted)
            return;

        FormSubmitted = true;

        var request = new FeedbackRequest
        {
            FeedbackMsg = feedbackMsg, 
            UserEmail = _emailAddress
        };

        try
        {
            var success = await _mobileAPIService.SendFeedbackAsync(request);

            if (success)
            {
                // The message is broadcast before the popup closes, so another listener shows the
                // success snackbar.
                WeakReferenceMessenger.Default.Send(new FeedbackSentMessage
                {
                    SnackbarMessage = UIResources.SendFeedbackSuccessMessage,
                    SnackbarMessageType = SnackbarMessageType.Success
                });

                await _popupNavigation.PopAsync(true);
            }
            else
            {
                // On failure, the popup is closed first and the error snackbar is shown
                // afterwards.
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
    async Task ValidateMsgAsync()
    {
        // Sending is allowed only for 1 to 500 characters. For example, an empty message disables
        // submit without an error, and 501 characters disables submit and sets ValidationError.
        EnableSubmit = (FeedbackMsg.Length > 0) && !(FeedbackMsg.Length > 500);
        ValidationError = FeedbackMsg.Length > 500;
    }

    [RelayCommand]
    async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }
}
