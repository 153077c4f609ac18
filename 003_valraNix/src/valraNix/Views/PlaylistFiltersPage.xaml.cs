/*
 * Displays the playlist filter view model given at construction, and unregisters that view model
 * from playlist filter added and deleted messages when the page disappears.
 */
using valraNix.Messages;
using valraNix.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Maui.Views;

namespace valraNix.Views;

public partial class PlaylistFiltersPage : ContentPage
{
    private PlaylistFiltersViewModel _vm;
    public PlaylistFiltersPage(PlaylistFiltersViewModel viewModel)
    {
        InitializeComponent();
        BindingContext  = viewModel;
        _vm = viewModel;
    }
    
    void OnItemsChanged(object sender, EventArgs e)
    {
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Uses the stored view model as the recipient, so it stops receiving these messages once
        // the page leaves view.
        WeakReferenceMessenger.Default.Unregister<PlaylistFilterAddedMessage>(_vm);
        WeakReferenceMessenger.Default.Unregister<PlaylistFiltersDeletedMessage>(_vm);
    }
}
