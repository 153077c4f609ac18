/*
 * Popup page whose XAML bindings resolve against the view model passed to its constructor.
 */
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class DeleteLabelPopup : Mopups.Pages.PopupPage
{
    public DeleteLabelPopup(DeleteLabelViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
