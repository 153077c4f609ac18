/*
 * Builds the artists page entirely in code as a two-row grid, with scrollable content above a
 * fixed 68-unit tab bar. Header actions, search, list and overlays bind by property name to the
 * view model set in the constructor, and the Loaded event runs LoadArtistsCommand.
 */
namespace valraNix.Views;

using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using rennozo.Models.Resources;
using valraNix.Controls;
using valraNix.Models;
using valraNix.ViewModels;
using iOSSpecific = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

public partial class ArtistsPage : ContentPage
{
    private RowDefinition ScrollViewRow, TabBarRow;
    private HeaderView Header;
    private SearchBar SearchBar;

    public ArtistsPage( ArtistsViewModel vm )
    {
        // Bindings are created before BindingContext is set, so they resolve against the view
        // model once it is assigned.
        InitializeComponent( );

        BindingContext = vm;
    }

    private void InitializeComponent()
    {
        Resources.Add("InvertedBoolConverter", new InvertedBoolConverter());

        BackgroundColor = GetStaticResource<Color>("PageBackground");
        HideSoftInputOnTapped = true;
        Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
        Shell.SetTabBarIsVisible(this, false);

        var loadedBehavior = new EventToCommandBehavior { EventName = "Loaded" };
        loadedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "LoadArtistsCommand");
        Behaviors.Add(loadedBehavior);

        ScrollViewRow = new RowDefinition { Height = GridLength.Star };
        TabBarRow = new RowDefinition { Height = new GridLength(68) };

