/*
 * Popup page that loads its XAML layout and binds it to the supplied view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class RecreatePlaylistPopup : PopupPage
{
    public RecreatePlaylistPopup(RecreatePlaylistViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
