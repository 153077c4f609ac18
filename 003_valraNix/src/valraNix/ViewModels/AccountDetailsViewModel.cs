/*
 * Loads the signed-in user's account from the API service and turns it into observable flags and
 * display strings for the account details page, covering email, free trial and subscription state.
 * The constructor subscribes to messenger messages: regained connectivity retries a load that
 * failed, and the email, feedback and deletion popups report their results back as snackbars or a
 * new email address. The other commands open the email update page, open feedback and delete
 * popups built on the same services, log out, or open the web app's account page. IsBusy keeps
 * loads from overlapping, and LoadingDataFailed marks that a retry is needed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Helpers;
using rennozo.Models.Resources;
using rennozo.Models.Users;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Services;
using valraNix.ViewModels.Popups;
using valraNix.Views.Popups;
using valraNix.Models;
using Microsoft.Extensions.Configuration;
using Mopups.Interfaces;

namespace valraNix.ViewModels
{
    public partial class AccountDetailsViewModel : BaseViewModel
    {

        /// <summary>
        /// Set by every load that reaches the service call, including to null when nothing is
        /// returned; the delete popup is handed whatever value it holds when opened.
        /// </summary>
        UserAccount? _userAccount;

        /// <summary>
        /// Only assigned while a free trial is still running, so it has no value on other paths.
        /// </summary>
        [ObservableProperty]
        string _daysLeftOnFreeTrialDisplay;

        [ObservableProperty]
        string _emailAddress = string.Empty;

        [ObservableProperty]
        bool _onFreeTrial;

        [ObservableProperty]
        bool _freeTrialEnded;

        [ObservableProperty]
        bool _subscribed;

        [ObservableProperty]
        string _subscriptionExpiryDate = string.Empty;

        [ObservableProperty]
        string _subscriptionBillingCycle = string.Empty;

        [ObservableProperty]
        string _subscriptionPauseDate = string.Empty;

        [ObservableProperty]
        string _subscriptionStatus = string.Empty;

        [ObservableProperty]
        bool _subscriptionCancelled;

        [ObservableProperty]
        bool _subscriptionActive;

        [ObservableProperty]
        bool _subscriptionAutoRenews;

        [ObservableProperty]
        bool _subscriptionOverdue;

        [ObservableProperty]
        bool _subscriptionPaused;

        [ObservableProperty]
        bool _subscriptionEnded;


        readonly IConfiguration _configuration;

        /// <summary>
        /// WeakReferenceMessenger holds recipients weakly, so these registrations do not keep the
        /// view model alive.
        /// </summary>
        public AccountDetailsViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation, IConfiguration configuration) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            _configuration = configuration;

            WeakReferenceMessenger.Default.Register<ConnectivityReturnedMessage>(this, async (r, m) =>
            {
                // Reloads only after a failed attempt, so regaining connectivity does not refetch
                // data that already loaded.
                if (LoadingDataFailed)
                {
                    await LoadAccountDetailsAsync();
                }
            });

            WeakReferenceMessenger.Default.Register<EmailUpdatedMessage>(this, async (r, m) =>
            {
                // Takes the new address straight from the message, so no reload is needed after an
                // email change.
                EmailAddress = m.NewEmailAddress;

                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            });

            WeakReferenceMessenger.Default.Register<FeedbackSentMessage>(this, async (r, m) =>
            {
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            });

            WeakReferenceMessenger.Default.Register<DeletionRequestCreatedMessage>(this, async (r, m) =>
            {
                await SnackbarHelper.ShowSnackbar(m.SnackbarMessageType, m.SnackbarMessage);
            });
        }

        /// <summary>
        /// The generated LoadAccountDetailsCommand lets the page call this directly, and it is also
        /// the retry path used by the connectivity handler.
        /// </summary>
        [RelayCommand]
        public async Task LoadAccountDetailsAsync()
        {

            // A call made while a load is running, such as a connectivity retry, is dropped rather
            // than queued.
            if (IsBusy)
            {
                return;
            }

            // On re-attempt to load data
            LoadingDataFailed = false;

            IsBusy = true;

            // Add delay to collapse layout
            await Task.Delay(100);

            // The outer handler covers failures of the service call, while the inner one covers
            // errors thrown while mapping a returned account.
            try
            {
                // Get user account
                _userAccount = await _mobileAPIService.GetUserAccount();

                // If no response
                if (_userAccount is null)
                {
                    // Marking failure here lets a later ConnectivityReturnedMessage trigger a
                    // retry.
                    LoadingDataFailed = true;

                    IsOffline = !_networkConnectivityHelper.IsInternetConnected;

                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.AccountDetailsLoadErrorMessage);
                }
                else
                {
                    try
                    {
                        // User details
                        EmailAddress = _userAccount.Email;

                        // Subscription details
                        Subscribed = _userAccount.Subscribed ?? false;

                        SubscriptionPaused = _userAccount.SubscriptionPaused;

                        // An account that once subscribed but is neither subscribed nor paused is
                        // shown as ended, and no other subscription flag is set.
                        if (!Subscribed && !SubscriptionPaused && _userAccount.HasSubscribed)
                        {
                            SubscriptionEnded = true;
                        }
                        else
                        {
                            // A paused subscription sets no flag beyond SubscriptionPaused.
                            if (!SubscriptionPaused)
                            {
                                // If user has subscription
                                if (Subscribed)
                                {
                                    // ToShortDateString formats with the current culture, and
                                    // .Value throws when there is no expiry date, which lands in
                                    // the inner catch.
                                    SubscriptionExpiryDate = _userAccount.SubscriptionExpiryDate.Value.ToShortDateString();
                                    SubscriptionBillingCycle = _userAccount.SubscriptionBillingCycle;

                                    // Status strings are compared exactly and case-sensitively.
                                    if (_userAccount.SubscriptionStatus == "canceled")
                                    {
                                        SubscriptionActive = true;
                                        SubscriptionCancelled = true;
                                        SubscriptionAutoRenews = false;
                                    }
                                    else
                                    {
                                        // Payment failed/overdue
                                        if (_userAccount.SubscriptionStatus == "past_due")
                                        {
                                            SubscriptionOverdue = true;
                                            SubscriptionAutoRenews = false;
                                            // The displayed pause date is seven days after expiry,
                                            // so an expiry on day 1 of a month shows day 8.
                                            SubscriptionPauseDate = _userAccount.SubscriptionExpiryDate.Value.AddDays(7).ToShortDateString();
                                        }
                                        else
                                        {
                                            // Any other status, including null, counts as active
                                            // and auto-renewing.
                                            SubscriptionActive = true;
                                            SubscriptionAutoRenews = true;
                                        }
                                    }
                                }
                                // Free trial
                                else if (!Subscribed && _userAccount.FreeTrial != null)
                                {
                                    // Whole-day difference between UTC calendar dates, so an end
                                    // date three days ahead gives 3 and one equal to today gives
                                    // 0, and both still count as on trial.
                                    if ((_userAccount.FreeTrial.End.Date - DateTime.UtcNow.Date).Days >= 0)
                                    {
                                        OnFreeTrial = true;
                                        DaysLeftOnFreeTrialDisplay = DateToStringHelper.GetDays(_userAccount.FreeTrial.End.Date, DateTime.UtcNow.Date, true);
                                    }
                                    else
                                    {
                                        // Once the end date has passed, FreeTrialEnded is set only
                                        // if the account also reports the trial as ended;
                                        // otherwise neither trial flag is set.
                                        if (_userAccount.FreeTrial.Ended)
                                        {
                                            FreeTrialEnded = true;
                                        }
                                    }
                                }  
                            }
                        }                    
                    }
                    catch (Exception ex)
                    {
                        // A mapping error shows its own message but does not set
                        // LoadingDataFailed, so no automatic retry follows.
                        await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingDataFailed = true;

                // Check connection status
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;

                // LoadingDataFailed is always true here, so only the offline check matters, and
                // failures while offline show no snackbar.
                if (LoadingDataFailed && !IsOffline)
                {
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                }                  
            }

            // Reached after success and after both handled failure paths, so a later call is not
            // blocked.
            IsBusy = false;
        }

        [RelayCommand]
        async Task NavigateToUpdateEmailAsync()
        {
            // UserSetupPage receives these as Shell query parameters; _emailAddress is the backing
            // field of EmailAddress and holds the same value.
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "ExistingUser", true },
                { "SetupMode", false },
                { "UpdateEmailMode", true },
                { "ExistingEmailAddress", _emailAddress }
            };

            await Shell.Current.GoToAsync("UserSetupPage", parameters);
        }

        [RelayCommand]
        async Task DisplaySendFeedbackPopupAsync()
        {
            // The popup gets its own view model that shares this one's services and starts with
            // the current address; its result comes back through FeedbackSentMessage.
            await _popupNavigation.PushAsync(new SendFeedbackPopup(new SendFeedbackViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, EmailAddress)), true);
        }

        [RelayCommand]
        async Task DisplayDeleteAccountPopupAsync()
        {
            // The outcome is reported back through DeletionRequestCreatedMessage, which the
            // constructor turns into a snackbar.
            await _popupNavigation.PushAsync(new DeleteAccountPopup(new DeleteAccountViewModel(_mobileAuthService, _mobileAPIService, _popupNavigation, _userAccount)), true);
        }

        [RelayCommand]
        async Task LogoutAsync()
        {
            // Logout is called synchronously, so IsBusy is raised only for the duration of that
            // call.
            IsBusy = true;

            // Remove API token from secure storage and the signed-in user
            _mobileAuthService.Logout();

            IsBusy = false;

            // Navigate to login page
            await Shell.Current.GoToAsync("//LoginPage");
        }

        [RelayCommand]
        async Task LaunchWebAppAccountDetailsAsync()
        {
            try
            {
                // The path is appended by plain string concatenation, so the configured base
                // address must end with a slash; a missing key or malformed URI throws, and the
                // exception is swallowed without any message.
                Uri uri = new Uri(_configuration["WebAppBaseAddress"] + "account/details/");
                await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
    }
}
