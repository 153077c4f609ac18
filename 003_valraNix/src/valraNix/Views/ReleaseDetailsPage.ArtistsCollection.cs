/*
 * Builds, in code, the item template of the artists list on the release details page, then sets
 * the page's view model and fades out a loading card. Each item is a framed three-column row: a
 * 48-unit artist image, the artist name, and an add icon. Three data triggers on the same
 * UserArtistId binding restyle the row when that value matches "0". Tapping a row sends the item
 * to a command found on the page's view model.
 */
using rennozo.Models.Entities;
using valraNix.ViewModels;

namespace valraNix.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]

public partial class ReleaseDetailsPage : ContentPage
{
    public ReleaseDetailsPage()
    {
        InitializeComponent();

        // The lambda is a factory that the collection view calls for each item, so every row gets
        // its own controls, bindings and triggers.
        collectionViewArtists.ItemTemplate = new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = 48 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 12
            };

            // Image Frame
            var imageFrame = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["ImageFrameBackground"],
                Padding = 0,
                WidthRequest = 48,
                HeightRequest = 48,
                VerticalOptions = LayoutOptions.Center
            };

            var image = new Image
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 48,
                HeightRequest = 48
            };
            // Bindings here and below resolve against each row's item, which the template takes to
            // be a UserArtist.
            image.SetBinding(Image.SourceProperty, nameof(UserArtist.Image));

            grid.Children.Add(imageFrame);
            imageFrame.Content = image;

            // Label
            var label = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = "Figtree-SemiBold",
                FontSize = 16,
                TextColor = Color.FromArgb("FFFFFFFF"),
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, nameof(UserArtist.Name));

            // When UserArtistId matches "0", the name turns SubBlue; otherwise it keeps the white
            // set above.
            var labelDataTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("UserArtistId"),
                Value = "0"
            };

            labelDataTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = Application.Current.Resources["SubBlue"]
            });

            label.Triggers.Add(labelDataTrigger);
            grid.Children.Add(label);
            Grid.SetColumn(label, 1);

            // Hidden by default and shown only by the trigger below, so the add icon appears just
            // on rows whose UserArtistId matches "0".
            var plusIcon = new Image
            {
                IsVisible = false,
                Source = ImageSource.FromFile("add"),
                Style = (Style)Application.Current.Resources["icon"],
                VerticalOptions = LayoutOptions.Center
            };

            var plusDataTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("UserArtistId"),
                Value = "0"
            };

            plusDataTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.IsVisibleProperty,
                Value = true
            });

            plusIcon.Triggers.Add(plusDataTrigger);
            grid.Children.Add(plusIcon);
            Grid.SetColumn(plusIcon, 2);

            // Main Frame
            var mainFrame = new Frame
            {
                Margin = new Thickness(0, 0, 0, 16),
                Content = grid
            };

            // Uses the same match as the label and icon triggers, so all three change together;
            // other rows keep the frame's default background.
            var surroundingDataTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("UserArtistId"),
                Value = "0"
            };

            surroundingDataTrigger.Setters.Add(new Setter
            {
                Property = Frame.BackgroundColorProperty,
                Value = Application.Current.Resources["NotItemFrameBackground"]
            });

            mainFrame.Triggers.Add(surroundingDataTrigger);

            // Add tap gesture
            var tapGesture = new TapGestureRecognizer();
            // The command is looked up on the nearest ancestor whose binding context is a
            // ReleaseDetailsViewModel, since the row's own context is the artist item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("ArtistTappedCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ReleaseDetailsViewModel))));
            // The "." path passes the whole tapped item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                new Binding("."));
            tapGesture.NumberOfTapsRequired = 1;
            mainFrame.GestureRecognizers.Add(tapGesture);          

            return mainFrame;
        });

        // Rows created from the template reach ArtistTappedCommand through this view model.
        BindingContext = new ReleaseDetailsViewModel();

        var animation = new Animation();
        // Maps animation progress 0 to 1 onto the card's opacity, fading it from fully visible (1)
        // to transparent (0).
        animation.Add(0, 1, new Animation(v => loadingcard.Opacity = v, 1, 0));

        // Runs for 300 ms with a 30 ms frame interval, about 10 steps. Once finished, the card is
        // hidden, so it no longer takes up layout space or input.
        animation.Commit(this, "HideLoading", length: 300, rate: 30, finished: (value, completed) => loadingcard.IsVisible = false);
    }
}
