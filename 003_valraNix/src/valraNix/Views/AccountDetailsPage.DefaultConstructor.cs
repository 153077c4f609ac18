/*
 * Gives AccountDetailsPage a parameterless constructor that builds its declared layout through
 * InitializeComponent.
 */
namespace valraNix.Views;

using valraNix.ViewModels;

public partial class AccountDetailsPage : ContentPage
{
    public AccountDetailsPage()
    {
        InitializeComponent();
    }
}
