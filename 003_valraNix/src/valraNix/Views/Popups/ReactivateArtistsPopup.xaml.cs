/*
 * Code-behind for a Mopups popup page that builds its XAML-defined layout and binds it to the
 * injected ReactivateArtistsViewModel.
 */
using Mopups.Pages;

using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class ReactivateArtistsPopup : PopupPage
{
    // ── private ───────────────────────────────────────────────────────────────

    private readonly ReactivateArtistsViewModel _viewModel;

    // ── constructors ──────────────────────────────────────────────────────────

    public ReactivateArtistsPopup(ReactivateArtistsViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the XAML resolve against this view model.
        BindingContext = viewModel;
        this._viewModel = viewModel;
    }
}
