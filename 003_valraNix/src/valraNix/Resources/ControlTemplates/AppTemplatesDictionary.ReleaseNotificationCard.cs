/*
 * Builds a .NET MAUI control template in code that shows a release notification as a tappable
 * card. CreateReleaseNotificationTemplate passes BuildReleaseNotificationCard to ControlTemplate
 * as a factory, so each templated control gets its own element tree. The card takes the templated
 * parent as its binding context, and every child binding resolves against the parent's
 * NavigateCommand and ReleaseNotification. Static helpers create the tap recognizers and the
 * release-type data triggers, and FindColor looks up a colour resource.
 */
namespace valraNix.Resources.ControlTemplates;

public partial class AppTemplatesDictionary : ResourceDictionary
{
	/// <summary>
	/// Creates the card template for a release notification. The templated parent supplies
	/// NavigateCommand and ReleaseNotification.
	/// </summary>
	public ControlTemplate CreateReleaseNotificationTemplate()
	{
		return new ControlTemplate(BuildReleaseNotificationCard);
	}

	private object BuildReleaseNotificationCard()
	{
		var card = new Border
		{
			Margin = new Thickness(0, 0, 0, 16),
			Padding = new Thickness(0, 0, 0, 0),
			HeightRequest = 100
		};
		// Binding "." with a TemplatedParent source makes the templated parent the card's
		// BindingContext. Children inherit it, so the later source-less paths such as
		// "ReleaseNotification.Release.Title" resolve from the parent.
		card.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
		card.GestureRecognizers.Add(CreateNavigateTap());

