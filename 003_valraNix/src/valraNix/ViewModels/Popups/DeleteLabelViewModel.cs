/*
 * Backs a confirmation popup that deletes a whole user label. The delete command passes the stored
 * label to the API service. On success it broadcasts a LabelDeletedMessage with the label id and
 * success snackbar text, then closes the popup. A false result or an exception closes the popup
 * and shows an error snackbar directly.
 */
using rennozo.Models.Entities;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Interfaces;
using Mopups.Services;

namespace valraNix.ViewModels.Popups
{
    public partial class DeleteLabelViewModel : BaseViewModel
    {
        [ObservableProperty]
        private UserLabel _userLabel = new UserLabel();

        public DeleteLabelViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, UserLabel userLabel) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            // The field is assigned directly, so no change notification fires for the generated
            // UserLabel property.
            _userLabel = userLabel;
        }


        [RelayCommand]
        private async Task DeleteLabelAsync()
        {
            // A second tap while the request is pending returns at once.
            if (FormSubmitted)
                return;

            FormSubmitted = true;

            try
            {
                var success = await _mobileAPIService.DeleteUserLabelAsync(_userLabel);
                if (success)
                {
                    // The messenger delivers synchronously, so recipients handle this while the
                    // popup is still open.
                    WeakReferenceMessenger.Default.Send(new Messages.LabelDeletedMessage
                    {
                        UserLabelId = _userLabel.UserLabelId,
                        SnackbarMessage = UIResources.DeleteLabelSearchSuccessMessage,
                        SnackbarMessageType = SnackbarMessageType.Success
                    });

                    await _popupNavigation.PopAsync(true);
                }
                else
                {
                    await _popupNavigation.PopAsync(true);

                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);

                }
            }
            catch (Exception e)
            {
                await _popupNavigation.PopAsync(true);

                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);

            }

            FormSubmitted = false;

        }

        [RelayCommand]
        private async Task CancelAsync()
        {
            // Cancel only closes the popup; nothing is sent and the label is left untouched.
            await _popupNavigation.PopAsync(true);
        }


    }
}
