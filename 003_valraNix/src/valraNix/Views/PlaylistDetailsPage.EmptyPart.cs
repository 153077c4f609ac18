using rennozo.Models.Spotify;
using rennozo.Models.Spotify.Sharp;
using welviTec.Core.Constants.Analytics;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class PlaylistDetailsPage : ContentPage
{
}
