/*
 * Binds the injected dashboard view model, then starts loading its home stats.
 */
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class DashboardPage : ContentPage
{
	public DashboardPage(DashboardViewModel viewModel)
	{
		InitializeComponent();

		BindingContext = viewModel;

		// Runs once per page instance, at construction, not each time the page appears.
		viewModel.LoadHomeStatsCommand.Execute(null);
	}
}
