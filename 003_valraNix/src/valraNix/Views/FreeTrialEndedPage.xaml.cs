/*
 * Page that receives its view model through the constructor and binds its XAML markup to it.
 */
using valraNix.ViewModels;

namespace valraNix.Views
{
    public partial class FreeTrialEndedPage : ContentPage
    {
        public FreeTrialEndedPage(FreeTrialEndedViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
    }
}
