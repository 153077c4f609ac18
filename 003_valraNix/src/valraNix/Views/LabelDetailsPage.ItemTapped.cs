/*
 * Runs the view model's label load command once when the page is built and again each time an item
 * is tapped.
 */
using valraNix.ViewModels;

namespace valraNix.Views;


public partial class LabelDetailsPage : ContentPage
{


    public LabelDetailsPage()
    {
        // After this call, the load runs only if the binding context is a LabelDetailsViewModel;
        // otherwise it is skipped without error.
        InitializeComponent();
        (BindingContext as LabelDetailsViewModel)?.LoadLabelCommand.Execute(null);

    }
    private void OnItemTapped(object sender, EventArgs e)
    {
        viewModel.LoadLabelCommand.Execute(null);
    }
}
