/*
 * Builds the app's shared resource dictionary in code. Converters are registered under keys, then
 * each control template is a ControlTemplate wrapped around the LoadDataTemplate method of a small
 * template-part object. Every part holds the dictionary as Root, so the tree it builds looks up
 * styles and colours through Root.LookupResource, trying this dictionary before the application's
 * resources. The ControlTemplate calls LoadDataTemplate each time it is applied, giving every
 * templated view its own tree. The last four keys reuse templates registered earlier.
 */
using CommunityToolkit.Maui.Converters;
using valraNix.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using rennozo.Models.Resources;
using valraNix.Controls;

namespace valraNix.Resources.ControlTemplates;
public partial class AppTemplatesDictionary : ResourceDictionary
{
	public AppTemplatesDictionary()
	{
		// One instance of each converter is registered and shared by everything that looks up its
		// key.
		IsEqualConverter isEqualConverter = new IsEqualConverter();
        TextCaseConverter lowerCaseConverter = new TextCaseConverter { Type = TextCaseType.Lower };
        DateToStringConverter dateToStringConverter = new DateToStringConverter();
        IsSingularConverter isSingularConverter = new IsSingularConverter();
        NumberOfTracksStringConverter numberOfTracksStringConverter = new NumberOfTracksStringConverter();
        IsTodayConverter isTodayConverter = new IsTodayConverter();

        Add("DateToStringConverter", dateToStringConverter);
        Add("IsSingularConverter", isSingularConverter);
        Add("IsTodayConverter", isTodayConverter);
        Add("NumberOfTracksStringConverter", numberOfTracksStringConverter);
        Add("IsEqualConverter", isEqualConverter);
        Add("LowerCaseConverter", lowerCaseConverter);

        // Each part is created once here and kept alive by its delegate, so its fields persist
        // across every tree it builds. Root is set by the initializer before any build can run.
        Add("DataLoadFailedViewControlTemplate", new ControlTemplate(new DataLoadFailedViewTemplate { Root = this }.LoadDataTemplate));
        Add("ConnectivityMessageViewControlTemplate", new ControlTemplate(new ConnectivityMessageViewTemplate { Root = this }.LoadDataTemplate));
        Add("AppTabBarViewControlTemplate", new ControlTemplate(new AppTabBarViewTemplate { Root = this }.LoadDataTemplate));
        Add("DetailsHeaderViewControlTemplate", new ControlTemplate(new DetailsHeaderViewTemplate { Root = this }.LoadDataTemplate));
        Add("HeaderViewControlTemplate", new ControlTemplate(new HeaderViewTemplate { Root = this }.LoadDataTemplate));
        Add("AppButtonViewControlTemplate", new ControlTemplate(new AppButtonViewTemplate { Root = this }.LoadDataTemplate));
        Add("BlueAppButtonViewControlTemplate", new ControlTemplate(new BlueAppButtonViewTemplate { Root = this }.LoadDataTemplate));
        Add("RadioButtonControlTemplate", new ControlTemplate(new RadioButtonTemplate { Root = this }.LoadDataTemplate));
        Add("ReleaseListViewControlTemplate", new ControlTemplate(new ReleaseListViewTemplate { Root = this }.LoadDataTemplate));
        Add("ReleaseListItemViewControlTemplate", new ControlTemplate(new ReleaseListItemViewTemplate { Root = this }.LoadDataTemplate));
        Add("ArtistReleaseListViewControlTemplate", new ControlTemplate(new ArtistReleaseListViewTemplate { Root = this }.LoadDataTemplate));
        Add("UpcomingReleaseListViewControlTemplate", new ControlTemplate(new UpcomingReleaseListViewTemplate { Root = this }.LoadDataTemplate));
        Add("BasicUserArtistListViewControlTemplate", new ControlTemplate(new BasicUserArtistListViewTemplate { Root = this }.LoadDataTemplate));
        Add("SelectableUserArtistListViewControlTemplate", new ControlTemplate(new SelectableUserArtistListViewTemplate { Root = this }.LoadDataTemplate));
        Add("UserArtistListViewControlTemplate", new ControlTemplate(new UserArtistListViewTemplate { Root = this }.LoadDataTemplate));
        Add("PlaylistStatusControlTemplate", new ControlTemplate(new PlaylistStatusTemplate { Root = this }.LoadDataTemplate));
        Add("PlaylistStatusNotExistsOnlyControlTemplate", new ControlTemplate(new PlaylistStatusNotExistsOnlyTemplate { Root = this }.LoadDataTemplate));

        // Application-level templates: NetworkConnectivityHelper sets InternetConnTemplate to EmptyTemplate or OfflineTemplate,
        // ArtistsViewModel sets ArtistListViewTemplate to one of the two artist list layouts
        Add("EmptyTemplate", new ControlTemplate(() => new ContentView()));
        // Indexing reads keys added above and throws KeyNotFoundException for a missing key, so
        // these aliases must come after the templates they name. Each alias holds the same
        // ControlTemplate object as its source key.
        Add("OfflineTemplate", this["ConnectivityMessageViewControlTemplate"]);
        Add("InternetConnTemplate", this["EmptyTemplate"]);
        Add("ArtistListViewTemplate", this["SelectableUserArtistListViewControlTemplate"]);
	}

