/*
 * Builds in code the visual tree for one selectable artist row: a rounded background, the artwork
 * and name, a date-added badge, and a tick that shows when the artist is selected. A tap runs
 * NavigateCommand and a 400 ms long press runs SelectCommand, both with the Artist as their
 * parameter. The grid takes the templated parent as its binding context, so every "Artist" path
 * resolves against that parent. Colours and brushes are looked up in application resources through
 * FindResource and FindBrush, and these return null when a key is missing.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using valraNix.Converters;
using CommunityToolkit.Maui.Behaviors;

namespace valraNix.Resources.ControlTemplates;

public partial class AppTemplatesDictionary : ResourceDictionary
{
	private sealed partial class SelectableUserArtistListViewTemplate
	{
		internal object LoadDataTemplate()
		{
			var touchBehavior = new TouchBehavior();
			touchBehavior.SetBinding(TouchBehavior.CommandProperty, new Binding("NavigateCommand"));
			touchBehavior.SetBinding(TouchBehavior.CommandParameterProperty, new Binding("Artist"));
			touchBehavior.SetBinding(TouchBehavior.LongPressCommandProperty, new Binding("SelectCommand"));
			touchBehavior.SetBinding(TouchBehavior.LongPressCommandParameterProperty, new Binding("Artist"));
			// Presses shorter than this run the tap command. Presses that reach it run the
			// long-press selection command.
			touchBehavior.SetValue(TouchBehavior.LongPressDurationProperty, 400);

			var grid = new Grid
			{
				Margin = new Thickness(0, 0, 0, 16),
				Padding = new Thickness(0),
				HeightRequest = 92,
				Behaviors = { touchBehavior },
				Children =
				{
					new RoundRectangle
					{
						CornerRadius = new CornerRadius(8),
						Fill = FindBrush("FrameBackground"),
						HeightRequest = 80,
						HorizontalOptions = LayoutOptions.Fill,
						Triggers =
						{
							new DataTrigger(typeof(RoundRectangle))
							{
								// When Artist.Selected matches true, the fill changes to
								// ItemSelectedBackground. That value comes from FindResource
								// without going through FindBrush, so it is used exactly as
								// stored.
								Binding = new Binding("Artist.Selected"),
								Value = "true",
								Setters =
								{
									new Setter { Property = Shape.FillProperty, Value = FindResource("ItemSelectedBackground") }
								}
							}
						}
					},
					new HorizontalStackLayout
					{
						Padding = new Thickness(16),
						HeightRequest = 60,
						Spacing = 16,
						VerticalOptions = LayoutOptions.Center,
						Children =
						{
							new Frame
							{
								Padding = new Thickness(0),
								BackgroundColor = FindResource("ImageFrameBackground") as Color,
								HeightRequest = 60,
								VerticalOptions = LayoutOptions.Center,
								WidthRequest = 60,
								Content = CreateArtistImage()
							},
							CreateArtistNameLabel()
						}
					},
					new HorizontalStackLayout
					{
						Margin = new Thickness(0, 0, 12, 8),
						HorizontalOptions = LayoutOptions.End,
						VerticalOptions = LayoutOptions.End,
						Children =
						{
							new Image
							{
								Margin = new Thickness(0, 0, 5, 4),
								HeightRequest = 12,
								Source = ImageSource.FromFile("added"),
								VerticalOptions = LayoutOptions.Center,
								WidthRequest = 12,
								Triggers =
								{
									new DataTrigger(typeof(Image))
									{
										// IsTodayConverter turns the date into a value compared
										// with "true". A date from today swaps the icon to
										// "addedtoday". The date label uses the same converter, so
										// the icon and the label change together.
										Binding = new Binding("Artist.DateAdded", converter: new IsTodayConverter()),
										Value = "true",
										Setters =
										{
											new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("addedtoday") }
										}
									}
								}
							},
							CreateDateAddedLabel()
						}
					},
					CreateSelectedTick()
				}
			};
			// Without this binding context, paths such as "Artist.Name" and "NavigateCommand"
			// would resolve against the inherited context instead of the templated parent.
			grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));

			return grid;
		}

		static Image CreateArtistImage()
		{
			var image = new Image
			{
				HeightRequest = 60,
				WidthRequest = 60
			};
			image.SetBinding(Image.SourceProperty, new Binding("Artist.Image"));
			return image;
		}

		static Label CreateArtistNameLabel()
		{
			var label = new Label
			{
				Margin = new Thickness(0, 0, 0, 0),
				FontFamily = "Figtree-SemiBold",
				FontSize = 16,
				HeightRequest = 22,
				TextColor = new Color(1, 1, 1, 1),
				VerticalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextProperty, new Binding("Artist.Name"));
			return label;
		}

		static Label CreateDateAddedLabel()
		{
			var label = new Label
			{
				FontFamily = "Figtree-SemiBold",
				FontSize = 10,
				HeightRequest = 16,
				TextColor = new Color(0.3882353f, 0.44705883f, 0.5254902f, 1f),
				VerticalOptions = LayoutOptions.Center,
				Triggers =
				{
					new DataTrigger(typeof(Label))
					{
						Binding = new Binding("Artist.DateAdded", converter: new IsTodayConverter()),
						Value = "true",
						Setters =
						{
							new Setter { Property = Label.TextColorProperty, Value = FindResource("AddedToday") },
							new Setter { Property = Label.FontFamilyProperty, Value = "Figtree-ExtraBold" }
						}
					}
				}
			};
			// The displayed text comes from DateToStringConverter. The today trigger above only
			// changes the colour and font, not the text.
			label.SetBinding(Label.TextProperty, new Binding("Artist.DateAdded", converter: new DateToStringConverter()));
			return label;
		}

		static Image CreateSelectedTick()
		{
			var image = new Image
			{
				Margin = new Thickness(0, 0, 16, 0),
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.End,
				Source = ImageSource.FromFile("selectedtick"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			// Visibility follows the same Selected flag that drives the background trigger, so the
			// tick and the highlight appear together.
			image.SetBinding(VisualElement.IsVisibleProperty, new Binding("Artist.Selected"));
			return image;
		}

		static object FindResource(string key)
		{
			// The comparison with true handles the nullable result. It covers both the case where
			// Application.Current is null and the case where the key is absent.
			if (Application.Current?.Resources.TryGetValue(key, out var value) == true)
				return value;
			return null;
		}

		static Brush FindBrush(string key)
		{
			// A Color resource is wrapped in a SolidColorBrush, so FrameBackground works whether
			// it is defined as a brush or as a colour. Any other value, or a missing one, gives
			// null.
			return FindResource(key) switch
			{
				Brush brush => brush,
				Color color => new SolidColorBrush(color),
				_ => null
			};
		}
	}
}
