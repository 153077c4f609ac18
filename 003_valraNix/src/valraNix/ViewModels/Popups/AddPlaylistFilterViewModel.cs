/*
 * Popup view model that lets the user search for artists, labels or genres and add the chosen ones
 * as filters on one playlist. LoadDataAsync fetches all the user's playlists first, so
 * SearchChangedAsync can disable results that are already filters on this or another playlist.
 * Search results land in MatchingResults, and in genre mode also in MatchingGenreArtistResults.
 * The two selection commands toggle items there and recompute EnableSubmit. AddPlaylistFilterAsync
 * turns the selected items into PlaylistFilter objects, posts them, closes the popup and
 * broadcasts a PlaylistFilterAddedMessage on success.
 */
using CommunityToolkit.Mvvm.Input;
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Enums;
using rennozo.Models.Requests;
using rennozo.Models.Responses;
using rennozo.Models.Resources;
using valraNix.Helpers;
using valraNix.Messages;
using valraNix.Models;
using valraNix.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Interfaces;
using System.Collections.ObjectModel;

namespace valraNix.ViewModels.Popups
{
    public partial class AddPlaylistFilterViewModel(
        MobileAuthService mobileAuthService,
        MobileAPIService mobileAPIService,
        IPopupNavigation popupNavigation,
        Playlist playlist,
        PlaylistFilterTypes playlistFilterType) : BaseViewModel(mobileAuthService, mobileAPIService, popupNavigation)
    {
        /// <summary>
        /// Target playlist: its PlaylistId is stamped on every new filter, and its Filters are
        /// checked to disable results already on it.
        /// </summary>
        [ObservableProperty]
        private Playlist _playlist = playlist;
        /// <summary>
        /// Fixed per popup instance; it picks the search branch, the selection rule and how the
        /// submit builds filters.
        /// </summary>
        [ObservableProperty]
        private PlaylistFilterTypes _playlistFilterType = playlistFilterType;
        /// <summary>
        /// Heading and placeholder are chosen once from the constructor's filter type; any type
        /// other than Label, Artist or Genre yields an empty string.
        /// </summary>
        [ObservableProperty]
        private string _heading = playlistFilterType switch
        {
            PlaylistFilterTypes.Label => UIResources.AddLabelSearchFilterHeading,
            PlaylistFilterTypes.Artist => UIResources.AddArtistFilterHeading,
            PlaylistFilterTypes.Genre => UIResources.AddGenreFiltersHeading,
            _ => string.Empty
        };
        [ObservableProperty]
        private string _searchPlaceholderText = playlistFilterType switch
        {
            PlaylistFilterTypes.Label => UIResources.SearchByLabelNamePlaceholder,
            PlaylistFilterTypes.Artist => UIResources.SearchByArtistNamePlaceholder,
            PlaylistFilterTypes.Genre => UIResources.SearchByGenreOrArtistNamePlaceholder,
            _ => string.Empty
        };
        /// <summary>
        /// Selectable filter results for every mode; in artist and label modes these are the only
        /// results.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SelectablePlaylistFilter> _matchingResults = [];
        [ObservableProperty]
        private bool _resultSelected;
        /// <summary>
        /// True while a search runs; SearchChangedAsync uses it to drop new search requests until
        /// the current one has finished.
        /// </summary>
        [ObservableProperty]
        private bool _searching;
        /// <summary>
        /// Backing field for SearchTerm; the artist and label searches read it directly and trim it
        /// before sending.
        /// </summary>
        private string _searchTerm = string.Empty;
        /// <summary>
        /// Used only in genre mode: up to five artists whose genres can be added as a batch of
        /// genre filters.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SelectableSearchArtist> _matchingGenreArtistResults = [];
        /// <summary>
        /// Drives the empty-results state; it is set to true only when a response came back with
        /// empty result lists, not when a response was null.
        /// </summary>
        [ObservableProperty]
        private bool _noMatchesFound;
        /// <summary>
        /// Filled by LoadDataAsync; while it is empty, results are never disabled for belonging to
        /// another playlist.
        /// </summary>
        private List<Playlist> _allUserPlaylists = [];

        /// <summary>
        /// Plain property over _searchTerm; clearing the text is the only case that triggers extra
        /// work.
        /// </summary>
        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;

                // An empty term clears both result lists, NoMatchesFound and EnableSubmit,
                // blocking until ResetSearchAsync finishes; other values just wait for the next
                // search command.
                if (_searchTerm == "")
                {
                    Task.Run(async () =>
                    {
                        await ResetSearchAsync();
                    }).Wait();
                }
            }
        }

        /// <summary>
        /// Loads every playlist of the user so search results can be marked as used elsewhere; it
        /// should run before the first search for that marking to work.
        /// </summary>
        [RelayCommand]
        private async Task LoadDataAsync()
        {
            // IsBusy keeps a second load from starting while one is in flight.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                _allUserPlaylists = await _mobileAPIService.GetPlaylistsAsync();
            }
            catch (Exception ex)
            {
                _ = ex;

                // A failed load closes the popup and shows an error snackbar; it does not retry.
                await _popupNavigation.PopAsync();
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }

            // Reached on both success and failure, so the busy flag is always released.
            IsBusy = false;
        }

        /// <summary>
        /// Runs the search for the current filter type on a background task and builds the result
        /// lists on the UI thread. The searchBar argument is only used for the iOS keyboard
        /// workaround.
        /// </summary>
        [RelayCommand]
        private async Task SearchChangedAsync(View searchBar)
        {
            // Requests that arrive while a search is running are ignored rather than queued, so
            // the term in effect is whatever was set when the first one started.
            if (Searching)
            {
                return;
            }

            // Hide the soft keyboard using the little hack to focus/unfocus the search field.
            // Source: https://stackoverflow.com/a/74955280/9857693
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ((IView)searchBar).IsFocused = true;
                    searchBar.Unfocus();
                });
            }

            // NoMatchesFound is cleared up front so the empty-results state is hidden while the
            // new request runs.
            Searching = true;
            NoMatchesFound = false;

            // Each branch catches its own exceptions, so this await returns normally and Searching
            // is reset even after an error.
            await Task.Run(async () =>
            {
                if (PlaylistFilterType == PlaylistFilterTypes.Artist)
                {
                    try
                    {
                        // Artist mode searches the user's own artists by the trimmed term.
                        IEnumerable<SearchArtist> artistResults = await _mobileAPIService.SearchUserArtistsAsync(_searchTerm.Trim());

                        // Collection and property changes are dispatched to the UI thread because
                        // this code runs inside Task.Run.
                        await Application.Current!.Dispatcher.DispatchAsync(async () =>
                        {
                            // The cleared list is assigned back before any results are added, so
                            // earlier results and selections never mix with new ones.
                            MatchingResults = ClearCollection(MatchingResults);

                            // A null response leaves the list empty with NoMatchesFound false;
                            // only a non-null empty result sets it true.
                            if (artistResults != null)
                            {
                                if (artistResults.Count() > 0)
                                {
                                    NoMatchesFound = false;

                                    foreach (SearchArtist artist in artistResults)
                                    {
                                        // Each artist becomes a candidate Artist filter keyed by
                                        // UserArtistId, with ProviderArtistId and image kept for
                                        // display.
                                        SelectablePlaylistFilter playlistFilter = new(new PlaylistFilter()
                                        {
                                            PlaylistId = Playlist.PlaylistId,
                                            PlaylistFilterType = (int)PlaylistFilterTypes.Artist,
                                            FKId = artist.UserArtistId,
                                            ProviderArtistId = artist.ProviderArtistId,
                                            DateAdded = DateTime.UtcNow,
                                            DisplayName = artist.Name
                                        })
                                        {
                                            Image = artist.Image
                                        };

                                        // A match already filtered on this playlist gets the "this
                                        // playlist" message first; otherwise, e.g. UserArtistId 7
                                        // present only on another playlist gets the "another
                                        // playlist" message. The current playlist is excluded from
                                        // the second check so it never gets the other-playlist
                                        // message.
                                        if (Playlist.Filters.Any(a => a.PlaylistFilterType == (int)PlaylistFilterTypes.Artist && a.FKId == artist.UserArtistId))
                                        {
                                            playlistFilter.Disabled = true;
                                            playlistFilter.DisabledMessage = UIResources.PlaylistFilterDisabledMessageThisPlaylist;
                                        }
                                        else if (_allUserPlaylists.Any(a => a.Filters.Any(f => f.PlaylistFilterType == (int)PlaylistFilterTypes.Artist && f.FKId == artist.UserArtistId) && a.PlaylistId != Playlist.PlaylistId))
                                        {
                                            playlistFilter.Disabled = true;
                                            playlistFilter.DisabledMessage = UIResources.PlaylistFilterDisabledMessageAnotherPlaylist;
                                        }

                                        MatchingResults.Add(playlistFilter);
                                    }
                                }
                                else
                                {
                                    NoMatchesFound = true;
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        _ = ex;

                        await _popupNavigation.PopAsync();
                        await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                    }
                }
                else if (PlaylistFilterType == PlaylistFilterTypes.Label)
                {
                    try
                    {
                        // Label mode mirrors artist mode, but filters are keyed by UserLabelId.
                        List<UserLabel> labelResults = await _mobileAPIService.SearchUserLabelsAsync(_searchTerm.Trim());

                        await Application.Current!.Dispatcher.DispatchAsync(async () =>
                        {
                            MatchingResults = ClearCollection(MatchingResults);

                            if (labelResults != null)
                            {
                                if (labelResults.Count() > 0)
                                {
                                    NoMatchesFound = false;

                                    foreach (UserLabel label in labelResults)
                                    {
                                        // Labels have no provider identity, so ProviderArtistId is
                                        // an empty string and no image is set.
                                        SelectablePlaylistFilter playlistFilter = new(new PlaylistFilter()
                                        {
                                            PlaylistId = Playlist.PlaylistId,
                                            PlaylistFilterType = (int)PlaylistFilterTypes.Label,
                                            FKId = label.UserLabelId,
                                            ProviderArtistId = string.Empty,
                                            DateAdded = DateTime.UtcNow,
                                            DisplayName = label.Name
                                        });

                                        // Same two-step disabling as artists, matching on Label
                                        // type and UserLabelId.
                                        if (Playlist.Filters.Any(a => a.PlaylistFilterType == (int)PlaylistFilterTypes.Label && a.FKId == label.UserLabelId))
                                        {
                                            playlistFilter.Disabled = true;
                                            playlistFilter.DisabledMessage = UIResources.PlaylistFilterDisabledMessageThisPlaylist;
                                        }
                                        else if (_allUserPlaylists.Any(a => a.Filters.Any(f => f.PlaylistFilterType == (int)PlaylistFilterTypes.Label && f.FKId == label.UserLabelId) && a.PlaylistId != Playlist.PlaylistId))
                                        {
                                            playlistFilter.Disabled = true;
                                            playlistFilter.DisabledMessage = UIResources.PlaylistFilterDisabledMessageAnotherPlaylist;
                                        }

                                        MatchingResults.Add(playlistFilter);
                                    }
                                }
                                else
                                {
                                    NoMatchesFound = true;
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        _ = ex;

                        await _popupNavigation.PopAsync();
                        await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                    }
                }
                else if (PlaylistFilterType == PlaylistFilterTypes.Genre)
                {
                    try
                    {
                        // Genre mode reads the SearchTerm property, which returns the same
                        // _searchTerm value used by the other branches.
                        SearchRequest searchRequest = new()
                        {
                            SearchTerm = SearchTerm.Trim(),
                        };

                        SearchGenresResponse? genreSearchResponse = await _mobileAPIService.SearchGenresAsync(searchRequest);
                    
                        await Application.Current!.Dispatcher.DispatchAsync(async () =>
                        {
                            // Both genre-mode lists are cleared, since a genre search fills
                            // artists and genres together.
                            MatchingGenreArtistResults = ClearCollection(MatchingGenreArtistResults);
                            MatchingResults = ClearCollection(MatchingResults);

                            if (genreSearchResponse != null)
                            {
                                // Up to five artists are shown; artists without genres are skipped
                                // because they would add nothing to the filter.
                                if (genreSearchResponse.Artists != null && genreSearchResponse.Artists.Count() > 0)
                                {
                                    NoMatchesFound = false;

                                    foreach (SearchArtist artist in genreSearchResponse.Artists.Take(5))
                                    {
                                        // Add the matching artist and its genres.
                                        if (artist.Genres != null && artist.Genres.Count() > 0)
                                        {
                                            // GenreList is built as one string: genres A, B and C
                                            // become A, separator, B, separator, C, with no
                                            // separator after the last name.
                                            SelectableSearchArtist genreArtistResult = new(artist);

                                            foreach (Genre genre in artist.Genres)
                                            {
                                                genreArtistResult.GenreList += genre.Name;

                                                if (artist.Genres.IndexOf(genre) < artist.Genres.Count - 1)
                                                {
                                                    genreArtistResult.GenreList += " &middot; ";
                                                }
                                            }

                                            MatchingGenreArtistResults.Add(genreArtistResult);
                                        }
                                    }
                                }

                                // Up to five matching genres become Genre filters keyed by
                                // GenreId. Unlike artists and labels, they are not checked against
                                // existing filters, so none is disabled.
                                if (genreSearchResponse.Genres != null && genreSearchResponse.Genres.Count() > 0)
                                {
                                    NoMatchesFound = false;

                                    foreach (Genre genre in genreSearchResponse.Genres.Take(5))
                                    {
                                        SelectablePlaylistFilter playlistFilter = new(new()
                                        {
                                            PlaylistId = Playlist.PlaylistId,
                                            PlaylistFilterType = (int)PlaylistFilterTypes.Genre,
                                            FKId = genre.GenreId,
                                            ProviderArtistId = string.Empty,
                                            DateAdded = DateTime.UtcNow,
                                            DisplayName = genre.Name
                                        });

                                        MatchingResults.Add(playlistFilter);
                                    }
                                }

                                // No-match is shown only when both lists came back non-null and
                                // empty; a null list on either side leaves it false.
                                if (genreSearchResponse.Artists != null && genreSearchResponse.Artists.Count() == 0
                                    && genreSearchResponse.Genres != null && genreSearchResponse.Genres.Count == 0)
                                {
                                    NoMatchesFound = true;
                                }
                            }
                        });
                    }
                    catch
                    {
                        await _popupNavigation.PopAsync();
                        await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                    }
                }
            });

            Searching = false;
        }

        /// <summary>
        /// Clears results and the submit state without touching the search text.
        /// </summary>
        private async Task ResetSearchAsync()
        {
            MatchingGenreArtistResults = ClearCollection(MatchingGenreArtistResults);
            MatchingResults = ClearCollection(MatchingResults);

            NoMatchesFound = false;
            EnableSubmit = false;
        }

        /// <summary>
        /// Artist rows in genre mode are single-select; picking one deselects the others, and
        /// picking it again deselects it.
        /// </summary>
        [RelayCommand]
        private async Task GenreArtistResultSelectedAsync(SelectableSearchArtist artist)
        {
            // A null or disabled row is ignored, leaving selection and EnableSubmit as they were.
            if (artist == null || artist.Disabled)
            {
                return;
            }

            // Deselect all other artist matches given
            // the user can only select one artist at a time.
            foreach (SelectableSearchArtist genreArtist in MatchingGenreArtistResults
                .Where(w => w.ProviderArtistId != artist.ProviderArtistId).ToList())
            {
                // Other rows are matched by ProviderArtistId, so the tapped row keeps its state
                // until the toggle below.
                genreArtist.Selected = false;
            }

            // Toggle the select status for this search match.
            artist.Selected = !artist.Selected;

            // Update the enable submit status.
            EnableSubmit = MatchingGenreArtistResults.Any(a => a.Selected);
        }

        /// <summary>
        /// Selection rule depends on mode: artist and label results are single-select, genre
        /// results are multi-select.
        /// </summary>
        [RelayCommand]
        private async Task ResultSelectedAsync(SelectablePlaylistFilter playlistFilter)
        {
            if (playlistFilter == null || playlistFilter.Disabled)
            {
                return;
            }

            // Example in label mode: with FKId 3 selected, tapping FKId 5 deselects 3 and selects
            // 5; tapping 5 again leaves nothing selected and disables submit.
            if (PlaylistFilterType != PlaylistFilterTypes.Genre)
            {
                // Deselect all other search matches given
                // the user can only select one artist or label at a time.
                foreach (SelectablePlaylistFilter sPlaylistFilter in MatchingResults.Where(w => w.FKId != playlistFilter.FKId).ToList())
                {
                    sPlaylistFilter.Selected = false;
                }
            }

            // Toggle the select status for this search match.
            playlistFilter.Selected = !playlistFilter.Selected;

            // Update the enable submit status.
            EnableSubmit = MatchingResults.Any(a => a.Selected);
        }

        /// <summary>
        /// Builds the filter list from the current selections, sends it in one call, then closes
        /// the popup on success, failure or exception.
        /// </summary>
        [RelayCommand]
        private async Task AddPlaylistFilterAsync()
        {
            // FormSubmitted blocks a second submit while the request is in flight.
            if (!EnableSubmit || FormSubmitted)
            {
                return;
            }

            FormSubmitted = true;

            ApiResponse playlistFilterResponse = new();

            // Only decides between the singular and plural success message; it is overwritten with
            // the real count before the request.
            int filtersAdded = 1;

            try
            {
                // Add the playlist filter(s).
                List<PlaylistFilter> filters = [];

                // Genre mode combines the genres of the selected artist with any selected genre
                // rows. For example, an artist with two genres plus one selected genre sends three
                // filters and gets the plural message.
                if (PlaylistFilterType == PlaylistFilterTypes.Genre)
                {
                    // Add the genres of the selected artist, if any, as genre filters.
                    if (MatchingGenreArtistResults != null)
                    {
                        // At most one artist can be selected, so the first selected row is the
                        // only one.
                        SelectableSearchArtist? selectableArtist = MatchingGenreArtistResults.Where(w => w.Selected).FirstOrDefault();

                        if (selectableArtist != null)
                        {
                            // Each genre of that artist is added as its own Genre filter for this
                            // playlist.
                            foreach (Genre genre in selectableArtist?.Genres!)
                            {
                                filters.Add(new()
                                {
                                    PlaylistId = Playlist.PlaylistId,
                                    PlaylistFilterType = (int)PlaylistFilterTypes.Genre,
                                    FKId = genre.GenreId,
                                    ProviderArtistId = string.Empty,
                                    DateAdded = DateTime.UtcNow,
                                    DisplayName = genre.Name
                                });
                            }
                        }
                    }

                    if (MatchingResults != null)
                    {
                        // The selectable rows are cast straight to PlaylistFilter, which requires
                        // each item to be a PlaylistFilter instance; a cast failure lands in the
                        // catch below.
                        filters.AddRange(MatchingResults.Where(w => w.Selected).Cast<PlaylistFilter>().ToList());
                    }
                }
                else
                {
                    // Artist and label modes send only the selected rows, at most one because of
                    // the single-select rule.
                    filters = MatchingResults.Where(w => w.Selected).Cast<PlaylistFilter>().ToList();
                }

                // Nothing selected: both flags are reset here, because this early return skips the
                // reset at the end of the method.
                if (filters == null || filters.Count == 0)
                {
                    EnableSubmit = false;
                    FormSubmitted = false;

                    return;
                }

                filtersAdded = filters.Count;

                // All filters go in one request, so they succeed or fail together from this
                // popup's point of view.
                playlistFilterResponse = await _mobileAPIService.AddPlaylistFiltersAsync(Playlist.PlaylistId, filters);

                if (playlistFilterResponse.Success)
                {
                    // Dismiss the pop-up.
                    await _popupNavigation.PopAsync();

                    // The popup is closed before the message is sent. The message carries the
                    // playlist id plus a snackbar text and type for its recipients, with no local
                    // snackbar.
                    WeakReferenceMessenger.Default.Send<PlaylistFilterAddedMessage>(new()
                    {
                        PlaylistId = Playlist.PlaylistId,
                        SnackbarMessage = filtersAdded > 1 ? UIResources.PlaylistFiltersSuccessMessage : UIResources.PlaylistFilterSuccessMessage,
                        SnackbarMessageType = SnackbarMessageType.Success
                    });
                }
                else
                {
                    // Dismiss the pop-up.
                    await _popupNavigation.PopAsync();
                    // A response without Success closes the popup and shows the generic error
                    // instead of the success message.
                    await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
                }
            }
            catch (Exception ex)
            {
                _ = ex;

                await _popupNavigation.PopAsync();
                await SnackbarHelper.ShowSnackbar(SnackbarMessageType.Error, UIResources.ErrorOccurredMessage);
            }

            // Reached after success, failure and exceptions, so a reopened or retried submit is
            // not blocked.
            FormSubmitted = false;
        }

        /// <summary>
        /// Closes the popup without sending anything.
        /// </summary>
        [RelayCommand]
        private async Task CancelAsync()
        {
            await _popupNavigation.PopAsync();
        }
    }
}