		// Columns are 48 for artwork, star for text and 46 for the badge. Rows add up to 26 + 22 +
		// 32 = 80 points before the 16-point padding.
		var grid = new Grid
		{
			Padding = new Thickness(16),
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(48)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(46))
			},
			ColumnSpacing = 16,
			RowDefinitions =
			{
				new RowDefinition(new GridLength(26)),
				new RowDefinition(new GridLength(22)),
				new RowDefinition(new GridLength(32))
			},
			RowSpacing = 0
		};

		// Artwork
		var artworkFrame = new Border
		{
			Padding = new Thickness(0),
			BackgroundColor = Color.FromArgb("#4D5968"),
			HeightRequest = 48,
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 48
		};
		Grid.SetRow(artworkFrame, 0);
		// Rows 0 and 1 give 26 + 22 = 48 points, which matches the artwork's 48-point height.
		Grid.SetRowSpan(artworkFrame, 2);
		Grid.SetColumn(artworkFrame, 0);
		// This tap on the artwork runs the same NavigateCommand with the same ReleaseNotification
		// parameter as the tap on the card.
		artworkFrame.GestureRecognizers.Add(CreateNavigateTap());

		var artwork = new Image
		{
			Margin = new Thickness(0, 0, 0, 0),
			HeightRequest = 48,
			WidthRequest = 48
		};
		artwork.SetBinding(Image.SourceProperty, "ReleaseNotification.Release.Artwork");
		artworkFrame.Content = artwork;
		grid.Children.Add(artworkFrame);

		// Title
		var titleStack = new VerticalStackLayout
		{
			Padding = new Thickness(0)
		};
		Grid.SetRow(titleStack, 0);
		Grid.SetColumn(titleStack, 1);
		// The title also spans the badge column, which the badge leaves free in row 0 because it
		// starts at row 1.
		Grid.SetColumnSpan(titleStack, 2);

		var title = new Label
		{
			FontFamily = "Figtree-SemiBold",
			FontSize = 16,
			LineBreakMode = LineBreakMode.TailTruncation,
			TextColor = Colors.White,
			VerticalOptions = LayoutOptions.Start
		};
		title.SetBinding(Label.TextProperty, "ReleaseNotification.Release.Title");
		titleStack.Children.Add(title);
		grid.Children.Add(titleStack);

		// Release type and track count
		var badge = new Grid
		{
			Margin = new Thickness(0, 0, 0, 14),
			ColumnSpacing = 0,
			HeightRequest = 22,
			RowSpacing = 0,
			VerticalOptions = LayoutOptions.End,
			WidthRequest = 46
		};
		Grid.SetRow(badge, 1);
		// Rows 1 and 2 give 54 points. VerticalOptions End and the 14-point bottom margin pin the
		// 22-point badge above the card's bottom edge.
		Grid.SetRowSpan(badge, 2);
		Grid.SetColumn(badge, 2);

		var releaseTypeIcon = new Image
		{
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.End,
			WidthRequest = 16
		};
		// Each trigger sets Source only when ReleaseType equals its string exactly. Any other
		// value, null included, fires no trigger and leaves the icon with no image.
		releaseTypeIcon.Triggers.Add(CreateReleaseTypeTrigger("Album", "album"));
		releaseTypeIcon.Triggers.Add(CreateReleaseTypeTrigger("Single", "single"));
		releaseTypeIcon.Triggers.Add(CreateReleaseTypeTrigger("Compilation", "compilation"));
		badge.Children.Add(releaseTypeIcon);

		var tracksIcon = new Image
		{
			Margin = new Thickness(0, 0, 10, 0),
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			Source = ImageSource.FromFile("tracks"),
			VerticalOptions = LayoutOptions.End,
			WidthRequest = 16
		};
		badge.Children.Add(tracksIcon);

		// This image and the trackCount label share the badge's single cell at the same 16x16
		// top-right position, so the count is drawn over the circle.
		var trackCountCircle = new Image
		{
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			Source = ImageSource.FromFile("coppercircle"),
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 16
		};
		badge.Children.Add(trackCountCircle);

		var trackCount = new Label
		{
			Margin = new Thickness(0),
			Padding = new Thickness(0),
			FontFamily = "Figtree-ExtraBold",
			FontSize = 8,
			HeightRequest = 16,
			HorizontalOptions = LayoutOptions.End,
			HorizontalTextAlignment = TextAlignment.Center,
			TextColor = Colors.White,
			VerticalOptions = LayoutOptions.Start,
			VerticalTextAlignment = TextAlignment.Center,
			WidthRequest = 16
		};
		trackCount.SetBinding(Label.TextProperty, "ReleaseNotification.Release.NumberOfTracks");
		badge.Children.Add(trackCount);
		grid.Children.Add(badge);

		// Artist and label
		var detailsStack = new VerticalStackLayout
		{
			HeightRequest = 78,
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(detailsStack, 1);
		Grid.SetRowSpan(detailsStack, 2);
		Grid.SetColumn(detailsStack, 1);

		var artist = new Label
		{
			Margin = new Thickness(0, 0, 0, 0),
			FontFamily = "Figtree-SemiBold",
			FontSize = 14,
			HeightRequest = 26,
			LineBreakMode = LineBreakMode.TailTruncation
		};
		artist.SetBinding(Label.TextProperty, "ReleaseNotification.Release.Artist");
		detailsStack.Children.Add(artist);

		var label = new Label
		{
			FontSize = 10,
			LineBreakMode = LineBreakMode.TailTruncation,
			TextColor = FindColor("SubBlue")
		};
		label.SetBinding(Label.TextProperty, "ReleaseNotification.Release.Label");
		detailsStack.Children.Add(label);
		grid.Children.Add(detailsStack);

		card.Content = grid;
		return card;
	}

	private static TapGestureRecognizer CreateNavigateTap()
	{
		var tap = new TapGestureRecognizer
		{
			NumberOfTapsRequired = 1
		};
		// Both bindings have no source, so they resolve against the element's inherited context,
		// the templated parent.
		tap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
		tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ReleaseNotification");
		return tap;
	}

	private static DataTrigger CreateReleaseTypeTrigger(string releaseType, string icon)
	{
		var trigger = new DataTrigger(typeof(Image))
		{
			Binding = new Binding("ReleaseNotification.Release.ReleaseType"),
			Value = releaseType
		};
		trigger.Setters.Add(new Setter
		{
			Property = Image.SourceProperty,
			Value = ImageSource.FromFile(icon)
		});
		return trigger;
	}

	private Color FindColor(string key)
	{
		// FindColor searches this dictionary first, then the application resources. A null
		// Application.Current counts as not found.
		if (TryGetValue(key, out var value) || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
		{
			// "as" returns null when the resource exists but is not a Color, so a wrongly typed
			// entry is treated the same as a missing one.
			return value as Color;
		}

		return null;
	}
}
