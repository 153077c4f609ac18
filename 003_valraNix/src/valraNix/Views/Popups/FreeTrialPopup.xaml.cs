/*
 * Popup page whose XAML layout gets its data from the injected free-trial view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace valraNix.Views.Popups;

public partial class FreeTrialPopup : PopupPage
{
    public FreeTrialPopup(FreeTrialViewModel viewModel)
    {
        InitializeComponent();
        // Child controls inherit this context, so the page's XAML bindings resolve against the
        // view model.
        BindingContext = viewModel;
    }
}
