/*
 * Builds a popup in code that slides in and out from the bottom and closes when its dimmed
 * background is tapped. It holds a heading with a close icon, a search bar, a busy indicator, a
 * no-matches label, two bound result lists and an Add button, all bound by property name to the
 * view model in BindingContext. LoadDataCommand runs when the page raises Loaded, and
 * SearchChangedCommand runs when typing pauses. Rows in both lists share a bordered frame from
 * CreateResultFrame, whose tap command is looked up on the ancestor AddPlaylistFilterViewModel and
 * receives the tapped item.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Core.Extensions;
using rennozo.Models.Resources;
using valraNix.Controls;
using valraNix.ViewModels.Popups;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Mopups.Animations;
using Mopups.Enums;
using Mopups.Pages;
using Mopups.Services;
using iOSSpecific = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace valraNix.Views.Popups;

/// <summary>
/// Represents a popup page in a cross-platform mobile application built using .NET MAUI.
/// </summary>
/// <remarks>AddPlaylistFilterPopup is used to display a popup for adding playlist filters within the application.
/// It inherits from Mopups' PopupPage, allowing integration with the standard popup page lifecycle and appearance.</remarks>
public partial class AddPlaylistFilterPopup : PopupPage
{
    public AddPlaylistFilterPopup(AddPlaylistFilterViewModel viewModel)
    {
        InitializeComponent();
        // Every binding in the tree is path-only, so the commands and texts resolve only once this
        // context is assigned.
        BindingContext = viewModel;
    }

    /// <summary>
    /// Assigned inside InitializeComponent, and it is also the parameter passed to
    /// SearchChangedCommand.
    /// </summary>
    private Microsoft.Maui.Controls.SearchBar SearchBar;

	/// <summary>
	/// Initializes a new instance of the AddPlaylistFilterPopup class.
	/// </summary>
	/// <remarks>Call this constructor to create a popup page for adding playlist filters. The page
	/// components are initialized automatically as part of object construction.</remarks>
    public AddPlaylistFilterPopup()
    {
        // No binding context is set here, so the commands and texts stay unresolved until one is
        // assigned.
        InitializeComponent();
    }

    /// <summary>
    /// Lets nullable analysis accept both constructors, because this method assigns SearchBar.
    /// InvertedBoolConverter is added first because it is read back from Resources below. The
    /// no-matches label starts hidden and shows only when Searching is false and NoMatchesFound is
    /// true. The search frame follows IsNotBusy, and both result lists hide while Searching is
    /// true. SearchChangedCommand fires after one second without typing, and only once at least
    /// three characters have been typed.
    /// </summary>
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
        BindableLayout.SetItemTemplate(genreArtistResults, CreateGenreArtistResultTemplate());

        // Playlist filter results
        var playlistFilterResults = new VerticalStackLayout();
        playlistFilterResults.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MatchingResults"));
        playlistFilterResults.SetBinding(VisualElement.IsVisibleProperty, new Binding("Searching", converter: invertedBoolConverter));
        BindableLayout.SetItemTemplate(playlistFilterResults, CreatePlaylistFilterResultTemplate());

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
        // The page's own dictionary is checked first, so a key added there overrides the
        // application's.
        if (Resources.TryGetValue(key, out var value))
        {
            return (T)value;
        }

        // The indexer throws when the key exists in neither dictionary, and the cast throws on a
        // type mismatch. For example, "heading-h2-popup" is never added to the page, so it must
        // come from Application.Current.
        return (T)Application.Current!.Resources[key];
    }

	/// <summary>
	/// Creates a result's border, coloured when selected and tapped with the given command, and its grid.
	/// </summary>
	private (Border, Grid) CreateResultFrame(string selectedCommand)
	{
		// The 16-unit bottom margin spaces the rows stacked in the result lists.
		var resultBorder = new Border
		{
			Margin = new Thickness(0, 0, 0, 16)
		};

		// Paired with the false trigger below, so the background is set whichever way Selected is.
		// If Selected is neither true nor false, neither trigger applies.
		var selectedTrigger = new DataTrigger(typeof(Border))
		{
			Binding = new Binding("Selected"),
			Value = true
		};
		// FindResource returns null for a missing key, so the setter then applies a null colour.
		selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ItemSelectedBackground") });
		resultBorder.Triggers.Add(selectedTrigger);

		var notSelectedTrigger = new DataTrigger(typeof(Border))
		{
			Binding = new Binding("Selected"),
			Value = false
		};
		notSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#3c4755") });
		resultBorder.Triggers.Add(notSelectedTrigger);

		var tapGesture = new TapGestureRecognizer
		{
			NumberOfTapsRequired = 1
		};
		// Each row's own context is the result item, so the command is found on the nearest
		// ancestor whose BindingContext is an AddPlaylistFilterViewModel.
		tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
			selectedCommand,
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AddPlaylistFilterViewModel))));
		// The "." path passes the whole result item as the command parameter.
		tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		resultBorder.GestureRecognizers.Add(tapGesture);

		// Columns are an auto-sized image slot, the text taking the remaining width, and a fixed
		// 20-unit slot for the tick.
		var grid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(20))
			},
			ColumnSpacing = 12,
			RowSpacing = 0
		};

		// Callers fill the grid and then set it as the border's content.
		return (resultBorder, grid);
	}

	/// <summary>
	/// Creates the template for a selectable artist search result.
	/// </summary>
	private DataTemplate CreateGenreArtistResultTemplate()
	{
		// The factory runs once for each item, so every row gets its own controls and triggers.
		return new DataTemplate(() =>
		{
			var (resultBorder, grid) = CreateResultFrame("GenreArtistResultSelectedCommand");

			var imageFrame = new Border
			{
				Padding = new Thickness(0),
				HeightRequest = 48,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = 48
			};
			Grid.SetColumn(imageFrame, 0);

			var frameDisabledTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			// Disabled artists are dimmed to half opacity on a light background.
			frameDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
			frameDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#f5f5f5") });
			imageFrame.Triggers.Add(frameDisabledTrigger);

			var frameNotSelectedTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Selected"),
				Value = false
			};
			// Resource lookup happens when the template builds a row, not when the page is built.
			frameNotSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ImageFrameBackground") });
			imageFrame.Triggers.Add(frameNotSelectedTrigger);

			var artistImage = new Image
			{
				Aspect = Aspect.AspectFill
			};
			artistImage.SetBinding(Image.SourceProperty, new Binding("Image"));

			var imageDisabledTrigger = new DataTrigger(typeof(Image))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			imageDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
			artistImage.Triggers.Add(imageDisabledTrigger);

			imageFrame.Content = artistImage;
			grid.Children.Add(imageFrame);

			var textStack = new VerticalStackLayout
			{
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(textStack, 0);
			Grid.SetColumn(textStack, 1);

			var nameLabel = new Label
			{
				Margin = new Thickness(0, 1, 0, 0),
				FontFamily = "Figtree-SemiBold",
				FontSize = 16,
				TextColor = Colors.White
			};
			Grid.SetRow(nameLabel, 0);
			Grid.SetColumn(nameLabel, 1);
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

			var nameNotSelectedTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("Selected"),
				Value = false
			};
			nameNotSelectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#fff") });
			nameLabel.Triggers.Add(nameNotSelectedTrigger);

			var nameDisabledTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			nameDisabledTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("DisabledText") });
			nameLabel.Triggers.Add(nameDisabledTrigger);

			textStack.Children.Add(nameLabel);

			var genreLabel = new Label
			{
				Margin = new Thickness(0, 4, 0, 0),
				FontSize = 12,
				TextColor = FindResource("SubBlue") as Color,
				TextType = TextType.Html
			};
			// GenreList is rendered as HTML text, not plain text.
			genreLabel.SetBinding(Label.TextProperty, new Binding("GenreList"));
			textStack.Children.Add(genreLabel);

			grid.Children.Add(textStack);

			var selectedTick = new Image
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.End,
				Source = ImageSource.FromFile("selectedtick"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			Grid.SetColumn(selectedTick, 2);
			// The tick shows only while the item's Selected is true.
			selectedTick.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
			grid.Children.Add(selectedTick);

			resultBorder.Content = grid;
			return resultBorder;
		});
	}

	/// <summary>
	/// Creates the template for a selectable artist, label or genre filter result.
	/// </summary>
	private DataTemplate CreatePlaylistFilterResultTemplate()
	{
		return new DataTemplate(() =>
		{
			// Rows here tap ResultSelectedCommand, while the other template taps
			// GenreArtistResultSelectedCommand.
			var (resultBorder, grid) = CreateResultFrame("ResultSelectedCommand");

			// Artist filters show the artist's image
			var imageFrame = new Border
			{
				Padding = new Thickness(0),
				HeightRequest = 48,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 48
			};
			// Only artist filters show the image, but the auto column keeps its 12-unit spacing
			// even when the image is hidden.
			imageFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsArtist"));

			var frameDisabledTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			frameDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
			frameDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#f5f5f5") });
			imageFrame.Triggers.Add(frameDisabledTrigger);

			var frameNotSelectedTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Selected"),
				Value = false
			};
			frameNotSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ImageFrameBackground") });
			imageFrame.Triggers.Add(frameNotSelectedTrigger);

			var filterImage = new Image
			{
				Aspect = Aspect.AspectFill
			};
			filterImage.SetBinding(Image.SourceProperty, new Binding("Image"));
			imageFrame.Content = filterImage;
			// Add takes the column first, then the row.
			grid.Add(imageFrame, 0, 0);

			var textStack = new VerticalStackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.Center
			};
			var noImageTrigger = new DataTrigger(typeof(VerticalStackLayout))
			{
				Binding = new Binding("IsArtist"),
				Value = false
			};
			// When the image is hidden, the -12 margin cancels the column spacing, so the text
			// lines up with the row's left edge.
			noImageTrigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(-12, 0, 0, 0) });
			textStack.Triggers.Add(noImageTrigger);

			var nameLabel = new Label
			{
				Margin = new Thickness(0, 1, 0, 0),
				FontFamily = "Figtree-SemiBold",
				FontSize = 16,
				TextColor = Colors.White
			};
			nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));

			var nameDisabledTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			nameDisabledTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("DisabledText") });
			nameLabel.Triggers.Add(nameDisabledTrigger);
			textStack.Children.Add(nameLabel);

			var disabledLabel = new Label
			{
				Margin = new Thickness(0, 4, 0, 0),
				FontAttributes = FontAttributes.Italic,
				FontSize = 12,
				TextColor = FindResource("DisabledText") as Color
			};
			// The italic note shows only for disabled items and displays their DisabledMessage.
			disabledLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Disabled"));
			disabledLabel.SetBinding(Label.TextProperty, new Binding("DisabledMessage"));
			textStack.Children.Add(disabledLabel);
			grid.Add(textStack, 1, 0);

			var selectedTick = new Image
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.End,
				Source = ImageSource.FromFile("selectedtick"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			selectedTick.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
			// The tick sits in the fixed 20-unit third column.
			grid.Add(selectedTick, 2, 0);

			resultBorder.Content = grid;
			return resultBorder;
		});
	}

	/// <summary>
	/// Checks the same two dictionaries as GetStaticResource, but returns null instead of throwing
	/// when a key is missing.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;

		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;

		return null;
	}
}
