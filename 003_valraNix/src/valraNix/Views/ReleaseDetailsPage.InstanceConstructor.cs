/*
 * Binds the page to the single shared view model and sets it busy and not offline before the
 * layout loads.
 */
using valraNix.ViewModels;
using CommunityToolkit.Maui.Views;

namespace valraNix.Views;

public partial class ReleaseDetailsPage : ContentPage
{
    public ReleaseDetailsPage()
    {
        BindingContext = ReleaseDetailsViewModel.Instance;
        // Each new page resets these flags on that same shared instance.
        ReleaseDetailsViewModel.Instance.IsBusy = true;
        ReleaseDetailsViewModel.Instance.IsOffline = false;

        InitializeComponent();

    }
}
