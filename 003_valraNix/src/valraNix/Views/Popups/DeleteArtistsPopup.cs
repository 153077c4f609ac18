using CommunityToolkit.Mvvm.Input;

using welviTec.Services.Global;
using valraNix.Core;
using valraNix.ViewModels.Popups;
using welviTec.Services.Global.Helpers;

using Microsoft.Maui.Controls;
using rennozo.Models.Entities;

using welviTec.Models.Entities.Identity;
using valraNix.ViewModels.User;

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
        if(this._viewModel is not null)
            this._viewModel.ArtistSelectionChanged();
    }
}
