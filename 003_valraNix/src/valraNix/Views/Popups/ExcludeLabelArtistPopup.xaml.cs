/*
 * Popup page that builds its XAML-defined content, then binds it to the view model given to its
 * constructor.
 */
using Mopups.Animations;
using Mopups.Enums;
using Mopups.Pages;
using CommunityToolkit.Maui.Behaviors;
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class ExcludeLabelArtistPopup : PopupPage
{
    public ExcludeLabelArtistPopup(
        ExcludeLabelArtistViewModel viewModel)
    {
        InitializeComponent();

        // Bindings declared in the XAML resolve against this view model.
        BindingContext = viewModel;
    }
}
