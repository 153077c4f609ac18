/*
 * Builds the add-filter popup in code; its controls bind by property name to the view model, and
 * both result lists hide while a search runs.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using valraNix.ViewModels.Popups;
using valraNix.Models;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Mopups.Pages;

namespace valraNix.Views.Popups;

/// <summary>
/// AddPlaylistFilterPopup displays a popup for adding new playlist filters.
/// </summary>
public partial class AddPlaylistFilterPopup : PopupPage
{
    public AddPlaylistFilterPopup()
    {
        InitializeComponent();
        // The bindings made in InitializeComponent resolve against this context once it is set.
        BindingContext = new AddPlaylistFilterViewModel();
    }

    private void InitializeComponent()
    {
        var invertedBool = new InvertedBoolConverter();

        var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
        appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(AddPlaylistFilterViewModel.LoadDataCommand));
        Behaviors.Add(appearingBehavior);

        var headingLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 18,
            VerticalOptions = LayoutOptions.Center
        };
        headingLabel.SetBinding(Label.TextProperty, nameof(AddPlaylistFilterViewModel.Heading));

        var cancelButton = new Button { Text = "Cancel" };
        cancelButton.SetBinding(Button.CommandProperty, nameof(AddPlaylistFilterViewModel.CancelCommand));
        cancelButton.SetBinding(IsEnabledProperty, nameof(AddPlaylistFilterViewModel.IsNotBusy));

        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        headerGrid.Add(headingLabel, 0, 0);
        headerGrid.Add(cancelButton, 1, 0);

        var searchEntry = new Entry();
        searchEntry.SetBinding(Entry.PlaceholderProperty, nameof(AddPlaylistFilterViewModel.SearchPlaceholderText));
        searchEntry.SetBinding(Entry.TextProperty, nameof(AddPlaylistFilterViewModel.SearchTerm));
        var searchChangedBehavior = new EventToCommandBehavior
        {
            EventName = nameof(Entry.TextChanged),
            CommandParameter = searchEntry
        };
        searchChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(AddPlaylistFilterViewModel.SearchChangedCommand));
        searchEntry.Behaviors.Add(searchChangedBehavior);

        var searchingIndicator = new ActivityIndicator();
        searchingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(AddPlaylistFilterViewModel.Searching));
        searchingIndicator.SetBinding(IsVisibleProperty, nameof(AddPlaylistFilterViewModel.Searching));

        var genreArtistResults = new CollectionView();
        genreArtistResults.SetBinding(ItemsView.ItemsSourceProperty, nameof(AddPlaylistFilterViewModel.MatchingGenreArtistResults));
        genreArtistResults.SetBinding(IsVisibleProperty, new Binding(nameof(AddPlaylistFilterViewModel.Searching), converter: invertedBool));

        var matchingResults = new CollectionView();
        matchingResults.SetBinding(ItemsView.ItemsSourceProperty, nameof(AddPlaylistFilterViewModel.MatchingResults));
        matchingResults.SetBinding(IsVisibleProperty, new Binding(nameof(AddPlaylistFilterViewModel.Searching), converter: invertedBool));

        var submitButton = new Button { Text = "Add" };
        submitButton.SetBinding(Button.CommandProperty, nameof(AddPlaylistFilterViewModel.AddPlaylistFilterCommand));
        submitButton.SetBinding(IsEnabledProperty, nameof(AddPlaylistFilterViewModel.EnableSubmit));

        var submittingIndicator = new ActivityIndicator();
        submittingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(AddPlaylistFilterViewModel.FormSubmitted));

        var footerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        footerGrid.Add(submitButton, 0, 0);
        footerGrid.Add(submittingIndicator, 1, 0);

        var contentGrid = new Grid
        {
            RowSpacing = 10,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        contentGrid.Add(headerGrid, 0, 0);
        contentGrid.Add(searchEntry, 0, 1);
        contentGrid.Add(searchingIndicator, 0, 2);
        contentGrid.Add(genreArtistResults, 0, 3);
        contentGrid.Add(matchingResults, 0, 4);
        contentGrid.Add(footerGrid, 0, 5);

        Content = new Border
        {
            BackgroundColor = Colors.White,
            Padding = new Thickness(16),
            Margin = new Thickness(20),
            VerticalOptions = LayoutOptions.Center,
            Content = contentGrid
        };
    }
}
