/*
 * Builds a Mopups popup from its markup and binds it to the supplied search view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class AddArtistSearchPopup : PopupPage
{
    public AddArtistSearchPopup(AddArtistSearchViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
