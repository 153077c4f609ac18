/*
 * Extends a Playlist with status values that raise change notifications, such as whether it was
 * checked, whether it exists, and its track count, image and filter text. The constructor copies
 * the base playlist's data, and the status values start at their defaults.
 */
using rennozo.Models.Entities;

using CommunityToolkit.Mvvm.ComponentModel;

namespace valraNix.Models
{
    [ObservableObject]
    public partial class PlaylistWithStatus : Playlist
    {
        /// <summary>
        /// The toolkit generates a public StatusCheckInitiated property from this field that raises
        /// change notifications. Every field below follows the same pattern.
        /// </summary>
        [ObservableProperty]
        private bool _statusCheckInitiated;
        [ObservableProperty]
        private bool _statusChecked = false;
        [ObservableProperty]
        private bool _exists = false;

        [ObservableProperty]
        private string _filtersInfoText = "";


        [ObservableProperty]
        private int _numberOfTracks = 0;

        [ObservableProperty]
        private string _numberOfTracksText = "";

        [ObservableProperty]
        private string _image = "";

        /// <summary>
        /// Copies each listed base property across. Any Playlist property not assigned here keeps
        /// its default, and a new instance reports not checked, not existing and zero tracks.
        /// </summary>
        public PlaylistWithStatus(Playlist baseObject)
        {
            this.PlaylistId = baseObject.PlaylistId;
            this.Name = baseObject.Name;
            this.Description = baseObject.Description;
            this.ProviderPlaylistId = baseObject.ProviderPlaylistId;
            this.Public = baseObject.Public;
            this.Collaborative = baseObject.Collaborative;
            this.PlaylistType = baseObject.PlaylistType;
            this.DateCreated = baseObject.DateCreated;
            this.Hidden = baseObject.Hidden;
            this.DeleteFlag = baseObject.DeleteFlag;
            this.Default = baseObject.Default;
            this.Filters = baseObject.Filters;
        }
    }
}
