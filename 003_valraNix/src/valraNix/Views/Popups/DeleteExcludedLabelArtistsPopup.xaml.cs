/*
 * Popup page that loads its XAML layout and binds it to a caller-supplied view model.
 */
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups {
    public partial class DeleteExcludedLabelArtistsPopup : PopupPage {
        
        public DeleteExcludedLabelArtistsPopup(DeleteExcludedLabelArtistsViewModel viewModel) {
            this.InitializeComponent();
            // Set after InitializeComponent, so the loaded bindings read from this view model.
            base.BindingContext = viewModel;
            
        }
    }
}
