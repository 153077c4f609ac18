/*
 * Popup page whose XAML is built first, then bound to the view model passed to its constructor.
 */
namespace valraNix.Views.Popups;

using valraNix.ViewModels.Popups;
using Mopups.Pages;

public partial class SendFeedbackPopup : PopupPage
{
    public SendFeedbackPopup(SendFeedbackViewModel viewModel)
    {
        this.InitializeComponent();
        // XAML bindings on this page resolve against the supplied view model.
        this.BindingContext = viewModel;
    }
}
