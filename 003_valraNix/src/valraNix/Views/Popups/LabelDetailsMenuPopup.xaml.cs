/*
 * Mopups popup page that loads its XAML layout and binds it to an injected view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class LabelDetailsMenuPopup : PopupPage
{
	public LabelDetailsMenuPopup(LabelDetailsMenuViewModel viewModel)
	{
		InitializeComponent();
		// Bindings declared in the XAML resolve against this view model.
		BindingContext = viewModel;
	}
}
