/*
 * Builds the page from its XAML and binds it to the supplied view model.
 */
using rennozo.Models.Resources;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class NoSubscriptionPage : ContentPage
{
	public NoSubscriptionPage(NoSubscriptionViewModel viewModel)
	{
		InitializeComponent();

        BindingContext = viewModel;
	}

}
