/*
 * Popup page that builds its XAML and binds to the injected announcement view model.
 */
using Mopups.Pages;
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class AnnouncementPopup : PopupPage
{
    public AnnouncementPopup(AnnouncementViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
