/*
 * A Mopups popup page that loads its markup, then binds it to the injected view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Animations;
using Mopups.Pages;


namespace valraNix.Views.Popups;


public partial class ReleaseDetailsMenuPopup : PopupPage
{
	public ReleaseDetailsMenuPopup(ReleaseDetailsMenuViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
