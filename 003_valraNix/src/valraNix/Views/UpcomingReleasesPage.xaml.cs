/*
 * Binds the injected upcoming releases view model and, on iOS only, sizes the scroll row from the
 * screen height.
 */
using valraNix.ViewModels;
using Microsoft.Maui.Devices;

namespace valraNix.Views;

public partial class UpcomingReleasesPage : ContentPage
{
    public UpcomingReleasesPage(UpcomingReleasesViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // The scroll row gets the screen height in device-independent units minus 126, e.g.
            // 844 becomes 718.
            ScrollViewRow.Height = (DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density) - 126;
        }
    }
}
