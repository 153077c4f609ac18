/*
 * Adds an observable Selected flag to a UserLabelExcludeArtist, built by copying an existing
 * entity's fields into a new instance.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Entities;

namespace valraNix.Models
{
    [ObservableObject]
    public partial class SelectableUserLabelExcludeArtist : UserLabelExcludeArtist
    {
        #region Observable Properties

        private bool selected;

        public bool Selected
        {
            get => selected;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => SetProperty(ref selected, value);
        }

        #endregion

        /// <summary>
        /// Copies six fields from the given entity; Selected starts false, so every copy begins
        /// unselected.
        /// </summary>
        public SelectableUserLabelExcludeArtist(UserLabelExcludeArtist userLabelExcludeArtist)
        {
            UserLabelExcludeArtistId = userLabelExcludeArtist.UserLabelExcludeArtistId;
            Name = userLabelExcludeArtist?.Name;
            ProviderArtistId = userLabelExcludeArtist?.ProviderArtistId;
            DateAdded = userLabelExcludeArtist.DateAdded;
            UserLabelId = userLabelExcludeArtist.UserLabelId;
            Image = userLabelExcludeArtist?.Image;
        }
    }
}
