/*
 * Popup page that builds its XAML and binds to the injected info view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class InfoPopup : PopupPage
{
    public InfoPopup(InfoViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
