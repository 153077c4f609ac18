/*
 * Mopups popup page whose XAML bindings read from the view model passed in.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class AddArtistPopup : PopupPage
{
	public AddArtistPopup(AddArtistViewModel viewModel)
    {
        // Builds the XAML-defined controls before the binding context is set.
        InitializeComponent();
        BindingContext = viewModel;
    }
}
