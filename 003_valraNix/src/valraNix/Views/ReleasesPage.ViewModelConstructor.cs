/*
 * Loads the page's markup, then uses the supplied view model as its binding context.
 */
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class ReleasesPage : ContentPage
{
	public ReleasesPage(ReleasesViewModel vm)
	{
		InitializeComponent();

		BindingContext = vm;
	}
}
