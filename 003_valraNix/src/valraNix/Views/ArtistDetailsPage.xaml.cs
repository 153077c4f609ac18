using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class ArtistDetailsPage : ContentPage
{
    public ArtistDetailsPage(ArtistDetailsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        On<iOS>().SetUseSafeArea(true);

        // Set up the bindings programmatically
        var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
        appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(viewModel.LoadArtistDetailsCommand));
        Behaviors.Add(appearingBehavior);
        BackButton.SetBinding(Button.CommandProperty, nameof(viewModel.GoBackCommand));
        ArtistDataView.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        EditArtistNameButton.SetBinding(Button.CommandProperty, nameof(viewModel.DisplayMenuCommand));
        EditArtistNameButton.SetBinding(VisualElement.IsEnabledProperty, nameof(viewModel.IsNotBusy));
        ArtistNameLabel.SetBinding(Label.TextProperty, "Artist.Name");
        DateAddedLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        DateAddedLabel.SetBinding(Label.TextProperty, "Artist.DateAdded");
        AddedFromLabel.SetBinding(Label.TextProperty, nameof(viewModel.AddedFrom));
        ArtistImageView.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        ArtistImageView.SetBinding(ImageButton.SourceProperty, nameof(viewModel.ArtistImageUrl));
        ArtistImageButton.SetBinding(Button.CommandProperty, nameof(viewModel.AnimateArtistImageCommand));
        ArtistImageButton.CommandParameter = ArtistImageView;
        EmptyReleasesNotificationsView.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        RecentReleaseNotificationsCollection.SetBinding(ItemsView.ItemsSourceProperty, nameof(viewModel.RecentReleases));
        EmptyUpcomingReleasesNotificationsView.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        UpcomingReleaseNotificationsCollection.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        UpcomingReleaseNotificationsCollection.SetBinding(ItemsView.ItemsSourceProperty, nameof(viewModel.UpcomingReleases));
        ChangePlaylistButton.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsNotBusy));
        ChangePlaylistButton.SetBinding(VisualElement.IsEnabledProperty, nameof(viewModel.IsNotBusy));
        ChangePlaylistButton.SetBinding(Button.CommandProperty, nameof(viewModel.DisplayChangePlaylistCommand));
        ArtistPlaylistNameLabel.SetBinding(Label.TextProperty, "FullArtist.Playlist.Name");
        ActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(viewModel.IsBusy));
        ActivityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, nameof(viewModel.IsBusy));
        OfflineView.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsOffline));
        LoadArtistError.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.LoadingDataFailed));
        LoadArtistData.SetBinding(Button.CommandProperty, nameof(viewModel.LoadArtistDetailsCommand));
    }
    
}
