using rennozo.Models.Artists;
using CommunityToolkit.Mvvm.ComponentModel;

namespace valraNix.Models;

/// <summary>
/// extends search artist to have selected and disabled states
/// </summary>
[ObservableObject]
public partial class SelectableSearchArtist : SearchArtist
{
    /// <summary>
    /// whether the artist is selected
    /// </summary>
    [ObservableProperty]
    bool selected;

    /// <summary>
    /// whether the artist is disabled and not selectable
    /// </summary>
    [ObservableProperty]
    bool disabled;

    [ObservableProperty]
    bool? dbDisabled = false;

    /// <summary>
    /// the message that is displayed when the artist is disabled
    /// </summary>
    [ObservableProperty]
    string disabledMessage = string.Empty;

    /// <summary>
    /// A comma separated list of genres the artist is associated with
    /// </summary>
    [ObservableProperty]
    string genreList = string.Empty;

    /// <summary>
    /// Creates a selectable search artist. Just takes a search artist and makes a selectable version of it
    /// </summary>
    /// <param name="searchArtist"></param>
    public SelectableSearchArtist(SearchArtist searchArtist)
    {
        this.ProviderArtistId = searchArtist.ProviderArtistId;
        this.Name = searchArtist.Name;
        this.Image = searchArtist.Image;
        this.Followers = searchArtist.Followers;
        this.ReleasesInLastMonth = searchArtist.ReleasesInLastMonth;
        this.UpcomingReleases = searchArtist.UpcomingReleases;
        this.FestivalCount = searchArtist.FestivalCount;
        this.UserArtist = searchArtist.UserArtist;
        this.UserArtistId = searchArtist.UserArtistId;
        this.DeleteFlag = searchArtist.DeleteFlag;
        this.Genres = searchArtist.Genres;
        //it'll always have a disabled value from the db
        this.DbDisabled = searchArtist.Disabled;
    }
}
