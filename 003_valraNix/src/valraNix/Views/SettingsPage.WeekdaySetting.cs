/*
 * Seeds a weekday setting from stored user preferences, a JSON string where null or empty means
 * defaults, saves a changed pick through the user service, and shows the value in a label that
 * each tap refreshes.
 */
using rennozo.Models;
using welviTec.Core;
using OneSignalSDK.DotNet;

namespace valraNix.Views;

public partial class SettingsPage : ContentPage
{
	public SettingsPage()
	{
		var weekdaySetting = new Models.Setting
		{
			Name = "First day of week"
		};

		// check the current value of the setting
		var prefs = ServicesFactory.Instance.LocalStorageService.Get(StorageKeys.UserPreferences);
		UserPreferences userPrefs;
		if (prefs == null || prefs == "")
			userPrefs = new UserPreferences();
		else
			userPrefs = System.Text.Json.JsonSerializer.Deserialize<UserPreferences>(prefs);
		weekdaySetting.Value = userPrefs.StartingWeekday;

		userPrefs = null;

		weekdaySetting.ValueOptionPicked += () =>
		{
			// save user preferences
			prefs = ServicesFactory.Instance.LocalStorageService.Get(StorageKeys.UserPreferences);
			// Storage is read again at pick time, so preference fields saved since the page opened
			// are kept.
			if (prefs == null || prefs == "")
				userPrefs = new UserPreferences();
			else
				userPrefs = System.Text.Json.JsonSerializer.Deserialize<UserPreferences>(prefs);
			userPrefs.StartingWeekday = weekdaySetting.Value;

			var user = new User { UserPreferences = userPrefs };
			ServicesFactory.Instance.UserService.UpdateUser(user);

		};

		// create options
		weekdaySetting.Values = new System.Collections.ObjectModel.ObservableCollection<string>
		{
			"Sunday",
			"Monday",
			"Saturday",
		};

		InitializeComponent();
		// Runs after InitializeComponent, which creates lblWeekday.
		lblWeekday.Text = weekdaySetting.Value;

		tapWeekday.Tapped += (s, e) =>
		{
			weekdaySetting.OnValuePickedRequested();
			// Shows the value as it stands once the pick request returns.
			lblWeekday.Text = weekdaySetting.Value;
		};

		BindingContext = new ViewModels.SettingsViewModel();
	}
}
