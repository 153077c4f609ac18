/*
 * Backs a popup that adds a label name to the user's label searches. The command builds a
 * full-name, non-custom label and posts it to the API. On a true response it broadcasts a success
 * message and closes the popup; the message is a release refresh when the popup was opened with a
 * release id and a labels refresh otherwise. A false response or an exception closes the popup and
 * shows an error snackbar.
 */
using valraNix.Services;
using Mopups.Interfaces;
using Microsoft.Extensions.Configuration;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Entities;
using rennozo.Models.Responses;
using valraNix.Helpers;
using valraNix.Models;
using CommunityToolkit.Mvvm.Messaging;
using valraNix.Messages;
using rennozo.Models.Resources;

namespace valraNix.ViewModels.Popups
{
    public partial class AddLabelSearchViewModel : BaseViewModel
    {
        [ObservableProperty]
        string _labelName;

        /// <summary>
        /// The release this popup was opened from; 0 means no release, which sends the success
        /// message to the labels list instead.
        /// </summary>
        int _releaseId { get; set; }

        public AddLabelSearchViewModel(MobileAuthService mobileAuthService,
            MobileAPIService mobileAPIService,
            IPopupNavigation popupNavigation, string labelName, int releaseId) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            _labelName = labelName;
            _releaseId = releaseId;
        }

        [RelayCommand]
        private async Task AddLabelSearchAsync()
        {
            FormSubmitted = true;

            // The match type is stored as the enum's integer value, and Custom is false for every
            // label added here.
            var labelToAdd = new UserLabel()
            {
                Name = _labelName,
                NameMatchType = (int)rennozo.Models.Enums.LabelMatchType.Full,
                Custom = false
            };

            try
            {
                var response = await _mobileAPIService.AddUserLabelAsync(labelToAdd);

                if (response)
                {
                    // For example, opened with releaseId 42, the release with id 42 is told to
                    // refresh; opened with 0, the labels list refreshes instead. Either message
                    // carries the success snackbar text for its receiver to show, since this popup
                    // closes right after.
                    if (_releaseId != 0)
                    {
                        WeakReferenceMessenger.Default.Send(new RefreshReleaseMessage()
                            {
                                ReleaseId = _releaseId,
                                SnackbarMessage = UIResources.AddLabelSearchSuccessMessage,
                                SnackbarMessageType = SnackbarMessageType.Success
                            });
                    }
                    else
                    {
                        WeakReferenceMessenger.Default.Send(new RefreshLabelsMessage()
                            {
                                SnackbarMessage = UIResources.AddLabelSearchSuccessMessage,
                                SnackbarMessageType = SnackbarMessageType.Success
                            });
                    }

                    //close the popup, send the snackbar so it appears on the home page
                    await _popupNavigation.PopAsync(true);
                }
                else
                {
                    //close the popup, show the snackbar
                    await _popupNavigation.PopAsync(true);
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                }
            }
            catch (Exception e)
            {
                //close the popup, show the snackbar
                await _popupNavigation.PopAsync(true);
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }

            // Reached after each of the three outcomes, because the catch above handles a failed
            // API call.
            FormSubmitted = false;
        }

        [RelayCommand]
        private async Task CancelAsync()
        {
            await _popupNavigation.PopAsync(true);
        }
    }
}