	// Every template part knows the dictionary that holds it; its static resource lookups search that dictionary first
	private abstract class TemplatePart
	{
		/// <summary>
		/// Must be set before LoadDataTemplate runs, since every lookup and delegating call goes
		/// through it.
		/// </summary>
		internal AppTemplatesDictionary Root { get; set; }

		/// <summary>
		/// Holds Root as its only element and is built anew on each read.
		/// </summary>
		protected object[] parentValues => new object[] { Root };
	}

	private sealed partial class BlueAppButtonViewTemplate : TemplatePart { }

	private sealed partial class AppTabBarViewTemplate : TemplatePart { }

	private sealed partial class UpcomingReleaseListViewTemplate : TemplatePart { }

	private sealed partial class SelectableUserArtistListViewTemplate : TemplatePart { }

	private sealed partial class PlaylistStatusTemplate : TemplatePart
	{
		/// <summary>
		/// These NameScope instances are created with the part, so they live as long as its
		/// ControlTemplate rather than for one build.
		/// </summary>
		readonly NameScope _scope0 = new NameScope(), _scope46 = new NameScope();
	}

	private sealed partial class PlaylistStatusNotExistsOnlyTemplate : TemplatePart
	{
		readonly NameScope _scope0 = new NameScope(), _scope48 = new NameScope();
	}

	private sealed class AppButtonViewTemplate : TemplatePart
	{
		/// <summary>
		/// Parts like this one hand the build to a method of the dictionary, which runs again on
		/// each application of the template.
		/// </summary>
		internal object LoadDataTemplate() => Root.LoadButtonTemplate();
	}

