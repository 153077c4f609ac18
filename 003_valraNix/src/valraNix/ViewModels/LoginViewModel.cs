/*
 * Drives the sign-in screen. One command opens the system web authenticator against the configured
 * API and reads the returned properties. It hands any sign-in token to the auth service, then
 * routes the user to email setup, an in-progress setup page, a stored launch link or the
 * dashboard. The error flag and message feed the view's error display, and IsBusy is set for the
 * length of each attempt. Sign-up opens the setup page in new-user mode, and the FAQ command opens
 * the web app's FAQ in the system browser.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Services;
using rennozo.Models.Resources;
using Microsoft.Maui.Authentication;
using Mopups.Interfaces;
using valraNix.Models;

namespace valraNix.ViewModels
{
    public partial class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only by the month and year check in the constructor; nothing else in this class
        /// changes it.
        /// </summary>
        [ObservableProperty]
        private bool _displayFAQLink;

        [ObservableProperty]
        private bool _loginError;

        [ObservableProperty]
        private string _loginErrorMessage;

        public LoginViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
        {
            // Auth errors sent from elsewhere in the app appear here as an error snackbar; the
            // weak-reference messenger does not keep this view model alive through the
            // registration.
            WeakReferenceMessenger.Default.Register<AuthErrorMessage>(this, async (r, m) =>
            {
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, m.Message);
            });

            if (DateTime.UtcNow.Month <= 10)
            {
                if (DateTime.UtcNow.Year == 2024)
                {
                    DisplayFAQLink = true;
                }
            }
        }

        [RelayCommand]
        private async Task LaunchLoginAsync()
        {
            try
            {
                IsBusy = true;

                // The previous attempt's error is cleared first so a stale message is not shown
                // while the browser flow runs.
                LoginError = false;
                LoginErrorMessage = string.Empty;

                var config = MauiProgram.Configuration;
                var apiBaseUrl = config["ApiBaseAddress"];

                // The ephemeral session avoids reusing browser cookies; the result returns through
                // the custom-scheme callback, with its values exposed in Properties.
                WebAuthenticatorResult authResult = await WebAuthenticator.Default.AuthenticateAsync(
                    new WebAuthenticatorOptions()
                    {
                        Url = new Uri(apiBaseUrl + "api/Account/Login?provider=Spotify&responsetype=token&clientid=valraNix&redirecturi=rennozo://login/authenticated"),
                        CallbackUrl = new Uri("rennozo://login"),
                        PrefersEphemeralWebBrowserSession = true
                    });

                // An error key ends the attempt: "usernotfound" gets its own message, and any
                // other value gets the generic auth failure text.
                if (authResult.Properties.TryGetValue("error", out string errorText))
                {
                    LoginError = true;

                    if (errorText == "usernotfound")
                    {
                        LoginErrorMessage = UIResources.LoginAccountNotFoundErrorMessage;
                    }
                    else
                    {
                        LoginErrorMessage = UIResources.LoginAccountAuthFailedErrorMessage;
                    }

                    IsBusy = false;

                    return;
                }

                // The token is exchanged before the branches below read AuthenticatedUser.
                if (authResult.Properties.TryGetValue("signintoken", out string signInToken))
                {
                    await _mobileAuthService.LoginAsync(signInToken);
                }

                // If the key is present but not "true", no branch below runs and the user stays on
                // this page.
                if (authResult.Properties.TryGetValue("requestemail", out string requestEmail))
                {
                    if (requestEmail == "true")
                    {
                        _mobileAuthService.AuthenticatedUser.RequestEmail = true;

                        Dictionary<string, object> navigationParameter = new()
                        {
                            { "ExistingUser", true },
                            { "RequestEmailMode", true },
                            { "SetupMode", true }
                        };

                        // Initial data loads before navigating, the absolute route replaces the
                        // shell stack, and the remaining data loads after the setup page is shown.
                        await LoadInitialDataAsync();

                        await Shell.Current.GoToAsync("//UserSetupPage", navigationParameter);

                        await LoadRemainingDataAsync();
                    }
                }
                else if (_mobileAuthService.AuthenticatedUser.SetUpInProgress)
                {
                    await Shell.Current.GoToAsync("//SetUpInProgressPage");
                }
                else
                {
                    await LoadInitialDataAsync();

                    // A link saved before sign-in takes priority over the dashboard; it is removed
                    // once handled so a later login does not replay it.
                    string launchUrl = await SecureStorage.Default.GetAsync("launchurl");

                    if (!string.IsNullOrEmpty(launchUrl))
                    {
                        await LaunchUrlHelper.HandleUrlAsync(launchUrl);

                        SecureStorage.Default.Remove("launchurl");
                    }
                    else
                    {
                        // Dashboard navigation runs on the UI dispatcher, without animation.
                        await Application.Current.Dispatcher.DispatchAsync(async () =>
                        {
                            await Shell.Current.GoToAsync("//DashboardPage", false);
                        });
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // The authenticator throws this when the user closes the browser, so cancelling is
                // not reported as an error.
                IsBusy = false;
            }
            catch (Exception)
            {
                // Any other failure, including one from data loading or navigation, shows the
                // generic failure message.
                LoginError = true;
                LoginErrorMessage = UIResources.LoginAccountAuthFailedErrorMessage;
                IsBusy = false;
            }

            // Reached after either catch as well; the early return above resets the flag itself.
            IsBusy = false;
        }

        [RelayCommand]
        private async Task LaunchSignUpAsync()
        {
            Dictionary<string, object> navigationParameter = new()
            {
                { "ExistingUser", false },
                { "SetupMode", true }
            };

            // The relative route pushes the setup page onto the stack, so the user can go back to
            // login.
            await Shell.Current.GoToAsync("UserSetupPage", navigationParameter);
        }

        [RelayCommand]
        private async Task DisplayFAQAsync()
        {
            try
            {
                var config = MauiProgram.Configuration;
                var webAppBaseUrl = config["WebAppBaseAddress"];

                Uri uri = new(webAppBaseUrl + "app-faq/");
                // Failures to open the browser are swallowed, leaving the user on this page.
                await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
    }
}
