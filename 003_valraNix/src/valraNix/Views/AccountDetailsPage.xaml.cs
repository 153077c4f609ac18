/*
 * Account details page whose XAML bindings read from a view model passed to its constructor.
 */
namespace valraNix.Views;

using valraNix.ViewModels;

public partial class AccountDetailsPage : ContentPage
{
    public AccountDetailsPage(AccountDetailsViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the page's XAML resolve their paths against this view model.
        this.BindingContext = viewModel;
    }
}