        var pageGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star)),
            RowSpacing = 0
        };
        pageGrid.RowDefinitions.Add(ScrollViewRow);
        pageGrid.RowDefinitions.Add(TabBarRow);

        var contentGrid = new Grid
        {
            Padding = new Thickness(16, 0, 16, 0),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(30))),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)),
            RowSpacing = 0,
            Style = GetStaticResource<Style>("page-grid")
        };
        Grid.SetRow(contentGrid, 0);

        Header = new HeaderView
        {
            StyleId = "Header",
            ControlTemplate = GetStaticResource<ControlTemplate>("HeaderViewControlTemplate")
        };
        Header.SetValue(HeaderView.HeadingProperty, UIResources.ArtistsHeading);
        Grid.SetRow(Header, 0);
        Grid.SetColumnSpan(Header, 2);
        contentGrid.Add(Header);

        var selectionActions = new HorizontalStackLayout
        {
            Margin = new Thickness(0, 24, 0, 0),
            HorizontalOptions = LayoutOptions.End,
            Spacing = 16,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(selectionActions, 0);
        Grid.SetColumnSpan(selectionActions, 2);
        selectionActions.SetBinding(VisualElement.IsVisibleProperty, "ItemsSelected");

        var selectedLabel = new Label
        {
            FontFamily = "Figtree-SemiBold",
            HorizontalOptions = LayoutOptions.End,
            TextColor = Colors.White,
            VerticalOptions = LayoutOptions.Center
        };
        selectedLabel.SetBinding(Label.TextProperty, "ItemsSelectedHeading");
        selectionActions.Add(selectedLabel);

        var deleteIcon = CreateIcon("delete", "DisplayDeleteArtistsCommand");
        deleteIcon.VerticalOptions = LayoutOptions.Center;
        selectionActions.Add(deleteIcon);

        var cancelIcon = CreateIcon("cancel", "ClearSelectionCommand");
        cancelIcon.VerticalOptions = LayoutOptions.Center;
        selectionActions.Add(cancelIcon);

        contentGrid.Add(selectionActions);

        var pageActions = new HorizontalStackLayout
        {
            Margin = new Thickness(0, 24, 0, 0),
            HorizontalOptions = LayoutOptions.End,
            Spacing = 8,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(pageActions, 0);
        Grid.SetColumnSpan(pageActions, 2);
        pageActions.SetBinding(
            VisualElement.IsVisibleProperty,
            new Binding("ItemsSelected", converter: GetStaticResource<IValueConverter>("InvertedBoolConverter")));

        var searchIcon = CreateIcon("search", "ToggleSearchCommand");
        searchIcon.Margin = new Thickness(0, 0, 8, 0);
        pageActions.Add(searchIcon);

        var addIcon = CreateIcon("add", "DisplayAddArtistCommand");
        addIcon.Margin = new Thickness(0, 0, 4, 0);
        pageActions.Add(addIcon);

        var menuIcon = CreateIcon("menu", "DisplayMenuCommand");
        menuIcon.HeightRequest = 28;
        menuIcon.WidthRequest = 28;
        pageActions.Add(menuIcon);

        contentGrid.Add(pageActions);

        var searchFrame = new Frame { Style = GetStaticResource<Style>("searchbar-frame") };
        Grid.SetRow(searchFrame, 1);
        Grid.SetColumnSpan(searchFrame, 2);
        searchFrame.SetBinding(VisualElement.IsVisibleProperty, "DisplaySearch");
        searchFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("DisplaySearch"),
            Value = "True",
            Setters = { new Setter { Property = View.MarginProperty, Value = new Thickness(0, 16, 0, 0) } }
        });
        searchFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("DisplaySearch"),
            Value = "False",
            Setters = { new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) } }
        });

        var searchBar = new SearchBar
        {
            StyleId = "SearchBar",
            Placeholder = UIResources.SearchYourArtistsPlaceholder
        };
        SearchBar = searchBar;
        searchBar.SetValue(iOSSpecific.SearchBar.SearchBarStyleProperty, iOSSpecific.UISearchBarStyle.Minimal);
        searchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchTerm", BindingMode.TwoWay));

        var stoppedTypingBehavior = new UserStoppedTypingBehavior
        {
            CommandParameter = searchBar,
            MinimumLengthThreshold = 3,
            ShouldDismissKeyboardAutomatically = true,
            StoppedTypingTimeThreshold = 1500
        };
        stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandProperty, "SearchChangedCommand");
        searchBar.Behaviors.Add(stoppedTypingBehavior);

        searchFrame.Content = searchBar;
        contentGrid.Add(searchFrame);

        var headingLabel = new Label
        {
            Margin = new Thickness(0, 16, 0, 0),
            Style = GetStaticResource<Style>("heading-h2")
        };
        Grid.SetRow(headingLabel, 2);
        Grid.SetColumnSpan(headingLabel, 2);
        headingLabel.SetBinding(VisualElement.IsVisibleProperty, "DisplayListHeading");
        headingLabel.SetBinding(Label.TextProperty, "Heading");
        contentGrid.Add(headingLabel);

        var switchLayoutLabel = new Label
        {
            Margin = new Thickness(0, 16, 0, 0),
            FontFamily = "Figtree-Bold",
            HorizontalOptions = LayoutOptions.End,
            TextColor = GetStaticResource<Color>("LinkPurple")
        };
        Grid.SetRow(switchLayoutLabel, 2);
        Grid.SetColumnSpan(switchLayoutLabel, 2);
        switchLayoutLabel.SetBinding(VisualElement.IsVisibleProperty, "DisplayListHeading");
        switchLayoutLabel.SetBinding(Label.TextProperty, "SwitchLayoutLabel");
        switchLayoutLabel.GestureRecognizers.Add(CreateTap("SwitchLayoutCommand"));
        contentGrid.Add(switchLayoutLabel);

        var refreshView = new RefreshView { Margin = new Thickness(0, 16, 0, 0) };
        Grid.SetRow(refreshView, 3);
        Grid.SetColumnSpan(refreshView, 2);
        refreshView.SetBinding(RefreshView.CommandProperty, "RefreshArtistsDataCommand");
        refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");

        var artistsView = new CollectionView
        {
            ItemTemplate = new DataTemplate(new ArtistItemTemplate { Root = this }.LoadDataTemplate),
            Footer = new BoxView
            {
                BackgroundColor = Colors.Transparent,
                HeightRequest = 24,
                Color = Colors.Transparent
            }
        };
        artistsView.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
        artistsView.SetBinding(ItemsView.ItemsSourceProperty, "FilteredArtists");
        artistsView.SetBinding(ItemsView.RemainingItemsThresholdProperty, "ItemsInView");
        artistsView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "LoadMoreCommand");

        var noItemsLabel = new Label
        {
            Style = GetStaticResource<Style>("noitems-label"),
            Text = UIResources.ArtistsNoItems
        };
        noItemsLabel.Triggers.Add(new DataTrigger(typeof(Label))
        {
            Binding = new Binding("IsBusy"),
            Value = "False",
            Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
        });
        noItemsLabel.Triggers.Add(new DataTrigger(typeof(Label))
        {
            Binding = new Binding("IsBusy"),
            Value = "True",
            Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
        });
        artistsView.EmptyView = noItemsLabel;

        refreshView.Content = artistsView;
        contentGrid.Add(refreshView);

        var fadeBox = new BoxView
        {
            HeightRequest = 12,
            HorizontalOptions = LayoutOptions.Fill,
            Opacity = 0.5,
            VerticalOptions = LayoutOptions.End,
            Color = Colors.Transparent,
            Background = new LinearGradientBrush
            {
                EndPoint = new Point(0, 1),
                GradientStops =
                {
                    new GradientStop { Offset = 0, Color = Colors.Transparent },
                    new GradientStop { Offset = 1, Color = GetStaticResource<Color>("PageBackground") }
                }
            }
        };
        Grid.SetRow(fadeBox, 3);
        Grid.SetColumnSpan(fadeBox, 2);
        contentGrid.Add(fadeBox);

        pageGrid.Add(contentGrid);

        var busyIndicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(busyIndicator, 0);
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
        pageGrid.Add(busyIndicator);

        var dataLoadFailedView = new DataLoadFailedView();
        Grid.SetRow(dataLoadFailedView, 0);
        dataLoadFailedView.SetBinding(DataLoadFailedView.IsOfflineProperty, "IsOffline");
        dataLoadFailedView.SetBinding(VisualElement.IsVisibleProperty, "LoadingDataFailed");
        dataLoadFailedView.SetBinding(DataLoadFailedView.RetryCommandProperty, "LoadArtistsCommand");
        pageGrid.Add(dataLoadFailedView);

        var connectivityMessageView = new ConnectivityMessageView { VerticalOptions = LayoutOptions.End };
        Grid.SetRow(connectivityMessageView, 0);
        connectivityMessageView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "InternetConnTemplate");
        pageGrid.Add(connectivityMessageView);

        var tabBar = new AppTabBarView();
        Grid.SetRow(tabBar, 1);
        tabBar.SetValue(AppTabBarView.CurrentTabProperty, "Account");
        tabBar.SetBinding(AppTabBarView.NavigateCommandProperty, "TabNavigateCommand");
        pageGrid.Add(tabBar);

        Content = pageGrid;
    }

    private Image CreateIcon(string source, string commandPath)
    {
        var icon = new Image
        {
            HorizontalOptions = LayoutOptions.End,
            Source = ImageSource.FromFile(source),
            Style = GetStaticResource<Style>("icon")
        };
        icon.GestureRecognizers.Add(CreateTap(commandPath));
        return icon;
    }

    private static TapGestureRecognizer CreateTap(string commandPath)
    {
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        return tap;
    }

    /// <summary>
    /// Looks in the page's own resources first, then the application's; a key missing from both
    /// throws, and a wrong T fails the cast.
    /// </summary>
    private T GetStaticResource<T>(string key) =>
        (T)(Resources.TryGetValue(key, out var value) ? value : Application.Current!.Resources[key]);

    private sealed class ArtistItemTemplate
    {
        internal ArtistsPage Root;

        internal object LoadDataTemplate()
        {
            var artistView = new SelectableUserArtistListView();
            artistView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "ArtistListViewTemplate");
            artistView.SetBinding(SelectableUserArtistListView.ArtistProperty, ".");
            artistView.SetBinding(SelectableUserArtistListView.SelectedProperty, nameof(SelectableUserArtist.Selected));
            // Binds through Root because each item's BindingContext is its artist, not the page's
            // view model.
            artistView.SetBinding(SelectableUserArtistListView.NavigateCommandProperty, new Binding("BindingContext.NavigateToArtistCommand", source: Root));
            artistView.SetBinding(SelectableUserArtistListView.SelectCommandProperty, new Binding("BindingContext.ItemSelectedCommand", source: Root));
            return artistView;
        }
    }
}
