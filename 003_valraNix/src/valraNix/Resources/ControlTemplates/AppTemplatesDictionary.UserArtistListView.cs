/*
 * Builds in code the visual tree of a list entry for an artist: a rounded card holding the
 * artist's image and name, with a row showing the added date laid over its bottom-right corner.
 * All bindings resolve against the templated parent, so that control must supply NavigateCommand
 * and an Artist with Image, Name and DateAdded. Colours come from a local lookup helper. Two data
 * triggers read the same converted DateAdded value, so the icon and the date text switch style
 * together.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using valraNix.Converters;

namespace valraNix.Resources.ControlTemplates
{
    public partial class AppTemplatesDictionary : ResourceDictionary
    {
        private object LoadUserArtistListTemplate()
        {
            // Looks in this dictionary first, then in the application's resources, and returns
            // null when neither has the key.
            object FindResource(string key)
            {
                if (TryGetValue(key, out var value))
                    return value;
                if (Application.Current?.Resources.TryGetValue(key, out value) == true)
                    return value;
                return null;
            }

            // Rows and columns are never set, so every child shares one cell and overlaps;
            // children added later draw on top. The 16-unit bottom margin sits outside the 92
            // height and spaces the entries apart.
            var container = new Grid
            {
                Margin = new Thickness(0, 0, 0, 16),
                Padding = new Thickness(0),
                HeightRequest = 92
            };
            // Descendants inherit this binding context, so the short paths below such as
            // "Artist.Name" resolve against the templated control rather than the item's own
            // context.
            container.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));

            // Tapping anywhere on the entry runs the parent's NavigateCommand with the Artist
            // object as its parameter.
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Artist");
            container.GestureRecognizers.Add(tap);

            // Added first so it sits beneath the content; at 80 tall inside the 92-tall grid it
            // leaves a strip for the date row to overlap.
            var background = new RoundRectangle
            {
                CornerRadius = new CornerRadius(8),
                Fill = (Color)FindResource("FrameBackground"),
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.Fill
            };
            container.Children.Add(background);

            var artistRow = new HorizontalStackLayout
            {
                Padding = new Thickness(16),
                HeightRequest = 60,
                Spacing = 16,
                VerticalOptions = LayoutOptions.Center
            };

            // The frame wraps the image so that the background colour shows behind it, for example
            // while no image has loaded.
            var imageFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = (Color)FindResource("ImageFrameBackground"),
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 60
            };
            var artistImage = new Image
            {
                HeightRequest = 60,
                WidthRequest = 60
            };
            artistImage.SetBinding(Image.SourceProperty, "Artist.Image");
            imageFrame.Content = artistImage;
            artistRow.Children.Add(imageFrame);

            var artistName = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = "Figtree-SemiBold",
                FontSize = 16,
                HeightRequest = 22,
                TextColor = Colors.White,
                VerticalOptions = LayoutOptions.Center
            };
            artistName.SetBinding(Label.TextProperty, "Artist.Name");
            artistRow.Children.Add(artistName);
            container.Children.Add(artistRow);

            var addedRow = new HorizontalStackLayout
            {
                Margin = new Thickness(0, 0, 12, 8),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };

            // Shows the "added" file by default; the trigger below replaces it with "addedtoday".
            var addedIcon = new Image
            {
                Margin = new Thickness(0, 0, 5, 4),
                HeightRequest = 12,
                Source = ImageSource.FromFile("added"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 12
            };
            // Fires when the value converted from DateAdded matches "true"; when that stops being
            // the case, the source goes back to the default.
            var iconTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("Artist.DateAdded", converter: new IsTodayConverter()),
                Value = "true"
            };
            iconTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("addedtoday") });
            addedIcon.Triggers.Add(iconTrigger);
            addedRow.Children.Add(addedIcon);

            var addedDate = new Label
            {
                FontFamily = "Figtree-SemiBold",
                FontSize = 10,
                HeightRequest = 16,
                TextColor = new Color(0.3882353f, 0.44705883f, 0.5254902f, 1f),
                VerticalOptions = LayoutOptions.Center
            };
            // The date text is formatted by the converter, so the string shown depends on that
            // converter rather than on this template.
            addedDate.SetBinding(Label.TextProperty, new Binding("Artist.DateAdded", converter: new DateToStringConverter()));
            // Uses the same condition as the icon trigger, so the date takes the AddedToday colour
            // and the bolder font only on entries whose icon has also switched.
            var dateTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Artist.DateAdded", converter: new IsTodayConverter()),
                Value = "true"
            };
            dateTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("AddedToday") });
            dateTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "Figtree-ExtraBold" });
            addedDate.Triggers.Add(dateTrigger);
            addedRow.Children.Add(addedDate);
            container.Children.Add(addedRow);

            // The grid is the template root; the caller uses this object as the content for each
            // templated control.
            return container;
        }
    }
}
