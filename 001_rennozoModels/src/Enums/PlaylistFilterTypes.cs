/*
 * Each filter name shares its number with a base name: ArtistFilter equals Artist (0),
 * LabelSearchFilter equals Label (1), and GenreFilter equals Genre (2).
 */
namespace rennozo.Models.Enums;

public enum PlaylistFilterTypes { Artist = 0, Label = 1, Genre = 2, ArtistFilter = 0, LabelSearchFilter = 1, GenreFilter = 2 }
