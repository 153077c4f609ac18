/*
 * Binds the settings view model, fits the scroll row to the screen height on iOS, and re-measures
 * the scroll view when its items change.
 */
using valraNix.ViewModels;
using Microsoft.Maui.Devices;

namespace valraNix.Views;

public partial class SettingsPage : ContentPage
{
    public SettingsPage(SettingsViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // Pixel height divided by density gives device-independent units; for example, 2532 /
            // 3 = 844, minus 140 = 704.
            ScrollViewRow.Height =
                    (DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density) - 140;
        }
    }

    /// <summary>
    /// Makes the scroll view recompute its size once the item content changes.
    /// </summary>
    private void OnItemsChanged(object sender, EventArgs e) =>
        ((IView)ScrollView).InvalidateMeasure();
}
