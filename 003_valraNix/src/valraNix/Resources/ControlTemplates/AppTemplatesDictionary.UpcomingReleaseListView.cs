/*
 * Builds, in code, the visual tree for one upcoming-release list row: a fixed-height grid holding
 * a highlight strip, a background card, artwork, a details column and an added-date footer. The
 * grid takes its binding context from the templated parent, and every element binds to paths under
 * Release from there. Data triggers compare converter results on FirstReleaseDate, ArtworkSmall
 * and DateSent against string values, and switch fills, margins, fonts, colours and image sources
 * to match. Colours and styles come from application resources through GetResource, and a tap on
 * the row or on the artwork runs NavigateCommand with Release as its parameter.
 */
#pragma warning disable
namespace valraNix.Resources.ControlTemplates;

using CommunityToolkit.Maui.Converters;
using valraNix.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

public partial class AppTemplatesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{
	private sealed partial class UpcomingReleaseListViewTemplate
	{
		/// <summary>
		/// Builds a new tree on each call, so each row gets its own elements, triggers and gesture
		/// recognizers; the root grid is returned as object.
		/// </summary>
		internal object LoadDataTemplate()
		{
			var grid = new Grid();
			grid.Margin = new Thickness(0, 0, 0, 16);
			grid.Padding = new Thickness(0);
			// The "." path with a TemplatedParent source makes the templated parent itself the
			// context, so NavigateCommand and every Release path below resolve against that
			// parent.
			grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
			// The first column is 76 wide so that it fits the artwork frame: 16 left margin plus a
			// 60-wide frame gives 76. The star column takes the rest.
			grid.ColumnDefinitions = new ColumnDefinitionCollection(new[] { new ColumnDefinition(new GridLength(76)), new ColumnDefinition(GridLength.Star) });
			grid.ColumnSpacing = 16;
			grid.HeightRequest = 100;
			var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
			// Binding the parameter to Release means a tap anywhere on the row passes the release
			// object to the command.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateCommand"));
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Release"));
			grid.GestureRecognizers.Add(tapGestureRecognizer);

			// Highlight strip across both columns. The card is added after it, so the card is
			// drawn on top and covers all of the strip except the 2 units its top margin leaves.
			var roundRectangle = new RoundRectangle();
			roundRectangle.SetValue(Grid.RowProperty, 0);
			roundRectangle.SetValue(Grid.ColumnProperty, 0);
			roundRectangle.SetValue(Grid.ColumnSpanProperty, 2);
			roundRectangle.CornerRadius = new CornerRadius(8);
			// GetResource returns null for a missing key, and casting null to Color gives a null
			// fill rather than an exception.
			roundRectangle.Fill = (Color)GetResource("BoxHighlightBorder");
			roundRectangle.HeightRequest = 20;
			roundRectangle.HorizontalOptions = LayoutOptions.Fill;
			roundRectangle.SetBinding(VisualElement.IsVisibleProperty, new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter()));
			roundRectangle.VerticalOptions = LayoutOptions.Start;
			grid.Children.Add(roundRectangle);