	private sealed class ReleaseListViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate() => Root.CreateReleaseListViewTemplateContent();
	}

	private sealed class ReleaseListItemViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate() => Root.LoadReleaseListItemTemplate();
	}

	private sealed class ArtistReleaseListViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate() => Root.BuildReleaseNotificationCard();
	}

	private sealed class BasicUserArtistListViewTemplate : TemplatePart
	{
		/// <summary>
		/// Creates fresh content from the dictionary's SelectableUserArtistDataTemplate on each
		/// build.
		/// </summary>
		internal object LoadDataTemplate() => Root.SelectableUserArtistDataTemplate.CreateContent();
	}

	private sealed class UserArtistListViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate() => Root.LoadUserArtistListTemplate();
	}

	// Message and retry button shown when a page's data could not be loaded
	private sealed class DataLoadFailedViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate()
		{
			var layout = new VerticalStackLayout
			{
				Padding = new Thickness(16),
				Spacing = 16,
				VerticalOptions = LayoutOptions.Center
			};
			// Binding to the templated parent makes IsOffline and RetryCommand resolve on the
			// hosting view.
			layout.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));

			var message = new Label
			{
				Style = (Style)Root.LookupResource("noitems-label"),
				Text = UIResources.DataLoadFailedMessageError
			};
			// The error message is the default. While IsOffline is true, the offline message
			// replaces it, and the error message returns when IsOffline turns false again.
			message.Triggers.Add(new DataTrigger(typeof(Label))
			{
				Binding = new Binding("IsOffline"),
				Value = "True",
				Setters = { new Setter { Property = Label.TextProperty, Value = UIResources.DataLoadFailedMessageOffline } }
			});
			layout.Children.Add(message);

			// Its ControlTemplate is fetched from this dictionary at build time, which works
			// because the constructor registers that key before any template can be applied. Its
			// command binds to RetryCommand on the templated parent.
			var retryButton = new AppButtonView
			{
				ButtonText = UIResources.DataLoadFailedRetry,
				CentreText = true,
				ControlTemplate = (ControlTemplate)Root.LookupResource("AppButtonViewControlTemplate"),
				Enabled = true
			};
			retryButton.SetBinding(AppButtonView.ButtonCommandProperty, "RetryCommand");
			layout.Children.Add(retryButton);
			return layout;
		}
	}

	// Banner shown at the foot of a page while the device is offline
	private sealed class ConnectivityMessageViewTemplate : TemplatePart
	{
		/// <summary>
		/// Builds no bindings, so the banner is static text; the same template also serves under
		/// the OfflineTemplate key.
		/// </summary>
		internal object LoadDataTemplate()
		{
			return new Frame
			{
				Margin = new Thickness(16),
				Style = (Style)Root.LookupResource("form-error-frame"),
				Content = new Label
				{
					Style = (Style)Root.LookupResource("form-error"),
					Text = UIResources.DataLoadFailedMessageOffline
				}
			};
		}
	}

	// Page heading with an optional icon on the right (Heading, Icon, IconCommand)
	private sealed class HeaderViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate()
		{
			var grid = new Grid
			{
				Margin = new Thickness(0, 24, 0, 16),
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto)
				}
			};
			grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));

			var heading = new Label
			{
				Style = (Style)Root.LookupResource("heading-h1"),
				VerticalOptions = LayoutOptions.Center
			};
			heading.SetBinding(Label.TextProperty, "Heading");
			grid.Children.Add(heading);

			var icon = new Image
			{
				Style = (Style)Root.LookupResource("icon"),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(icon, 1);
			icon.SetBinding(Image.SourceProperty, "Icon");
			// The icon stays hidden while Icon is null or empty, so a header without an icon
			// leaves the Auto column at zero width. A tap runs IconCommand with no command
			// parameter set.
			icon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Icon", converter: new IsStringNotNullOrEmptyConverter()));
			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tap.SetBinding(TapGestureRecognizer.CommandProperty, "IconCommand");
			icon.GestureRecognizers.Add(tap);
			grid.Children.Add(icon);
			return grid;
		}
	}

	// Back button, heading and menu button of a details page (Heading, BackCommand, MenuCommand)
	private sealed class DetailsHeaderViewTemplate : TemplatePart
	{
		internal object LoadDataTemplate()
		{
			var grid = new Grid
			{
				Margin = new Thickness(0, 24, 0, 0),
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Auto),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto)
				},
				ColumnSpacing = 16
			};
			grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));

			// The back icon is always shown, while the menu icon in column 2 is hidden whenever
			// MenuCommand is null.
			grid.Children.Add(CreateIcon("back", "BackCommand", 0));

			var heading = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				Style = (Style)Root.LookupResource("heading-h2"),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(heading, 1);
			heading.SetBinding(Label.TextProperty, "Heading");
			grid.Children.Add(heading);

			var menu = CreateIcon("menu", "MenuCommand", 2);
			menu.SetBinding(VisualElement.IsVisibleProperty, new Binding("MenuCommand", converter: new IsNotNullConverter()));
			grid.Children.Add(menu);
			return grid;
		}

		/// <summary>
		/// Builds a new icon and recognizer per call. The command path resolves against the
		/// templated-parent context that the recognizer inherits from the grid.
		/// </summary>
		Image CreateIcon(string source, string commandPath, int column)
		{
			var icon = new Image
			{
				Source = ImageSource.FromFile(source),
				Style = (Style)Root.LookupResource("icon"),
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(icon, column);
			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
			icon.GestureRecognizers.Add(tap);
			return icon;
		}
	}

	// Radio button drawn as a ring with a dot when checked, followed by its content
	private sealed class RadioButtonTemplate : TemplatePart
	{
		internal object LoadDataTemplate()
		{
			// No binding context is set here; the dot binds to IsChecked with an explicit
			// templated-parent source instead.
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Auto),
					new ColumnDefinition(GridLength.Star)
				},
				ColumnSpacing = 8
			};

			var ring = new Ellipse
			{
				HeightRequest = 20,
				Stroke = (Color)Root.LookupResource("SubBlue"),
				StrokeThickness = 2,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			grid.Children.Add(ring);

			// Ring and dot share column 0, whose Auto width is the ring's 20. The 10-wide dot is
			// centred, leaving 5 on each side inside the ring.
			var dot = new Ellipse
			{
				Fill = (Color)Root.LookupResource("Primary"),
				HeightRequest = 10,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 10
			};
			dot.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsChecked", source: RelativeBindingSource.TemplatedParent));
			grid.Children.Add(dot);

			// Shows the templated control's own content in the remaining column.
			var content = new ContentPresenter { VerticalOptions = LayoutOptions.Center };
			Grid.SetColumn(content, 1);
			grid.Children.Add(content);
			return grid;
		}
	}
}
