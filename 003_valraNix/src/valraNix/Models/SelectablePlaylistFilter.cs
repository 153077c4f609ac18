using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Entities;

namespace valraNix.Models
{
	// This class is a helper for PlaylistFilter
	// This is the simplest way to add RadioButtons/checkboxes for filter selection
	[ObservableObject]
	public partial class SelectablePlaylistFilter : PlaylistFilter
	{
		public SelectablePlaylistFilter(PlaylistFilter baseObject)
		{
			PlaylistFilterId = baseObject.PlaylistFilterId;
			PlaylistFilterType = baseObject.PlaylistFilterType;
			DisplayName = baseObject.DisplayName;
			FKId = baseObject.FKId;
			ProviderArtistId = baseObject.ProviderArtistId;
			NameMatchType = baseObject.NameMatchType;
			DateAdded = baseObject.DateAdded;
			PlaylistId = baseObject.PlaylistId;
			Image = baseObject.Image;
		}

		//adds new needed properties to the parent PlaylistFilter object
		[ObservableProperty]
		bool selected;

		[ObservableProperty]
		bool disabled;

		[ObservableProperty]
		string disabledMessage = string.Empty;

		// just a quicker way to be able to new things based on the PlaylistFilterType
		public bool IsArtist => PlaylistFilterType == (int)rennozo.Models.Enums.PlaylistFilterTypes.Artist;
	}
}
