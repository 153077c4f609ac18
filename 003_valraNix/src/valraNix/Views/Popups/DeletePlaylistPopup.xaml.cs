/*
 * Popup page whose XAML bindings resolve against the injected view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class DeletePlaylistPopup : PopupPage
{
	public DeletePlaylistPopup(DeletePlaylistViewModel viewModel)
	{
		InitializeComponent();

		// Child elements built by InitializeComponent inherit this context for their bindings.
		BindingContext = viewModel;
	}
}
