/*
 * Creates the popup view and binds it to a supplied view model.
 */
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class FreeTrialEndedPopup
{
    public FreeTrialEndedPopup(FreeTrialViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
