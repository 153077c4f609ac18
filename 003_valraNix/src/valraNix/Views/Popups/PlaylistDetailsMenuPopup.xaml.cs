/*
 * Popup page that shows its XAML layout, with its bindings served by a caller-supplied view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class PlaylistDetailsMenuPopup : PopupPage
{
	public PlaylistDetailsMenuPopup(PlaylistDetailsMenuViewModel viewModel)
	{
		InitializeComponent();
		// Bindings declared in the XAML resolve against this view model.
		BindingContext = viewModel;
	}
}
