/*
 * Popup page that builds its XAML and binds to the injected custom label search view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class CustomLabelSearchPopup : PopupPage
{
    public CustomLabelSearchPopup(CustomLabelSearchViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
