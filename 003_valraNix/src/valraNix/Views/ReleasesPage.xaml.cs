/*
 * Page code-behind that binds its view model, keeps the header as wide as the page, sizes a scroll
 * row on iOS, and checks a radio button when any part of it is tapped.
 */
using valraNix.ViewModels;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace valraNix.Views;

public partial class ReleasesPage : ContentPage
{
	public ReleasesPage(ReleasesViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
        this.SizeChanged += Page_SizeChanged;

        // calc the available height of the display
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // Pixel height divided by density gives device-independent units, less a fixed 126;
            // for example, 2532 px at density 3 gives 844 - 126 = 718.
            ScrollViewRow.Height = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density - 126;
        }
    }

    private void Page_SizeChanged(object sender, EventArgs e)
    {
        Header.WidthRequest = this.Width;
    }

    /// <summary>
    /// Walks up a fixed number of parents per tapped element type to reach its RadioButton.
    /// </summary>
    private void TapGestureRecognizer_NavOptionTapped(object sender, EventArgs e)
    {
        RadioButton? rb = null;
        if (sender is Frame)
        {
            rb = (((Frame)sender).Parent.Parent as RadioButton);
        }
        else if (sender is Grid)
        {
            rb = ((Grid)sender).Parent as RadioButton;
        }
        else if (sender is Label)
        {
            rb = ((Label)sender).Parent.Parent.Parent as RadioButton;
        }
        else
        {
            rb = (RadioButton)sender;
        }
        rb.IsChecked = true;
    }
}
