/*
 * Builds, in code, the visual tree for one release list item. It is a two-column card with artwork
 * on the left, date, title, artist and label text on the right, a play icon, and a row of badges
 * below. The root grid takes the templated view as its binding context, so every binding path
 * starts at the view's bindable properties. Whether DateSent falls today, checked through
 * IsTodayConverter, drives most of the look through data triggers. Resources are fetched through
 * LookupResource each time the tree is built.
 */
using CommunityToolkit.Maui.Converters;
using valraNix.Converters;
using Microsoft.Maui.Controls.Shapes;

namespace valraNix.Resources.ControlTemplates;

public partial class AppTemplatesDictionary
{
    /// <summary>
    /// Searches this dictionary first, then the application's resources, and returns null when
    /// neither holds the key. It runs while a template is being built rather than when the
    /// dictionary is constructed, so application-level keys present by then are found. A null
    /// result passes through the callers' reference-type casts and leaves the fill or style unset.
    /// </summary>
    private object LookupResource(string key)
    {
        if (TryGetValue(key, out var value))
        {
            return value;
        }
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Creates a new single-tap recognizer on each call, since every view needs its own. The
    /// command is bound by path against the binding context the recognizer inherits, which is the
    /// templated view. The parameter is bound to ReleaseListItem, so the command receives the
    /// release item itself rather than the view.
    /// </summary>
    private static TapGestureRecognizer CreateTapGesture(string commandPath)
    {
        var tap = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 1
        };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ReleaseListItem"));
        return tap;
    }

