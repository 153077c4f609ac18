/*
 * Builds the page's XAML and binds it to the injected user setup view model.
 */
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class UserSetupPage : ContentPage
{
    public UserSetupPage(UserSetupViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
