/*
 * Popup page that builds its XAML and binds to the injected artist-details menu view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class ArtistDetailsMenuPopup : PopupPage
{
	public ArtistDetailsMenuPopup(ArtistDetailsMenuViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
