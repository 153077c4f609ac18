/*
 * Builds the popup's XAML-defined controls, then binds them to the supplied label-search view
 * model.
 */
using valraNix.ViewModels.Popups;

namespace valraNix.Views.Popups;

public partial class AddLabelSearchPopup
{
    public AddLabelSearchPopup(AddLabelSearchViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
