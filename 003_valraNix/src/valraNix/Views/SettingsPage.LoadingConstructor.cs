/*
 * Creates the settings page, binds it to the supplied view model, then loads settings.
 */
using valraNix.Models;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class SettingsPage : ContentPage
{
	public SettingsPage(SettingsViewModel vm)
	{
        InitializeComponent();
        BindingContext = vm;

        vm.LoadSettingsCommand.Execute(null);
    }
}
