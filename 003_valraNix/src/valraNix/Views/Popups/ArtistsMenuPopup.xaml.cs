/*
 * Popup page that builds its XAML and binds to the injected artists menu view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class ArtistsMenuPopup : PopupPage
{
	public ArtistsMenuPopup(ArtistsMenuViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
