/*
 * Popup page whose XAML bindings read from an injected view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class AddSongPopup : PopupPage
{
	public AddSongPopup(AddSongViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
