/*
 * Shows a Mopups popup page whose XAML bindings resolve against the view model passed in.
 */
using rennozo.Models.Resources;
using valraNix.ViewModels.Popups;
using Mopups.Animations;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class ExcludeSelectedLabelArtistsPopup : PopupPage
{
    public ExcludeSelectedLabelArtistsPopup(ExcludeSelectedLabelArtistsViewModel viewModel)
    {
        InitializeComponent();
        // The view model comes from the caller, not from the page itself.
        BindingContext = viewModel;
    }
}
