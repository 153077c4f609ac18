using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using rennozo.Models.Resources;
using valraNix.Controls;
using valraNix.ViewModels.Popups;
using Mopups.Animations;
using Mopups.Enums;
using Mopups.Pages;
using iOSSpecific = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace valraNix.Views.Popups;

public partial class AddPlaylistFilterPopup : PopupPage
{
    private Microsoft.Maui.Controls.SearchBar SearchBar;

    public AddPlaylistFilterPopup()
    {
        InitializeComponent();
    }

    [MemberNotNull(nameof(SearchBar))]
    private void InitializeComponent()
    {
        Resources.Add("InvertedBoolConverter", new InvertedBoolConverter());
        BackgroundColor = new Color(0f, 0f, 0f, 149 / 255f); //Background color including translucency
        CloseWhenBackgroundIsClicked = true; //Setting popup dismissal by tapping background
        var animation = new MoveAnimation //popup animation set up
        {
            PositionIn = MoveAnimationOptions.Bottom,
            PositionOut = MoveAnimationOptions.Bottom
        };

        Animation = animation; //sets animation
        var loadedBehavior = new EventToCommandBehavior
        {
            EventName = "Loaded",
        };
        loadedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("LoadDataCommand"));
        Behaviors.Add(loadedBehavior);

        var invertedBoolConverter = (IValueConverter)Resources["InvertedBoolConverter"];

        // Heading row with the close icon
        var headingLabel = new Label
        {
            Style = GetStaticResource<Style>("heading-h2-popup"),
        };
        Grid.SetRow(headingLabel, 0);
        Grid.SetColumn(headingLabel, 0);
        headingLabel.SetBinding(Label.TextProperty, new Binding("Heading"));

        var cancelTap = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 1,
        };
        cancelTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CancelCommand"));

        var cancelImage = new Image
        {
            Source = ImageSource.FromFile("cancel"),
            Style = GetStaticResource<Style>("icon-cancel"),
        };
        Grid.SetRow(cancelImage, 0);
        Grid.SetColumn(cancelImage, 1);
        cancelImage.GestureRecognizers.Add(cancelTap);

        var headerGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)),
            ColumnSpacing = 16d,
            HorizontalOptions = LayoutOptions.Fill,
        };
        headerGrid.Children.Add(headingLabel);
        headerGrid.Children.Add(cancelImage);

        // Search bar
        SearchBar = new Microsoft.Maui.Controls.SearchBar
        {
            StyleId = "SearchBar",
        };
        SearchBar.SetValue(iOSSpecific.SearchBar.SearchBarStyleProperty, iOSSpecific.UISearchBarStyle.Minimal);
        SearchBar.SetBinding(Microsoft.Maui.Controls.SearchBar.PlaceholderProperty, new Binding("SearchPlaceholderText"));
        SearchBar.SetBinding(Microsoft.Maui.Controls.SearchBar.TextProperty, new Binding("SearchTerm", BindingMode.TwoWay));

        var stoppedTypingBehavior = new UserStoppedTypingBehavior
        {
            CommandParameter = SearchBar,
            MinimumLengthThreshold = 3,
            ShouldDismissKeyboardAutomatically = true,
            StoppedTypingTimeThreshold = 1000,
        };
        stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandProperty, new Binding("SearchChangedCommand"));
        SearchBar.Behaviors.Add(stoppedTypingBehavior);

        var searchFrame = new Frame
        {
            Style = GetStaticResource<Style>("searchbar-frame"),
            Content = SearchBar,
        };
        searchFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));

        // Busy indicator while searching
        var activityIndicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Fill,
            Style = GetStaticResource<Style>("activity-indicator-content"),
            VerticalOptions = LayoutOptions.Center,
        };
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("Searching"));
        activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Searching"));

        // No matches message
        var noMatchesLabel = new Label
        {
            IsVisible = false,
            Style = GetStaticResource<Style>("noitems-label"),
            Text = UIResources.NoMatchesFound,
        };

        var noMatchesTrigger = new MultiTrigger(typeof(Label));
        noMatchesTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Searching"), Value = "False" });
        noMatchesTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("NoMatchesFound"), Value = "True" });
        noMatchesTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
        noMatchesLabel.Triggers.Add(noMatchesTrigger);

        var searchingTrigger = new MultiTrigger(typeof(Label));
        searchingTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Searching"), Value = "True" });
        searchingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
        noMatchesLabel.Triggers.Add(searchingTrigger);

        // Genre and artist results
        var genreArtistResults = new VerticalStackLayout();
        genreArtistResults.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MatchingGenreArtistResults"));
        genreArtistResults.SetBinding(VisualElement.IsVisibleProperty, new Binding("Searching", converter: invertedBoolConverter));
        BindableLayout.SetItemTemplate(genreArtistResults, new DataTemplate(LoadGenreArtistResultTemplate));

        // Playlist filter results
        var playlistFilterResults = new VerticalStackLayout();
        playlistFilterResults.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MatchingResults"));
        playlistFilterResults.SetBinding(VisualElement.IsVisibleProperty, new Binding("Searching", converter: invertedBoolConverter));
        BindableLayout.SetItemTemplate(playlistFilterResults, new DataTemplate(LoadPlaylistFilterResultTemplate));

        // Add button
        var addButton = new AppButtonView
        {
            ControlTemplate = GetStaticResource<ControlTemplate>("AppButtonViewControlTemplate"),
        };
        addButton.SetBinding(AppButtonView.ButtonCommandProperty, new Binding("AddPlaylistFilterCommand"));
        addButton.SetValue(AppButtonView.ButtonTextProperty, UIResources.ButtonAdd);
        addButton.SetBinding(AppButtonView.EnabledProperty, new Binding("EnableSubmit"));
        addButton.SetBinding(AppButtonView.SubmittedProperty, new Binding("FormSubmitted"));

        var contentLayout = new VerticalStackLayout
        {
            Style = GetStaticResource<Style>("popup-verticalstacklayout"),
        };
        contentLayout.Children.Add(headerGrid);
        contentLayout.Children.Add(searchFrame);
        contentLayout.Children.Add(activityIndicator);
        contentLayout.Children.Add(noMatchesLabel);
        contentLayout.Children.Add(genreArtistResults);
        contentLayout.Children.Add(playlistFilterResults);
        contentLayout.Children.Add(addButton);

        var popupFrame = new Frame
        {
            Style = GetStaticResource<Style>("popup-frame"),
            Content = contentLayout,
        };

        // Connectivity message
        var connectivityMessage = new ConnectivityMessageView
        {
            VerticalOptions = LayoutOptions.End,
        };
        Grid.SetRow(connectivityMessage, 0);
        connectivityMessage.SetDynamicResource(TemplatedView.ControlTemplateProperty, "InternetConnTemplate");

        var rootGrid = new Grid();
        rootGrid.Children.Add(popupFrame);
        rootGrid.Children.Add(connectivityMessage);

        Content = new ScrollView
        {
            Style = GetStaticResource<Style>("popup-scrollview"),
            Content = rootGrid,
        };
    }

    private T GetStaticResource<T>(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return (T)value;
        }

        return (T)Application.Current!.Resources[key];
    }
}
