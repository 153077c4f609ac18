/*
 * Shows a settings page whose controls are bound in code to the view model passed to the
 * constructor. The bindings cover a time-zone picker, submit and retry commands, status labels
 * toggled by flags, and a busy indicator.
 */
using valraNix.ViewModels;
using Microsoft.Maui.Controls;

namespace valraNix.Views;

public partial class SettingsPage : ContentPage
{
	public SettingsPage(SettingsViewModel viewModel)
	{
		this.BindingContext = viewModel;
		this.InitializeComponent();
		// This must run after InitializeComponent, because the named controls do not exist before
		// it.
		this.ApplyBindings();
	}

	private void ApplyBindings()
	{
		TimeZonePicker.SetBinding(Picker.ItemsSourceProperty, nameof(SettingsViewModel.TimeZoneOptions), BindingMode.TwoWay);
		TimeZonePicker.SetBinding(Picker.SelectedItemProperty, nameof(SettingsViewModel.SelectedTimeZoneOption), BindingMode.TwoWay);

		SubmitButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.SubmitSettingsCommand));
		SubmitButton.SetBinding(VisualElement.IsEnabledProperty, nameof(SettingsViewModel.EnableSubmit), BindingMode.TwoWay);

		FormSubmittedLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.FormSubmitted), BindingMode.TwoWay);
		OfflineLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.IsOffline), BindingMode.TwoWay);
		LoadingFailedLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.LoadingDataFailed), BindingMode.TwoWay);

		// Retry re-runs the settings load.
		RetryButton.SetBinding(Button.CommandProperty, nameof(SettingsViewModel.LoadSettingsCommand));

		// IsBusy drives both properties, so the indicator also stops taking up space when idle.
		BusyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(SettingsViewModel.IsBusy), BindingMode.TwoWay);
		BusyIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsViewModel.IsBusy), BindingMode.TwoWay);
	}
}