    /// <summary>
    /// Returns a fresh tree on every call; the ControlTemplate around it calls it once per
    /// templated view, so no element is shared between list items.
    /// </summary>
    private Grid LoadReleaseListItemTemplate()
    {
        // Column 0 is 76 wide to fit the artwork frame's 16 left margin plus its 60 width, and the
        // rows of 119 and 35 add up to the 154 height request.
        var grid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 16),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(76)),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 16,
            HeightRequest = 154,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(119)),
                new RowDefinition(new GridLength(35))
            },
            RowSpacing = 0,
            VerticalOptions = LayoutOptions.Start
        };
        // All child bindings inherit this context, so a path like "ReleaseListItem.Title" means
        // the view's ReleaseListItem property and then its Title.
        grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
        // Tapping anywhere on the card runs NavigateCommand; the artwork frame below gets its own
        // recognizer for the same command.
        grid.GestureRecognizers.Add(CreateTapGesture("NavigateCommand"));

        // Shown only when DateSent is today. It is added before the background rectangle, which
        // therefore paints over it wherever they overlap.
        var highlightBorder = new RoundRectangle
        {
            CornerRadius = new CornerRadius(8),
            Fill = (Color)LookupResource("BoxHighlightBorder"),
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(highlightBorder, 0);
        Grid.SetRowSpan(highlightBorder, 2);
        Grid.SetColumn(highlightBorder, 0);
        Grid.SetColumnSpan(highlightBorder, 2);
        highlightBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()));
        grid.Children.Add(highlightBorder);

        var backgroundRect = new RoundRectangle
        {
            Margin = new Thickness(0, 2, 0, 0),
            CornerRadius = new CornerRadius(8),
            Fill = (Color)LookupResource("FrameBackground"),
            HeightRequest = 146,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(backgroundRect, 0);
        Grid.SetRowSpan(backgroundRect, 2);
        Grid.SetColumn(backgroundRect, 0);
        Grid.SetColumnSpan(backgroundRect, 2);

        // When the release is not today, the background drops its 2-unit top margin. When it is
        // today, the background keeps the margin and switches its fill to the highlight
        // background, so the two triggers pick between two looks.
        DataTrigger notBackgroundTrigger = new DataTrigger(typeof(RoundRectangle))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()),
            Value = "False",
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) }
            }
        };
        backgroundRect.Triggers.Add(notBackgroundTrigger);

        DataTrigger backgroundTrigger = new DataTrigger(typeof(RoundRectangle))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()),
            Value = "True",
            Setters =
            {
                new Setter { Property = Shape.FillProperty, Value = LookupResource("BoxHighlightBackground") }
            }
        };
        backgroundRect.Triggers.Add(backgroundTrigger);
        grid.Children.Add(backgroundRect);

        // The 16 top margin matches the details stack's top margin, so the artwork lines up with
        // the date line.
        var artworkFrame = new Frame
        {
            Margin = new Thickness(16, 16, 0, 0),
            Padding = new Thickness(0),
            BackgroundColor = Color.FromArgb("#4D5968"),
            HeightRequest = 60,
            VerticalOptions = LayoutOptions.Start,
            WidthRequest = 60
        };
        Grid.SetRow(artworkFrame, 0);
        Grid.SetColumn(artworkFrame, 0);
        artworkFrame.GestureRecognizers.Add(CreateTapGesture("NavigateCommand"));

        var artworkImage = new Image
        {
            Margin = new Thickness(0, 0, 0, 0),
            HeightRequest = 60,
            WidthRequest = 60
        };
        artworkImage.SetBinding(Image.SourceProperty, new Binding("ReleaseListItem.Artwork"));
        artworkFrame.Content = artworkImage;
        grid.Children.Add(artworkFrame);

        var detailsStack = new VerticalStackLayout
        {
            Margin = new Thickness(0, 16, 0, 0),
            Spacing = 0,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(detailsStack, 0);
        Grid.SetColumn(detailsStack, 1);

        // Starts from the itemtype-frame style. For today's releases the trigger colours it copper
        // and adds an 8 bottom margin; otherwise it turns transparent with no padding or margin,
        // so the date reads as plain text.
        var datesFrame = new Frame
        {
            Margin = new Thickness(0, 0, 0, 0),
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)LookupResource("itemtype-frame")
        };

        DataTrigger todayDateTrigger = new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()),
            Value = "true",
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = LookupResource("Copper") },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 8) }
            }
        };
        datesFrame.Triggers.Add(todayDateTrigger);

        DataTrigger notTodayDateTrigger = new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()),
            Value = "false",
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, Value = new Thickness(0, 0, 0, 0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) }
            }
        };
        datesFrame.Triggers.Add(notTodayDateTrigger);

        var datesLabel = new Label
        {
            Style = (Style)LookupResource("date-normal")
        };
        datesLabel.SetBinding(Label.TextProperty, new Binding("ReleaseListItem.DateSent", converter: new DateToStringConverter()));

        // The text comes from DateToStringConverter, while the style comes from a separate binding
        // through LabelDateToStyleConverter, whose result is matched against style key names.
        // "date-today" or "date-recent" swap in that style, and any other result leaves the
        // initial "date-normal" style. For example, a result of "date-recent" fires only the
        // second trigger, which applies the style found under that key.
        DataTrigger dateTodayStyleTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new LabelDateToStyleConverter()),
            Value = "date-today",
            Setters =
            {
                new Setter { Property = VisualElement.StyleProperty, Value = LookupResource("date-today") }
            }
        };
        datesLabel.Triggers.Add(dateTodayStyleTrigger);

        DataTrigger dateRecentStyleTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new LabelDateToStyleConverter()),
            Value = "date-recent",
            Setters =
            {
                new Setter { Property = VisualElement.StyleProperty, Value = LookupResource("date-recent") }
            }
        };
        datesLabel.Triggers.Add(dateRecentStyleTrigger);
        datesFrame.Content = datesLabel;
        detailsStack.Children.Add(datesFrame);

        // Title, artist and label lines truncate at the tail and keep a 16 right margin from the
        // card edge.
        var releaseTitleLabel = new Label
        {
            Margin = new Thickness(0, 0, 16, 0),
            FontFamily = "Figtree-SemiBold",
            FontSize = 16,
            HeightRequest = 26,
            LineBreakMode = LineBreakMode.TailTruncation,
            TextColor = new Color(1, 1, 1, 1),
            VerticalOptions = LayoutOptions.Start
        };
        releaseTitleLabel.SetBinding(Label.TextProperty, new Binding(path: "ReleaseListItem.Title"));
        detailsStack.Children.Add(releaseTitleLabel);

        var releaseArtistLabel = new Label
        {
            Margin = new Thickness(0, 0, 16, 0),
            FontFamily = "Figtree-SemiBold",
            FontSize = 14,
            HeightRequest = 26,
            LineBreakMode = LineBreakMode.TailTruncation
        };
        releaseArtistLabel.SetBinding(Label.TextProperty, new Binding(path: "ReleaseListItem.Artist"));
        detailsStack.Children.Add(releaseArtistLabel);

        var releaseLabelLabel = new Label
        {
            Margin = new Thickness(0, 0, 16, 0),
            FontSize = 10,
            HeightRequest = 25,
            LineBreakMode = LineBreakMode.TailTruncation
        };
        releaseLabelLabel.SetBinding(Label.TextProperty, new Binding(path: "ReleaseListItem.Label"));
        releaseLabelLabel.TextColor = (Color)LookupResource("SubBlue");
        detailsStack.Children.Add(releaseLabelLabel);
        grid.Children.Add(detailsStack);

        // Shares the details stack's cell and is aligned to its end, overlapping the top of the
        // text area. Because it is added later, it draws on top of the stack. Its own recognizer
        // runs PlayOnSpotifyCommand with the release item as the parameter.
        var playOnSpotifyImage = new Image
        {
            Margin = new Thickness(14),
            HorizontalOptions = LayoutOptions.End,
            Source = ImageSource.FromFile("spotify"),
            Style = (Style)LookupResource("icon-vsmall"),
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(playOnSpotifyImage, 0);
        Grid.SetColumn(playOnSpotifyImage, 1);
        playOnSpotifyImage.GestureRecognizers.Add(CreateTapGesture("PlayOnSpotifyCommand"));
        grid.Children.Add(playOnSpotifyImage);

        // Row 1, the 35-high strip under the text, holds up to three badges side by side; a hidden
        // badge takes no space in the stack.
        var badgesStack = new HorizontalStackLayout
        {
            Spacing = 4,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(badgesStack, 1);
        Grid.SetColumn(badgesStack, 1);

        var playlistTypeFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        // The playlist badge appears only when PlaylistId is not null. It has no base style, so
        // its look comes only from the two PlaylistDefault triggers: "True" selects the purple
        // frame style and "False" the playlist frame style.
        playlistTypeFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "ReleaseListItem.PlaylistId", converter: new IsNotNullConverter()));

        DataTrigger defaultPlaylistTrigger = new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseListItem.PlaylistDefault"),
            Value = "True",
            Setters =
            {
                new Setter { Property = VisualElement.StyleProperty, Value = LookupResource("itemtype-framepurple") }
            }
        };
        playlistTypeFrame.Triggers.Add(defaultPlaylistTrigger);

        DataTrigger nonDefaultPlaylistTrigger = new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseListItem.PlaylistDefault"),
            Value = "False",
            Setters =
            {
                new Setter { Property = VisualElement.StyleProperty, Value = LookupResource("itemtype-frameplaylist") }
            }
        };
        playlistTypeFrame.Triggers.Add(nonDefaultPlaylistTrigger);

        var playlistLabel = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = (Style)LookupResource("itemtype-label")
        };
        playlistLabel.SetBinding(Label.TextProperty, new Binding(path: "ReleaseListItem.PlaylistName", converter: new PlaylistNameTruncateConverter()));
        playlistTypeFrame.Content = playlistLabel;
        badgesStack.Children.Add(playlistTypeFrame);

        // The release type and track count badges both start with the blue frame style and switch
        // to the lighter blue one when the release date is today.
        var itemTypeFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)LookupResource("itemtype-frameblue"),
            VerticalOptions = LayoutOptions.Center
        };

        DataTrigger itemTypeTodayTrigger = new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()),
            Value = "true",
            Setters =
            {
                new Setter { Property = VisualElement.StyleProperty, Value = LookupResource("itemtype-framelighterblue") }
            }
        };
        itemTypeFrame.Triggers.Add(itemTypeTodayTrigger);

        var itemTypeLabel = new Label
        {
            Style = (Style)LookupResource("itemtype-label")
        };
        itemTypeLabel.SetBinding(Label.TextProperty, new Binding("ReleaseListItem.ReleaseType"));
        itemTypeFrame.Content = itemTypeLabel;
        badgesStack.Children.Add(itemTypeFrame);

        var numTracksFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)LookupResource("itemtype-frameblue"),
            VerticalOptions = LayoutOptions.Center
        };

        DataTrigger numTracksTodayTrigger = new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseListItem.DateSent", converter: new IsTodayConverter()),
            Value = "true",
            Setters =
            {
                new Setter { Property = VisualElement.StyleProperty, Value = LookupResource("itemtype-framelighterblue") }
            }
        };
        numTracksFrame.Triggers.Add(numTracksTodayTrigger);

        var numTracksLabel = new Label
        {
            Style = (Style)LookupResource("itemtype-label")
        };
        numTracksLabel.SetBinding(Label.TextProperty, new Binding("ReleaseListItem.NumberOfTracks", converter: new NumberOfTracksStringConverter()));
        numTracksFrame.Content = numTracksLabel;
        badgesStack.Children.Add(numTracksFrame);
        grid.Children.Add(badgesStack);

        return grid;
    }
}
