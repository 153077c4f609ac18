/*
 * Shows a page whose XAML bindings read from the supplied LoadingViewModel.
 */
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class LoadingPage : ContentPage
{
	public LoadingPage(LoadingViewModel viewModel)
	{
		InitializeComponent();

		BindingContext = viewModel;
	}
}
