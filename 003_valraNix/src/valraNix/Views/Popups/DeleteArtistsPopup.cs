/*
 * Popup page that binds to the injected view model and forwards every artist checkbox change to
 * it.
 */
using CommunityToolkit.Mvvm.Input;

using valraNix.ViewModels.Popups;

using Microsoft.Maui.Controls;
using rennozo.Models.Entities;


namespace valraNix.Views.Popups;

public partial class DeleteArtistsPopup : Mopups.Pages.PopupPage
{
    DeleteArtistsViewModel _viewModel;

    public DeleteArtistsPopup(DeleteArtistsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        _viewModel = viewModel;
    }

    // ArtistCheckbox Changed Event
    public void OnArtistCheckboxChanged(object? sender, CheckedChangedEventArgs e)
    {
        // InitializeComponent runs before _viewModel is assigned, so a checkbox event raised
        // during it would find the field null; the check skips such calls.
        if(this._viewModel is not null)
            this._viewModel.ArtistSelectionChanged();
    }
}
