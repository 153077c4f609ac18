/*
 * Shows a popup form bound to a playlist view model, and checks the owning RadioButton when any
 * tapped element inside it is tapped.
 */
using valraNix.Controls;
using valraNix.ViewModels.Popups;
using Microsoft.Maui.Controls;
using Mopups.Animations;
using Mopups.Enums;
using Mopups.Pages;
using System;

namespace valraNix.Views.Popups;

public partial class PlaylistFormPopup : PopupPage
{
	public PlaylistFormPopup(PlaylistFormViewModel viewModel)
	{
		InitializeComponent();

		// Bindings declared in the page resolve against this view model.
		this.BindingContext = viewModel;
	}
    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        RadioButton radioButton;

        // Each sender type is walked up a fixed number of Parent steps, matching how deep it sits
        // under its RadioButton.
        if (sender is Microsoft.Maui.Controls.Shapes.Ellipse)
            radioButton = ((sender as Microsoft.Maui.Controls.Shapes.Ellipse).Parent.Parent.Parent as RadioButton);
        else if (sender is Grid)
            radioButton = ((sender as Grid).Parent.Parent as RadioButton);
        else if (sender is Label)
            radioButton = ((sender as Label).Parent.Parent as RadioButton);
        else if (sender is HorizontalStackLayout)
            radioButton = ((sender as HorizontalStackLayout).Parent as RadioButton);
        else
            radioButton = ((RadioButton)sender);

        radioButton.IsChecked = true;
    }
}
