/*
 * Builds the paused-subscription page from its XAML and binds its controls to the supplied view
 * model.
 */
using valraNix.ViewModels;

namespace valraNix.Views
{
    public partial class SubscriptionPausedPage : ContentPage
    {
        #region Constructor
        public SubscriptionPausedPage(SubscriptionPausedViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;
        }
        #endregion
    }
}
