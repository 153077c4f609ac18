/*
 * Popup page that builds its XAML layout and binds it to the supplied welcome view model.
 */
using valraNix.Models;
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class WelcomePopup : PopupPage
{
    public WelcomePopup(WelcomeViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
