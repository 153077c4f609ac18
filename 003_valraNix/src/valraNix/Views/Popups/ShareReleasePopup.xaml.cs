/*
 * Popup page whose XAML bindings read from the view model passed to its constructor.
 */
using Mopups.Pages;
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class ShareReleasePopup : PopupPage
{
    public ShareReleasePopup(ShareReleaseViewModel viewModel)
    {
        InitializeComponent();
        // Set after InitializeComponent, once the XAML elements exist.
        BindingContext = viewModel;
    }
}
