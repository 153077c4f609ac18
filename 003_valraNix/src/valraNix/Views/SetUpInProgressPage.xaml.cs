/*
 * Page whose constructor takes its view model, builds the XAML-defined controls, then makes that
 * view model the binding source.
 */
using CommunityToolkit.Maui.Behaviors;
using valraNix.ViewModels;
using Newtonsoft.Json.Linq;

namespace valraNix.Views
{
    public partial class SetUpInProgressPage : ContentPage
    {
        public SetUpInProgressPage(SetUpInProgressViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
    }
}