			var backgroundRectangle = new RoundRectangle();
			backgroundRectangle.SetValue(Grid.RowProperty, 0);
			backgroundRectangle.SetValue(Grid.ColumnProperty, 0);
			backgroundRectangle.SetValue(Grid.ColumnSpanProperty, 2);
			// This 2-unit offset lets the strip show above the card. The first trigger below
			// resets it to 0 when the converter result matches "False", and then no strip is
			// visible.
			backgroundRectangle.Margin = new Thickness(0, 2, 0, 0);
			backgroundRectangle.CornerRadius = new CornerRadius(8);
			backgroundRectangle.Fill = (Color)GetResource("FrameBackground");
			backgroundRectangle.HeightRequest = 80;
			backgroundRectangle.HorizontalOptions = LayoutOptions.Fill;
			backgroundRectangle.VerticalOptions = LayoutOptions.Start;
			DataTrigger dataTrigger = new DataTrigger(typeof(RoundRectangle));
			dataTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			dataTrigger.Value = "False";
			Setter setter = new Setter() { Property = View.MarginProperty, Value = new Thickness(0) };
			dataTrigger.Setters.Add(setter);
			backgroundRectangle.Triggers.Add(dataTrigger);
			// When the result matches "True", the card fill changes from FrameBackground to
			// BoxHighlightBackground. The setter takes the resource object as returned, with no
			// cast.
			DataTrigger tomorrowFillTrigger = new DataTrigger(typeof(RoundRectangle));
			tomorrowFillTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			tomorrowFillTrigger.Value = "True";
			Setter highlightFillSetter = new Setter() { Property = Shape.FillProperty, Value = GetResource("BoxHighlightBackground") };
			tomorrowFillTrigger.Setters.Add(highlightFillSetter);
			backgroundRectangle.Triggers.Add(tomorrowFillTrigger);
			grid.Children.Add(backgroundRectangle);

			// The frame sits in column 0, 16 in from the left and top, and is 60 by 60. It has its
			// own tap recognizer with the same command and parameter as the row, so a tap on the
			// artwork also navigates.
			var artworkFrame = new Frame();
			artworkFrame.SetValue(Grid.ColumnProperty, 0);
			artworkFrame.Margin = new Thickness(16, 16, 0, 0);
			artworkFrame.Padding = new Thickness(0);
			artworkFrame.BackgroundColor = new Color(0.3019608f, 0.34901962f, 0.40784314f, 1f);
			artworkFrame.HeightRequest = 60;
			artworkFrame.VerticalOptions = LayoutOptions.Start;
			artworkFrame.WidthRequest = 60;
			var artworkTapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
			artworkTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateCommand"));
			artworkTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Release"));
			artworkFrame.GestureRecognizers.Add(artworkTapGestureRecognizer);
			var artworkImage = new Image();
			artworkImage.Margin = new Thickness(0, 0, 0, 0);
			artworkImage.HeightRequest = 60;
			artworkImage.WidthRequest = 60;
			// No Source is set directly, so the image shows only what one of these two triggers
			// sets. When ArtworkSmall is null or empty, the artist image is used. Otherwise
			// ArtworkSmall is used.
			DataTrigger missingArtworkTrigger = new DataTrigger(typeof(Image));
			missingArtworkTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.ArtworkSmall", converter: new IsStringNullOrEmptyConverter());
			missingArtworkTrigger.Value = "True";
			Setter artistImageSourceSetter = new Setter() { Property = Image.SourceProperty, Value = new Binding("Release.UpcomingReleaseGroup.Artist.Image") };
			missingArtworkTrigger.Setters.Add(artistImageSourceSetter);
			artworkImage.Triggers.Add(missingArtworkTrigger);
			DataTrigger hasArtworkTrigger = new DataTrigger(typeof(Image));
			hasArtworkTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.ArtworkSmall", converter: new IsStringNullOrEmptyConverter());
			hasArtworkTrigger.Value = "False";
			Setter artworkSourceSetter = new Setter() { Property = Image.SourceProperty, Value = new Binding("Release.UpcomingReleaseGroup.ArtworkSmall") };
			hasArtworkTrigger.Setters.Add(artworkSourceSetter);
			artworkImage.Triggers.Add(hasArtworkTrigger);
			artworkFrame.Content = artworkImage;
			grid.Children.Add(artworkFrame);

