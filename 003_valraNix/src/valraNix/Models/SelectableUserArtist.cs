/*
 * Wraps a UserArtist with a selection flag that raises change notifications. The constructor
 * copies ten values from an existing UserArtist, and ReturnUserArtist copies the same values into
 * a new plain UserArtist, dropping the flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Entities;
using welviTec;

namespace valraNix.Models
{
    [ObservableObject]
    public partial class SelectableUserArtist : UserArtist
    {

        /// <summary>
        /// The toolkit generates a public Selected property from this field that raises
        /// PropertyChanged when it changes.
        /// </summary>
        [ObservableProperty]
        bool selected;

        public SelectableUserArtist(UserArtist userArtist)
        {
            UserId = userArtist.UserId;
            UserArtistId = userArtist.UserArtistId;
            ProviderArtistId = userArtist.ProviderArtistId;
            Name = userArtist.Name;
            DateAdded = userArtist.DateAdded;
            Follows = userArtist.Follows;
            AddedByUser = userArtist.AddedByUser;
            DeleteFlag = userArtist.DeleteFlag;
            Disabled = userArtist.Disabled;
            Image = userArtist.Image;
        }

        /// <summary>
        /// Keep both copy lists in step, or a property is lost on the round trip.
        /// </summary>
        public UserArtist ReturnUserArtist()
        {
            return new UserArtist
            {
                UserId = UserId,
                UserArtistId = UserArtistId,
                ProviderArtistId = ProviderArtistId,
                Name = Name,
                DateAdded = DateAdded,
                Follows = Follows,
                AddedByUser = AddedByUser,
                DeleteFlag = DeleteFlag,
                Disabled = Disabled,
                Image = Image
            };
        }
    }
}
