/*
 * Builds the page's XAML and binds it to the injected deleted-artists view model.
 */
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class DeletedArtistsPage : ContentPage
{
	public DeletedArtistsPage(DeletedArtistsViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
