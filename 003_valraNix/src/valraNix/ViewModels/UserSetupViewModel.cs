/*
 * Runs the email-and-terms step of sign-up, and also a mode that only changes the email of an
 * existing account. The user enters an email, which ValidateEmailAsync checks through
 * UserEmailHelper, showing any errors in ValidationErrors. GenerateEmailVerificationCodeAsync then
 * asks for a code and moves the page from StepOne to StepTwo. The six code boxes are joined and
 * checked by ValidateCodeAsync, after which ValidateForm enables submit. SubmitSetupAsync saves
 * the account details and navigates onward, while UpdateEmailAsync saves only the email and goes
 * back. UserEmailHelper holds the email, code and validation state that these steps share.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Responses;
using rennozo.Models.Resources;
using rennozo.Models.Users;
using welviTec.Core.Helpers;
using welviTec.Core.Interfaces;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;
using System.Globalization;

namespace valraNix.ViewModels;

//Required when the page is passed data via Shell navigation
[QueryProperty(nameof(ExistingUser), nameof(ExistingUser))]
[QueryProperty(nameof(SetupMode), nameof(SetupMode))]
[QueryProperty(nameof(RequestEmailMode), nameof(RequestEmailMode))]
[QueryProperty(nameof(UpdateEmailMode), nameof(UpdateEmailMode))]
[QueryProperty(nameof(ExistingEmailAddress), nameof(ExistingEmailAddress))]
public partial class UserSetupViewModel : BaseViewModel
{
    [ObservableProperty]
    private UserEmailHelper _userEmailHelper;

    [ObservableProperty]
    private bool _setupMode;

    [ObservableProperty]
    private bool _requestEmailMode;

    [ObservableProperty]
    private bool _updateEmailMode;

    /// <summary>
    /// ExistingUser chooses the branch SubmitSetupAsync takes, and it also raises change notice for
    /// the computed NewUser so bindings on both stay in step.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NewUser))]
    private bool _existingUser;

    [ObservableProperty]
    private string _existingEmailAddress;

    [ObservableProperty]
    private string _emailAddress;

    [ObservableProperty]
    private string _confirmEmailAddress;

    /// <summary>
    /// Emptied by ClearCollection at the start of each validation or code request, then filled with
    /// the helper's "Email" errors or the API failure message.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<string> _validationErrors = new ObservableCollection<string>();

    [ObservableProperty]
    private bool _displayPageState;

    /// <summary>
    /// StepOne and StepTwo pick which part of the form is visible; the page opens on step one.
    /// </summary>
    [ObservableProperty]

    private bool _stepOne = true;

    [ObservableProperty]
    private bool _stepOneSubmitted;

    [ObservableProperty]
    private bool _stepTwo;

    [ObservableProperty]
    private bool _enableNext;

    /// <summary>
    /// Holds the last code-generation response, whose Message is shown when Success is false.
    /// </summary>
    private ApiResponse _apiResponse { get; set; } = new ApiResponse();

    /// <summary>
    /// One slot per code digit. Slots are joined in order, and null slots add nothing, so "1","2"
    /// and four nulls give "12".
    /// </summary>
    [ObservableProperty]
    private string[] _fullInputCodeArr = new string[6];

    [ObservableProperty]
    private string _inputCode = string.Empty;

    [ObservableProperty]
    private bool _codeValidated;

    [ObservableProperty]
    private bool _codeIncorrect;

    /// <summary>
    /// Changing the terms box also makes ValidateFormCommand query whether it can run again.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ValidateFormCommand))]
    private bool _termsChecked;

    /// <summary>
    /// Ticking or unticking the box through its binding recomputes EnableSubmit straight away.
    /// </summary>
    partial void OnTermsCheckedChanged(bool value)
    {
        ValidateForm();
    }

    private void TermsCheckChanged()
    {
        // Writing the backing field skips the generated setter, so OnTermsCheckedChanged does not
        // fire and ValidateForm has to be called explicitly here.
        _termsChecked = !_termsChecked;
        ValidateForm();
    }

    /// <summary>
    /// Always the inverse of ExistingUser.
    /// </summary>
    public bool NewUser => !ExistingUser;

    [ObservableProperty]
    private string _termsDeclarationText = string.Empty;

    [ObservableProperty]
    private string _privacyDeclarationText = string.Empty;

    private readonly IConfiguration _configuration;

    /// <summary>
    /// Constructor for UserSetupViewModel, which initializes services, singletons, and dependencies. 
    /// </summary>
    public UserSetupViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation, IConfiguration configuration) :
        base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // The helper shares the API service and keeps the email, code and validation results
        // across every step on this page.
        _userEmailHelper = new UserEmailHelper(mobileAPIService);

        _configuration = configuration;

        // Any {0} placeholder in the resource text is filled with an empty string.
        TermsDeclarationText = string.Format(UIResources.UserSetupTermsDeclaration, "");

        PrivacyDeclarationText = string.Format(UIResources.UserSetupPrivacyPolicyDeclaration, "");
    }

    [RelayCommand]
    private async Task SubmitSetupAsync()
    {
        // Stops a second submission while one is running, and any submission before the form has
        // been validated.
        if (!EnableSubmit || FormSubmitted)
        {
            return;
        }

        FormSubmitted = true;

        var mauiAppConfig = MauiProgram.Configuration;

        if (ExistingUser)
        {
            //Gets a temporary access token so API can be called whilst parent tokens are being refreshed.
            var refreshedApiAccessToken = await _mobileAuthService.GetNewUserAccessTokenAsync(true);

            // Existing users get the same payload as new users: email, free-trial start, UI
            // culture name and, when it can be converted, time zone.
            var userAccount = new UserAccountDetails();
            userAccount.Email = _userEmailHelper.Email;

            //Start free trial on backend
            userAccount.StartFreeTrial = true;

            //Capture user culture and language for background processing emails etc. 

            userAccount.CultureInfo = CultureInfo.CurrentUICulture.Name;

            //Bring in user time zone
            if (TimeZoneConverter.TZConvert.TryIanaToWindows(TimeZoneInfo.Local.Id, out string? microsoftTimeZone))
            {
                // TimeZone is set only when the local IANA id converts to a Windows id; otherwise
                // it stays unset.
                userAccount.TimeZone = microsoftTimeZone;
            }

            // Sends the token fetched just above instead of the stored one.
            var response = await _mobileAPIService.UpdateUserAccountDetails(userAccount, refreshedApiAccessToken);

            if (response.Success)
            {
                IsBusy = true;

                // The token is refreshed once more after a successful save, before SetUpInProgress
                // is read below.
                await _mobileAuthService.GetNewUserAccessTokenAsync(true);

                var navigationParameters = new Dictionary<string, object>();

                //Used to determine whether post sign up confirmation messages are displayed on Dashboard
                navigationParameters.Add("NewUser", false);

                // FreeTrialCreated and V1User are added only when the response has a body, so the
                // next page may get NewUser alone.
                if (!string.IsNullOrEmpty(response.Content))
                {
                    var content = response.Content;

                    var updateUserAccountDetailsResponse = JsonConvert.DeserializeObject<UpdateUserAccountDetailsResponse>(content);

                    navigationParameters.Add("FreeTrialCreated", updateUserAccountDetailsResponse.NewFreeTrialCreated);
                    navigationParameters.Add("V1User", updateUserAccountDetailsResponse.V1User);
                }

                IsBusy = false;

                // Users whose setup is still running go to a waiting page. Everyone else has
                // initial data loaded before the dashboard opens and the rest loaded after.
                if (_mobileAuthService.AuthenticatedUser.SetUpInProgress)
                {
                    await Shell.Current.GoToAsync("//SetUpInProgressPage", navigationParameters);
                }
                else
                {
                    await LoadInitialDataAsync();

                    await Shell.Current.GoToAsync("//DashboardPage", navigationParameters);

                    await LoadRemainingDataAsync();                        
                }

            }
            else
            {
                // Clearing FormSubmitted lets the user submit again after the error snackbar.
                FormSubmitted = false;
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.UserSetupErrorMessage);
            }
        }
        else
        {
            try
            {
                // New users sign up in the system browser, in a session that asks not to share
                // stored cookies. If the user closes it, TaskCanceledException is thrown and
                // handled below.
                WebAuthenticatorResult authResult = await WebAuthenticator.Default.AuthenticateAsync(
               new WebAuthenticatorOptions()
               {
                   Url = new Uri(mauiAppConfig["ApiBaseAddress"] +
                       "api/Account/Register?provider=Spotify&responsetype=token&clientid=valraNix&redirecturi=rennozo://login/authenticated"),
                   CallbackUrl = new Uri("rennozo://login"),
                   PrefersEphemeralWebBrowserSession = true
               });

                IsBusy = true;

                var token = string.Empty;

                // LoginAsync runs only when the callback carries a signintoken property.
                if (authResult.Properties.TryGetValue("signintoken", out token))
                {
                    await _mobileAuthService.LoginAsync(token);
                }

                var userAccount = new UserAccountDetails();
                userAccount.Email = _userEmailHelper.Email;

                //Start free trial on backend
                userAccount.StartFreeTrial = true;

                //Capture user culture and language for background processing emails etc. 

                userAccount.CultureInfo = CultureInfo.CurrentUICulture.Name;

                //Bring in user time zone
                if (TimeZoneConverter.TZConvert.TryIanaToWindows(TimeZoneInfo.Local.Id, out string? microsoftTimeZone))
                {
                    userAccount.TimeZone = microsoftTimeZone;
                }

                // Calls the API with the access token of the user who has just been logged in.
                var response = await _mobileAPIService.UpdateUserAccountDetails(userAccount, _mobileAuthService.AuthenticatedUser.ApiToken.AccessToken);

                if (response.Success)
                {
                    //Remove request email claims so un-necessary navigation is avoided on re-log in
                    _mobileAuthService.AuthenticatedUser.RequestEmail = false;

                    await _mobileAuthService.GetNewUserAccessTokenAsync(true);

                    var navigationParameters = new Dictionary<string, object>();

                    //Used to determine whether post sign up confirmation messages are displayed on Dashboard
                    navigationParameters.Add("NewUser", true);

                    if (!string.IsNullOrEmpty(response.Content))
                    {
                        var content = response.Content;

                        var updateUserAccountDetailsResponse = JsonConvert.DeserializeObject<UpdateUserAccountDetailsResponse>(content);

                        navigationParameters.Add("FreeTrialCreated", updateUserAccountDetailsResponse.NewFreeTrialCreated);
                        navigationParameters.Add("V1User", updateUserAccountDetailsResponse.V1User);
                    }

                    IsBusy = false;

                    if (_mobileAuthService.AuthenticatedUser.SetUpInProgress)
                    {
                        await Shell.Current.GoToAsync("//SetUpInProgressPage", navigationParameters);
                    }
                    else
                    {
                        await LoadInitialDataAsync();

                        await Shell.Current.GoToAsync("//DashboardPage", navigationParameters);

                        await LoadRemainingDataAsync();                        
                    }
                }
                else
                {
                    // Both flags are cleared so the form can be used again after the error
                    // snackbar.
                    FormSubmitted = false;
                    IsBusy = false;
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.UserSetupErrorMessage);
                }
            }
            catch (TaskCanceledException)
            {
                // The user left the browser without finishing, so the page stays put and shows no
                // message.
                FormSubmitted = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // On any other failure the step flags are reset, an AuthErrorMessage with SignUp
                // set is broadcast for any listening page, and the page goes back one level.
                FormSubmitted = false;

                IsBusy = false;

                StepOne = false;
                StepTwo = true;
                StepOneSubmitted = false;
                EnableSubmit = false;

                WeakReferenceMessenger.Default.Send<AuthErrorMessage>(new AuthErrorMessage()
                {
                    SignUp = true,
                    Message = UIResources.UserSetupErrorMessage
                });

                await Shell.Current.GoToAsync("..");
            }
        }
    }

    [RelayCommand]
    private async Task UpdateEmailAsync()
    {
        // Uses the same double-submit guard as SubmitSetupAsync.
        if (!EnableSubmit || FormSubmitted)
        {
            return;
        }

        FormSubmitted = true;

        IsBusy = true;

        var userAccount = new UserAccountDetails();

        userAccount.Email = _userEmailHelper.Email;

        //Does not trigger free trial logic   
        userAccount.StartFreeTrial = false;

        // Only the email is sent, and no token is passed, unlike the sign-up branches.
        var response = await _mobileAPIService.UpdateUserAccountDetails(userAccount, null);

        if (response.Success)
        {
            // Listeners receive the new address and the snackbar text and type, and then this page
            // is popped.
            WeakReferenceMessenger.Default.Send<EmailUpdatedMessage>(new EmailUpdatedMessage()
            {
                NewEmailAddress = _userEmailHelper.Email,
                SnackbarMessage = UIResources.UpdateEmailSuccessMessage,
                SnackbarMessageType = SnackbarMessageType.Success
            });

            await Shell.Current.GoToAsync("..");
        }
        else
        {
            await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, response.Message);
        }

        // Flags are cleared on both success and failure, so the command can run again.
        IsBusy = false;
        FormSubmitted = false;
    }

    [RelayCommand]
    private async Task ValidateEmailAsync()
    {
        // IsBusy stops a second validation from overlapping one already running.
        if (IsBusy) return;

        IsBusy = true;

        // The helper's result, given ExistingEmailAddress, decides whether the Next action is
        // enabled.
        EnableNext = _userEmailHelper.ValidateEmail(_existingEmailAddress);

        // Old messages are removed before any new ones are added.
        ValidationErrors = ClearCollection(ValidationErrors);

        //Error handling in app
        if (_userEmailHelper.ValidationProblemDetails is not null &&
            _userEmailHelper.ValidationProblemDetails.Errors is not null &&
            _userEmailHelper.ValidationProblemDetails.Errors.Where(p => p.Key == "Email").Count() > 0)
        {
            // Only errors under the "Email" key are shown; with {"Email":["a","b"],"Other":["c"]}
            // the list becomes "a","b".
            _userEmailHelper.ValidationProblemDetails.Errors.Where(p => p.Key == "Email").FirstOrDefault().Value.ToList().ForEach(f => ValidationErrors.Add(f));
        }

        IsBusy = false;
    }

    [RelayCommand]
    private async Task GenerateEmailVerificationCodeAsync()
    {
        // Runs only after ValidateEmailAsync has set EnableNext.
        if (!EnableNext) return;

        // StepOneSubmitted marks a request in flight and is reset on failure so the user can try
        // again.
        StepOneSubmitted = true;

        _displayPageState = false;

        ValidationErrors = ClearCollection(ValidationErrors);

        _apiResponse = await _userEmailHelper.GenerateEmailVerificationCodeAsync();

        if (_apiResponse.Success == false)
        {
            ValidationErrors.Add(_apiResponse.Message);

            StepOneSubmitted = false;
        }
        else
        {
            // On success the confirmed email is shown and step two opens, with submit off until
            // ValidateForm passes.
            EmailAddress = _userEmailHelper.Email;

            StepOne = false;
            StepTwo = true;
            _displayPageState = true;
            EnableSubmit = false;
        }
    }

    [RelayCommand]
    private async Task ChangeFocusAsync(View focusToView)
    {
        // The joined code is empty when all six slots are null or empty; then no check runs and
        // focus does not move.
        if (String.IsNullOrEmpty(String.Concat(FullInputCodeArr)))
        {
            return;
        }
        else
        {
            await ValidateCodeAsync();
            if (!CodeValidated)
            {
                // Focus moves to the given view only when the code fails, and the call is skipped
                // when no view is passed.
                focusToView?.Focus();
            }
        }
    }

    [RelayCommand]
    private async Task ValidateCodeAsync()
    {
        // The slots are joined and the helper checks the code. CodeIncorrect is copied for the UI,
        // and ValidateForm then recomputes EnableSubmit.
        InputCode = String.Concat(FullInputCodeArr);
        _userEmailHelper.FullInputCode = InputCode;
        CodeValidated = await _userEmailHelper.ValidateCodeAsync();
        CodeIncorrect = _userEmailHelper.CodeIncorrect;
        ValidateForm();
    }

    [RelayCommand]
    private void ValidateForm()
    {
        // Update mode needs only a valid code; the terms box is not considered.
        if (_updateEmailMode)
        {
            EnableSubmit = _userEmailHelper.CodeValidated;
            return;
        }

        // A valid code with the terms box unticked leaves EnableSubmit false, and so does a ticked
        // box with an unchecked code.
        if (_userEmailHelper.CodeValidated && _termsChecked)
        {
            EnableSubmit = true;
        }
        else
        {
            EnableSubmit = false;
        }
    }

    [RelayCommand]
    private async Task NavigateBackAsync()
    {
        // Going back resets the helper and every step flag and supplies six new empty slots, so
        // old digits never carry into a new attempt.
        _userEmailHelper.ResetVerification();
        StepTwo = false;
        EnableSubmit = false;
        CodeValidated = false;
        CodeIncorrect = false;
        FullInputCodeArr = new string[6];
        StepOneSubmitted = false;
        FormSubmitted = false;
        StepOne = true;
    }

    [RelayCommand]
    private async Task DisplayPrivacyPolicyAsync()
    {
        try
        {
            // The link is WebAppBaseAddress plus a path. A missing or malformed setting makes the
            // Uri constructor throw, and that error and any browser error are swallowed, so the
            // command then does nothing.
            Uri uri = new Uri(_configuration["WebAppBaseAddress"] + "app-privacy-policy/");
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception)
        {
        }
    }

    [RelayCommand]
    private async Task DisplayTermsAsync()
    {
        try
        {
            // Uses the same pattern as the privacy link, for the terms page.
            Uri uri = new Uri(_configuration["WebAppBaseAddress"] + "app-terms-and-conditions/");
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception)
        {
        }
    }
}
