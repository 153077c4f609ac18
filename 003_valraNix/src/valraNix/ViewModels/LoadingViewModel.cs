/*
 * Drives the startup screen: it checks for a stored API token and routes the user to login, email
 * setup, a set-up-in-progress page, a saved launch URL or the dashboard. This runs on
 * initialization, and again when connectivity returns after a failed attempt. The fade-in command
 * stores the loading image that the fade-out later animates, so fade-in must run first.
 */
using valraNix.Helpers;
using valraNix.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Interfaces;
using Mopups.Services;

namespace valraNix.ViewModels;

public partial class LoadingViewModel : BaseViewModel
{
	/// <summary>
	/// Set by FadeInImageAsync and reused by FadeOutImageAsync.
	/// </summary>
	private View _loadingImage;

	public LoadingViewModel(MobileAuthService mobileAuthService, MobileAPIService mobileAPIService, IPopupNavigation popupNavigation) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        // Retries the account check only if the previous attempt failed, for example because the
        // device was offline.
        WeakReferenceMessenger.Default.Register<Messages.ConnectivityReturnedMessage>(this, async (r, m) =>
        {
            if (LoadingDataFailed)
            {
                await CheckForUserAccountAsync();
            }
        });
	}

    public async Task InitializeAsync(object sender)
    {
        // Resetting to false first means the next assignment changes IsBusy even if it was already
        // true.
        IsBusy = false;
        IsBusy = true;
        await CheckForUserAccountAsync();
        IsBusy = false;
    }

    [RelayCommand]
	private async Task CheckForUserAccountAsync()
	{
        // Cleared so a retry starts fresh; only the catch block sets it again.
        LoadingDataFailed = false;
        var apiToken = await _mobileAuthService.GetAPITokenAsync();
		if (apiToken is null)
		{
			await Shell.Current.GoToAsync("//LoginPage");
		}
		else
		{
            try
            {
                IsBusy = true;
                // A failed refresh, or any later failure in this block, lands in the catch below.
                await _mobileAuthService.LoginFromRefreshTokenAsync(apiToken.RefreshToken);
                if (_mobileAuthService.AuthenticatedUser.RequestEmail)
                {
                    var navigationParameter = new Dictionary<string, object>
                    {
                        ["ExistingUser"] = true,
                        ["RequestEmailMode"] = true,
                        ["SetupMode"] = true
                    };
                    await Shell.Current.GoToAsync("//UserSetupPage", navigationParameter);
                }
                else if (_mobileAuthService.AuthenticatedUser.SetUpInProgress)
                {
                    await Shell.Current.GoToAsync("//SetUpInProgressPage");
                }
                else
                {
                    await LoadInitialDataAsync();
                    IsBusy = false;
                    // The image fades out before any navigation, so the transition is visible.
                    await FadeOutImageAsync();
                    // A saved launch URL takes precedence over the dashboard and is removed after
                    // handling, so it is acted on once.
                    var savedLaunchUrl = await SecureStorage.Default.GetAsync("launchurl");
                    if (!string.IsNullOrEmpty(savedLaunchUrl))
                    {
                        _networkConnectivityHelper.SetInternetConnectionView(_networkConnectivityHelper.CheckConnection());
                        await LaunchUrlHelper.HandleUrlAsync(savedLaunchUrl);
                        SecureStorage.Default.Remove("launchurl");
                    }
                    else
                    {
                        // Navigation is dispatched to the UI thread and runs without animation.
                        await Application.Current.Dispatcher.DispatchAsync(async () =>
                        {
                            await Shell.Current.GoToAsync("//DashboardPage", false);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingDataFailed = true;
                // Records whether the failure coincided with lost connectivity.
                IsOffline = !_networkConnectivityHelper.IsInternetConnected;
            }
            // Online failures go back to login, while offline failures stay here until the
            // connectivity message triggers a retry.
            if (LoadingDataFailed && !IsOffline)
            {
                //Token may have expired, so go back to login page
                await Shell.Current.GoToAsync("//LoginPage");
            }
        }
        IsBusy = false;
    }

    [RelayCommand]
    private async Task FadeInImageAsync(View image)
    {
		_loadingImage = image;
        await Task.Delay(100);
        // The scale animation is not awaited, so it keeps running after the fade completes.
        _loadingImage.RelScaleTo(1.02, 6000, Easing.Default);
        await image.FadeTo(0.3, 500);
    }

    [RelayCommand]
    private async Task FadeOutImageAsync()
    {
        await Task.Delay(100);
        _loadingImage.RelScaleTo(1.25, 1000, Easing.Default);
        await _loadingImage.FadeTo(0, 500);
    }
}
