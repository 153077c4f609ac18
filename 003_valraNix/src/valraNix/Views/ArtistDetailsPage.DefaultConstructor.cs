/*
 * Gives the page a parameterless constructor that only loads its XAML-defined layout.
 */
using CommunityToolkit.Maui.Core.Extensions;
using rennozo.Models.Entities;
using rennozo.Models.Resources;
using valraNix.ViewModels;


namespace valraNix.Views;

public partial class ArtistDetailsPage : ContentPage
{
	public ArtistDetailsPage()
	{
		// Named page elements stay null until this call creates them.
		InitializeComponent();
	}
}
