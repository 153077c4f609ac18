/*
 * Popup page built from its XAML, with its bindings resolved against the injected delete-account
 * view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class DeleteAccountPopup : PopupPage
{
    public DeleteAccountPopup(DeleteAccountViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
