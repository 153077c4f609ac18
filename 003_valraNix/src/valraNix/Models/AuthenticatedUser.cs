/*
 * Holds the signed-in user's session state: the API token, trial and subscription flags and dates,
 * and the collections loaded for that user, such as artists, releases, home stats and playlists.
 * Each collection has a separate loaded flag, so callers can tell an empty result apart from data
 * that has not been fetched yet.
 */
using rennozo.Models.Authentication;
using rennozo.Models.Entities;
using System.Collections.ObjectModel;

using rennozo.Models.Releases;
using rennozo.Models.Users;

namespace valraNix.Models
{
    public class AuthenticatedUser
    {
        public APIToken ApiToken { get; set; }
        public string Username { get; set; }
        public bool OnFreeTrial { get; set; }
        public DateTime FreeTrialEndDate { get; set; }
        public bool FreeTrialEnded { get; set; }
        public bool HasSubscribed { get; set; }
        public bool Subscribed { get; set; }
        public DateTime SubscriptionExpiryDate { get; set; }
        public string SubscriptionStatus { get; set; }
        public bool SubscriptionPaused { get; set; }
        public bool NewUser { get; set; }
        public bool SetUpInProgress { get; set; }
        public bool V1User { get; set; }
        public bool RequestEmail { get; set; }
        public bool DataLoaded { get; set; }
        public bool ArtistsLoaded { get; set; }

        public List<UserArtist> Artists { get; set; } = new List<UserArtist>();

        /// <summary>
        /// Unlike the other collections, Releases has no initializer and stays null until something
        /// assigns it.
        /// </summary>
        public List<ReleaseNotification> Releases { get; set; }

        public string ExcludedReleaseTypes { get; set; }

        /// <summary>
        /// An ObservableCollection raises change notifications when items are added or removed, so
        /// bound views can update as the groups change.
        /// </summary>
        public ObservableCollection<ReleaseNotificationDateGroup> GroupedReleases { get; set; } = new ObservableCollection<ReleaseNotificationDateGroup>();
       
        public List<ReleaseListItem> ReleaseListItems { get; set; } = new List<ReleaseListItem>();

        public bool ReleasesLoaded { get; set; }

        public UserHomeStats HomeStats { get; set; } = new UserHomeStats();

        public bool HomeStatsLoaded { get; set; }

        public List<Playlist> Playlists { get; set; } = new List<Playlist>();

    }
}
