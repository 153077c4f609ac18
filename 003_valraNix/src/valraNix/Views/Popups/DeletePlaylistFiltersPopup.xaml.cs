/*
 * Mopups popup page that loads its XAML layout and binds it to the given view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class DeletePlaylistFiltersPopup : PopupPage
{
    public DeletePlaylistFiltersPopup(DeletePlaylistFiltersViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
