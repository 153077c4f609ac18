/*
 * Binds the injected labels view model and, on iOS only, sizes the scroll row from the screen
 * height.
 */
using valraNix.ViewModels;
using Microsoft.Maui.Devices;

namespace valraNix.Views;

public partial class LabelsPage : ContentPage
{
    public LabelsPage(LabelsViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // Height over density gives device-independent units, e.g. 2532 pixels at density 3 is
            // 844, leaving 718 after 126.
            ScrollViewRow.Height = (DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density) - 126;
        }
    }
}
