/*
 * Builds in code the view tree for one release-notification row, for use as the content of the
 * release list item template. The root grid takes the templated ReleaseListView as its binding
 * context, so every binding path below resolves against that view. These paths are its commands
 * (NavigateCommand, PlayOnSpotifyCommand) and its ReleaseNotification with that object's Release
 * and Playlist. Most styling is looked up by key through FindResource while the tree is built.
 * Whether DateSent falls on today, as reported by IsTodayConverter, drives the highlight strip,
 * background fill, date badge and tag colours through bindings and data triggers.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using valraNix.Converters;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls.Shapes;
using valraNix.Controls;

namespace valraNix.Resources.ControlTemplates;

public partial class AppTemplatesDictionary : ResourceDictionary
{
    // Content of the release list item template; its binding context is the templated ReleaseListView.
    private View CreateReleaseListViewTemplateContent()
    {
        // The row heights add up to the grid's HeightRequest: 119 + 35 = 154. The first column is
        // 76 wide, which is the artwork's 16 left margin plus its 60 width.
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
        // Without this binding, the paths below would resolve against whatever context the
        // template inherits rather than against the ReleaseListView.
        grid.SetBinding(BindableObject.BindingContextProperty, new Binding { Source = RelativeBindingSource.TemplatedParent });

        // A tap anywhere on the row runs NavigateCommand with the whole notification as the
        // parameter.
        var gridTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        gridTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
        gridTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ReleaseNotification");
        grid.GestureRecognizers.Add(gridTap);

        // Highlight strip shown for notifications sent today
        var highlightBorder = new RoundRectangle
        {
            CornerRadius = new CornerRadius(8),
            Fill = (Color)FindResource("BoxHighlightBorder"),
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.Fill
        };
        // The strip spans both rows and both columns so it sits behind the rest of the row.
        Grid.SetRow(highlightBorder, 0);
        Grid.SetRowSpan(highlightBorder, 2);
        Grid.SetColumn(highlightBorder, 0);
        Grid.SetColumnSpan(highlightBorder, 2);
        // The strip is visible only when IsTodayConverter reports DateSent as today.
        highlightBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()));
        grid.Children.Add(highlightBorder);

        // The 2-unit top margin leaves a band above the background where the highlight strip
        // behind it can show.
        var background = new RoundRectangle
        {
            Margin = new Thickness(0, 2, 0, 0),
            CornerRadius = new CornerRadius(8),
            Fill = (Color)FindResource("FrameBackground"),
            HeightRequest = 146,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(background, 0);
        Grid.SetRowSpan(background, 2);
        Grid.SetColumn(background, 0);
        Grid.SetColumnSpan(background, 2);
        // When the date is not today, the top margin is set to 0, so the background no longer
        // leaves the band.
        background.Triggers.Add(new DataTrigger(typeof(RoundRectangle))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()),
            Value = "False",
            Setters = { new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) } }
        });
        // Items sent today swap the background fill to the BoxHighlightBackground resource.
        background.Triggers.Add(new DataTrigger(typeof(RoundRectangle))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()),
            Value = "True",
            Setters = { new Setter { Property = Shape.FillProperty, Value = FindResource("BoxHighlightBackground") } }
        });
        grid.Children.Add(background);

        // Artwork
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
        // The artwork has its own tap recognizer that binds the same command and parameter as the
        // row.
        var artworkTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        artworkTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
        artworkTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ReleaseNotification");
        artworkFrame.GestureRecognizers.Add(artworkTap);
        // The image is the same 60x60 size as the frame around it and has zero margin, so it fills
        // the frame.
        var artwork = new Image
        {
            Margin = new Thickness(0, 0, 0, 0),
            HeightRequest = 60,
            WidthRequest = 60
        };
        artwork.SetBinding(Image.SourceProperty, "ReleaseNotification.Release.Artwork");
        artworkFrame.Content = artwork;
        grid.Children.Add(artworkFrame);

        // Date, title, artist and label
        var details = new VerticalStackLayout
        {
            Margin = new Thickness(0, 16, 0, 0),
            Spacing = 0,
            VerticalOptions = LayoutOptions.Start
        };
        // The details start 16 units down, the same top margin as the artwork, so the two line up
        // at the top.
        Grid.SetRow(details, 0);
        Grid.SetColumn(details, 1);

        var dateFrame = new Frame
        {
            Margin = new Thickness(0, 0, 0, 0),
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)FindResource("itemtype-frame")
        };
        // When today, the date frame turns copper and gets 8 units below it. When not today, it
        // becomes transparent with no padding or margin, so the date reads as plain text.
        dateFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()),
            Value = "true",
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("Copper") },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 8) }
            }
        });
        dateFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()),
            Value = "false",
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Frame.PaddingProperty, Value = new Thickness(0, 0, 0, 0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) }
            }
        });

        // date-normal is the fallback style. It stays in place unless LabelDateToStyleConverter
        // returns one of the two keys checked below.
        var dateLabel = new Label { Style = (Style)FindResource("date-normal") };
        dateLabel.SetBinding(Label.TextProperty, new Binding("ReleaseNotification.DateSent", converter: new DateToStringConverter()));
        // Each trigger matches the converter's string result against a style key and applies the
        // resource with that same key.
        dateLabel.Triggers.Add(new DataTrigger(typeof(Label))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new LabelDateToStyleConverter()),
            Value = "date-today",
            Setters = { new Setter { Property = VisualElement.StyleProperty, Value = FindResource("date-today") } }
        });
        dateLabel.Triggers.Add(new DataTrigger(typeof(Label))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new LabelDateToStyleConverter()),
            Value = "date-recent",
            Setters = { new Setter { Property = VisualElement.StyleProperty, Value = FindResource("date-recent") } }
        });
        dateFrame.Content = dateLabel;
        details.Children.Add(dateFrame);

        // Title, artist and record label all have fixed heights, a 16-unit right margin and tail
        // truncation, so long text stays on one line.
        var titleLabel = new Label
        {
            Margin = new Thickness(0, 0, 16, 0),
            FontFamily = "Figtree-SemiBold",
            FontSize = 16,
            HeightRequest = 26,
            LineBreakMode = LineBreakMode.TailTruncation,
            TextColor = Colors.White,
            VerticalOptions = LayoutOptions.Start
        };
        titleLabel.SetBinding(Label.TextProperty, "ReleaseNotification.Release.Title");
        details.Children.Add(titleLabel);

        var artistLabel = new Label
        {
            Margin = new Thickness(0, 0, 16, 0),
            FontFamily = "Figtree-SemiBold",
            FontSize = 14,
            HeightRequest = 26,
            LineBreakMode = LineBreakMode.TailTruncation
        };
        artistLabel.SetBinding(Label.TextProperty, "ReleaseNotification.Release.Artist");
        details.Children.Add(artistLabel);

        var recordLabel = new Label
        {
            Margin = new Thickness(0, 0, 16, 0),
            FontSize = 10,
            HeightRequest = 25,
            LineBreakMode = LineBreakMode.TailTruncation,
            TextColor = (Color)FindResource("SubBlue")
        };
        recordLabel.SetBinding(Label.TextProperty, "ReleaseNotification.Release.Label");
        details.Children.Add(recordLabel);
        grid.Children.Add(details);

        // Play on Spotify
        var spotifyIcon = new Image
        {
            Margin = new Thickness(14),
            HorizontalOptions = LayoutOptions.End,
            Source = ImageSource.FromFile("spotify"),
            Style = (Style)FindResource("icon-vsmall"),
            VerticalOptions = LayoutOptions.Start
        };
        // The icon sits at the end of column 1, row 0, on top of the details stack in the same
        // cell.
        Grid.SetRow(spotifyIcon, 0);
        Grid.SetColumn(spotifyIcon, 1);
        // This tap runs PlayOnSpotifyCommand with the notification, separately from the row's
        // navigate tap.
        var spotifyTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        spotifyTap.SetBinding(TapGestureRecognizer.CommandProperty, "PlayOnSpotifyCommand");
        spotifyTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ReleaseNotification");
        spotifyIcon.GestureRecognizers.Add(spotifyTap);
        grid.Children.Add(spotifyIcon);

        // Playlist, release type and number of tracks
        var tags = new HorizontalStackLayout
        {
            Spacing = 4,
            VerticalOptions = LayoutOptions.Start
        };
        // The tags occupy row 1, which is 35 tall, below the details in column 1.
        Grid.SetRow(tags, 1);
        Grid.SetColumn(tags, 1);

        var playlistFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        // The playlist tag is shown only when PlaylistId is not null.
        playlistFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ReleaseNotification.PlaylistId", converter: new IsNotNullConverter()));
        // The frame's style comes only from Playlist.Default: True selects itemtype-framepurple
        // and False selects itemtype-frameplaylist. If neither trigger matches, the frame keeps no
        // explicit style.
        playlistFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseNotification.Playlist.Default"),
            Value = "True",
            Setters = { new Setter { Property = VisualElement.StyleProperty, Value = FindResource("itemtype-framepurple") } }
        });
        playlistFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseNotification.Playlist.Default"),
            Value = "False",
            Setters = { new Setter { Property = VisualElement.StyleProperty, Value = FindResource("itemtype-frameplaylist") } }
        });
        var playlistLabel = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = (Style)FindResource("itemtype-label")
        };
        // The playlist name goes through PlaylistNameTruncateConverter before display. The label
        // also truncates at the tail.
        playlistLabel.SetBinding(Label.TextProperty, new Binding("ReleaseNotification.Playlist.Name", converter: new PlaylistNameTruncateConverter()));
        playlistFrame.Content = playlistLabel;
        tags.Children.Add(playlistFrame);

        // The release-type and track-count tags start as itemtype-frameblue. Their triggers switch
        // the style to itemtype-framelighterblue when the date is today.
        var releaseTypeFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)FindResource("itemtype-frameblue"),
            VerticalOptions = LayoutOptions.Center
        };
        releaseTypeFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()),
            Value = "true",
            Setters = { new Setter { Property = VisualElement.StyleProperty, Value = FindResource("itemtype-framelighterblue") } }
        });
        var releaseTypeLabel = new Label { Style = (Style)FindResource("itemtype-label") };
        releaseTypeLabel.SetBinding(Label.TextProperty, "ReleaseNotification.Release.ReleaseType");
        releaseTypeFrame.Content = releaseTypeLabel;
        tags.Children.Add(releaseTypeFrame);

        var tracksFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)FindResource("itemtype-frameblue"),
            VerticalOptions = LayoutOptions.Center
        };
        tracksFrame.Triggers.Add(new DataTrigger(typeof(Frame))
        {
            Binding = new Binding("ReleaseNotification.DateSent", converter: new IsTodayConverter()),
            Value = "true",
            Setters = { new Setter { Property = VisualElement.StyleProperty, Value = FindResource("itemtype-framelighterblue") } }
        });
        var tracksLabel = new Label { Style = (Style)FindResource("itemtype-label") };
        // The raw track count is turned into display text by NumberOfTracksStringConverter.
        tracksLabel.SetBinding(Label.TextProperty, new Binding("ReleaseNotification.Release.NumberOfTracks", converter: new NumberOfTracksStringConverter()));
        tracksFrame.Content = tracksLabel;
        tags.Children.Add(tracksFrame);
        grid.Children.Add(tags);

        // The grid returned here holds the whole row, and each call builds a new tree with new
        // converter instances.
        return grid;
    }

    /// <summary>
    /// Resolves a resource key at build time, so each key used above must exist when the template
    /// content is created. Callers cast the result to Color or Style, and a value of the wrong type
    /// fails that cast.
    /// </summary>
    private object FindResource(string key)
    {
        // This dictionary is checked first, so its entries take precedence over application-level
        // entries with the same key.
        if (TryGetValue(key, out var value))
            return value;
        // Application resources are searched only when an application instance exists.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A missing key stops the template build with an exception instead of returning null.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
