/*
 * Loads the popup's XAML layout, then binds its contents to the supplied view model.
 */
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class FreeTrialWarningPopup
{

	public FreeTrialWarningPopup(FreeTrialViewModel viewModel)
	{
		InitializeComponent();

		BindingContext = viewModel;
	}


}
