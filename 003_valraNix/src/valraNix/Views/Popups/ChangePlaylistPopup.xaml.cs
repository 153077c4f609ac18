/*
 * Hosts a playlist-change popup over the injected view model, and turns taps on any element inside
 * a radio button's template into checking that radio button.
 */
using valraNix.ViewModels.Popups;
using Microsoft.Maui.Controls.Shapes;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class ChangePlaylistPopup : PopupPage
{
    public ChangePlaylistPopup(ChangePlaylistViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        RadioButton button = null; 

        // Each branch climbs the parent chain by how deep its sender type sits in the template,
        // e.g. an Ellipse is three levels below the RadioButton.
        if (sender is Ellipse)
        {
            button = (sender as Ellipse)
                .Parent
                .Parent
                .Parent as RadioButton;
        }
        else if (sender is Grid)
        {
            button = (sender as Grid)
                .Parent
                .Parent as RadioButton;
        }
        else if (sender is Label)
        {
            button = (sender as Label)
                .Parent
                .Parent as RadioButton;
        }
        else if (sender is HorizontalStackLayout)
        {
            button = (((sender as HorizontalStackLayout)
                .Parent) as RadioButton);
        }
        else
        {
            // Any other sender is taken to be the RadioButton itself.
            button = (RadioButton)sender;
        }

        // Setting IsChecked selects this radio button.
        button!.IsChecked = true;
    }
}