			// The top margin of 16 matches the artwork frame, so the date badge lines up with the
			// top of the artwork.
			var detailsStackLayout = new StackLayout();
			detailsStackLayout.SetValue(Grid.ColumnProperty, 1);
			detailsStackLayout.Margin = new Thickness(0, 16, 16, 0);
			detailsStackLayout.VerticalOptions = LayoutOptions.Start;
			var releaseDateFrame = new Frame();
			releaseDateFrame.HorizontalOptions = LayoutOptions.Start;
			// The shared frame style is applied first. The two triggers below then override
			// background, margin or padding depending on the tomorrow check.
			releaseDateFrame.Style = (Style)GetResource("itemtype-frame");
			// For a release due tomorrow, the badge gets the Tomorrow background and an 8-unit
			// bottom gap above the title.
			DataTrigger tomorrowDateFrameTrigger = new DataTrigger(typeof(Frame));
			tomorrowDateFrameTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			tomorrowDateFrameTrigger.Value = "true";
			Setter tomorrowBackgroundSetter = new Setter() { Property = VisualElement.BackgroundColorProperty, Value = GetResource("Tomorrow") };
			tomorrowDateFrameTrigger.Setters.Add(tomorrowBackgroundSetter);
			Setter tomorrowMarginSetter = new Setter() { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 8) };
			tomorrowDateFrameTrigger.Setters.Add(tomorrowMarginSetter);
			releaseDateFrame.Triggers.Add(tomorrowDateFrameTrigger);
			// Otherwise the badge turns transparent with no padding, so the date looks like plain
			// text.
			DataTrigger notTomorrowDateFrameTrigger = new DataTrigger(typeof(Frame));
			notTomorrowDateFrameTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			notTomorrowDateFrameTrigger.Value = "false";
			Setter transparentBackgroundSetter = new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent };
			notTomorrowDateFrameTrigger.Setters.Add(transparentBackgroundSetter);
			Setter noPaddingSetter = new Setter() { Property = Frame.PaddingProperty, Value = new Thickness(0) };
			notTomorrowDateFrameTrigger.Setters.Add(noPaddingSetter);
			releaseDateFrame.Triggers.Add(notTomorrowDateFrameTrigger);
			var releaseDateLabel = new Label();
			releaseDateLabel.FontFamily = "Figtree-Bold";
			releaseDateLabel.FontSize = 10;
			// The text comes from FutureDateToStringConverter. Its Copper colour and bold font are
			// replaced by white and extra-bold through the trigger below.
			releaseDateLabel.SetBinding(Label.TextProperty, new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new FutureDateToStringConverter()));
			releaseDateLabel.TextColor = (Color)GetResource("Copper");
			DataTrigger tomorrowDateLabelTrigger = new DataTrigger(typeof(Label));
			tomorrowDateLabelTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			tomorrowDateLabelTrigger.Value = "true";
			Setter whiteTextColorSetter = new Setter() { Property = Label.TextColorProperty, Value = Colors.White };
			tomorrowDateLabelTrigger.Setters.Add(whiteTextColorSetter);
			Setter extraBoldReleaseDateFontSetter = new Setter() { Property = Label.FontFamilyProperty, Value = "Figtree-ExtraBold" };
			tomorrowDateLabelTrigger.Setters.Add(extraBoldReleaseDateFontSetter);
			releaseDateLabel.Triggers.Add(tomorrowDateLabelTrigger);
			releaseDateFrame.Content = releaseDateLabel;
			detailsStackLayout.Children.Add(releaseDateFrame);
			var titleLabel = new Label();
			titleLabel.Margin = new Thickness(0, 0, 0, 6);
			titleLabel.FontFamily = "Figtree-SemiBold";
			titleLabel.FontSize = 16;
			// Tail truncation cuts a long title at the end so it stays within the star column.
			titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
			titleLabel.SetBinding(Label.TextProperty, new Binding("Release.UpcomingReleaseGroup.Title"));
			titleLabel.TextColor = Colors.White;
			detailsStackLayout.Children.Add(titleLabel);
			var artistLabel = new Label();
			artistLabel.FontFamily = "Figtree-SemiBold";
			artistLabel.FontSize = 14;
			artistLabel.LineBreakMode = LineBreakMode.TailTruncation;
			// No text colour is set here, so the artist name takes whatever colour style or
			// platform defaults give a Label.
			artistLabel.SetBinding(Label.TextProperty, new Binding("Release.UpcomingReleaseGroup.Artist.Name"));
			detailsStackLayout.Children.Add(artistLabel);
			grid.Children.Add(detailsStackLayout);

			// The footer sits in column 1 and is pinned to the bottom-right corner of the grid, 12
			// in from the right and 8 up from the bottom.
			var dateSentStackLayout = new HorizontalStackLayout();
			dateSentStackLayout.SetValue(Grid.ColumnProperty, 1);
			dateSentStackLayout.Margin = new Thickness(0, 0, 12, 8);
			dateSentStackLayout.HorizontalOptions = LayoutOptions.End;
			dateSentStackLayout.VerticalOptions = LayoutOptions.End;
			var addedIconImage = new Image();
			addedIconImage.Margin = new Thickness(0, 0, 5, 4);
			addedIconImage.HeightRequest = 12;
			// "added" is the default icon. The trigger below swaps it for "addedtoday" when
			// IsTodayConverter on DateSent matches "true".
			addedIconImage.Source = ImageSource.FromFile("added");
			addedIconImage.VerticalOptions = LayoutOptions.Center;
			addedIconImage.WidthRequest = 12;
			DataTrigger addedTodayIconTrigger = new DataTrigger(typeof(Image));
			addedTodayIconTrigger.Binding = new Binding("Release.DateSent", converter: new IsTodayConverter());
			addedTodayIconTrigger.Value = "true";
			Setter addedTodayIconSetter = new Setter() { Property = Image.SourceProperty, Value = ImageSource.FromFile("addedtoday") };
			addedTodayIconTrigger.Setters.Add(addedTodayIconSetter);
			addedIconImage.Triggers.Add(addedTodayIconTrigger);
			dateSentStackLayout.Children.Add(addedIconImage);
			var dateSentLabel = new Label();
			dateSentLabel.FontFamily = "Figtree-SemiBold";
			dateSentLabel.FontSize = 10;
			dateSentLabel.HeightRequest = 16;
			// The text comes from DateToStringConverter with a fixed grey-blue colour. On the day
			// the release was sent, the trigger switches it to the AddedToday resource and an
			// extra-bold font.
			dateSentLabel.SetBinding(Label.TextProperty, new Binding("Release.DateSent", converter: new DateToStringConverter()));
			dateSentLabel.TextColor = new Color(0.3882353f, 0.44705883f, 0.5254902f, 1f);
			dateSentLabel.VerticalOptions = LayoutOptions.Center;
			DataTrigger addedTodayLabelTrigger = new DataTrigger(typeof(Label));
			addedTodayLabelTrigger.Binding = new Binding("Release.DateSent", converter: new IsTodayConverter());
			addedTodayLabelTrigger.Value = "true";
			Setter addedTodayTextColorSetter = new Setter() { Property = Label.TextColorProperty, Value = GetResource("AddedToday") };
			addedTodayLabelTrigger.Setters.Add(addedTodayTextColorSetter);
			Setter extraBoldDateSentFontSetter = new Setter() { Property = Label.FontFamilyProperty, Value = "Figtree-ExtraBold" };
			addedTodayLabelTrigger.Setters.Add(extraBoldDateSentFontSetter);
			dateSentLabel.Triggers.Add(addedTodayLabelTrigger);
			dateSentStackLayout.Children.Add(dateSentLabel);
			grid.Children.Add(dateSentStackLayout);

			return grid;
		}

		/// <summary>
		/// Looks up a key in the current application's resources at the moment the tree is built.
		/// The values are read once, so a later change to a resource does not reach elements that
		/// already exist.
		/// </summary>
		private static object GetResource(string key)
		{
			object value = null;
			// If Application.Current is null, the lookup is skipped and value stays null. A
			// missing key also leaves value null, so callers get null instead of an exception.
			Application.Current?.Resources.TryGetValue(key, out value);
			return value;
		}
	}
}
