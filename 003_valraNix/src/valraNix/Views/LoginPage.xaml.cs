/*
 * Shows the login page, binding its XAML to the constructor-supplied view model.
 */
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class LoginPage : ContentPage
{

	public LoginPage(LoginViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
