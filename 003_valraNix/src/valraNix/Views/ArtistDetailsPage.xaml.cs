/*
 * Builds the page from its XAML and binds it to the view model handed to the constructor.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class ArtistDetailsPage : ContentPage
{
    public ArtistDetailsPage(ArtistDetailsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Applies only on iOS, where it keeps content clear of the notch and home indicator.
        On<iOS>().SetUseSafeArea(true);
    }
    
}
