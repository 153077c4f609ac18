using CommunityToolkit.Maui.Core.Extensions;
using valraNix.ViewModels.Popups;
using Mopups.Pages;
using Mopups.Services;

namespace valraNix.Views.Popups;

public partial class AddPlaylistFilterPopup : PopupPage
{
    public AddPlaylistFilterPopup(AddPlaylistFilterViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
