/*
 * Declares an asynchronous service contract that covers users, releases, artists, festivals,
 * playlists, labels, billing, account deletion and feedback. Every member returns a Task, so
 * callers await results, and the transport is left to the implementation. Members often come in
 * families. Paged forms return PagedResults and sit beside NoPaging forms that return plain lists
 * for the same request type. Single-item and batch forms also sit side by side. Many mutations
 * report only a bool or an ApiResponse instead of returning the changed entity.
 */
using rennozo.Models.Artists;
using rennozo.Models.Billing;
using rennozo.Models.Entities;
using rennozo.Models.Festivals;
using rennozo.Models.Globalization;
using rennozo.Models.Labels;
using rennozo.Models.Pagination;
using rennozo.Models.Playlists;
using rennozo.Models.Releases;
using rennozo.Models.Requests;
using rennozo.Models.Responses;
using rennozo.Models.Users;
using Image = rennozo.Models.Spotify.Image;
using PlaylistTrack = rennozo.Models.Spotify.PlaylistTrack;

namespace welviTec.Core.Interfaces;

public interface IAPIService
{
    /// <summary>
    /// Completes with no result. The deletion-request members further down instead return a bool or
    /// a response object.
    /// </summary>
    Task DeleteUser();
    Task<UserHomeStats> GetUserStats();
    
    Task<IEnumerable<Country>> GetFestivalCountries();
    Task<IEnumerable<Festival>> GetFestivalsForCountry(string countryCode);

    /// <summary>
    /// This request type drives three shapes of result: paged notifications here, paged list items
    /// next, and an unpaged list after that.
    /// </summary>
    Task<PagedResults<ReleaseNotification>> GetUserNewReleases(GetUserNewReleasesRequest getRequest);
    Task<PagedResults<ReleaseListItem>> GetUserNewReleaseListItems(GetUserNewReleasesRequest getRequest);
    Task<List<ReleaseListItem>> GetUserNewReleaseListItemsNoPaging(GetUserNewReleasesRequest getRequest);
    /// <summary>
    /// Search has two variants that share SearchUserReleasesRequest. One returns
    /// ReleaseNotification, the other ReleaseListItem, and neither is paged.
    /// </summary>
    Task<List<ReleaseNotification>> SearchUserNewReleasesAsync(SearchUserReleasesRequest request);
    Task<List<ReleaseListItem>> SearchUserNewReleasesListItemsAsync(SearchUserReleasesRequest request);
    Task<List<ReleaseNotificationDateGroup>> GetGroupedUserNewReleases(ReleasesListDateNavOption navOption);
    Task<ReleaseDetailsResponse> GetReleaseDetailsAsync(int releaseNotificationId);
    Task<FullRelease> GetFullRelease(int releaseId);
    /// <summary>
    /// Takes a provider release id string rather than the int ids used by the two lookups above.
    /// </summary>
    Task<FullRelease> GetShareReleaseDetailsAsync(string providerReleaseId);
    Task<List<Track>> CheckTracksForRepeatsAsync(CheckTracksRequest checkTracksRequest);
    Task<List<UpcomingReleaseGroupNotification>> GetUpcomingReleasesAsync(GetUserUpcomingReleasesRequest request);
    
    Task<UserArtist> GetUserArtist(string providerArtistId);
    Task<FullArtist> GetFullArtistAsync(string providerArtistId);
    /// <summary>
    /// The Image is nullable, so an artist with no image can yield null rather than an object.
    /// </summary>
    Task<Image?> GetArtistImage(string providerArtistId);
    Task<PagedResults<UserArtist>> GetUserArtistsAsync(GetUserArtistsRequest getUserArtistsRequest);
    Task<List<UserArtist>> GetUserArtistsNoPagingAsync(GetUserArtistsRequest getUserArtistsRequest);
    Task<IEnumerable<UserArtist>> GetActiveUserArtists();
    Task<IEnumerable<UserArtist>> GetInactiveUserArtists();
    /// <summary>
    /// Activation and deactivation take provider artist id strings and report success as a bool.
    /// </summary>
    Task<bool> ActivateArtists(IEnumerable<string> artistIds);
    Task<bool> DeactivateArtists(IEnumerable<string> artistIds);
    /// <summary>
    /// This overload takes a DeleteArtistsRequest instead of an id list. Both overloads share the
    /// name, so argument type picks the one called.
    /// </summary>
    Task<bool> DeactivateArtists(DeleteArtistsRequest deactivateArtistsRequest);
    Task<bool> DeleteUnfollowedArtists(DeleteUnfollowedArtistsRequest deleteUnfollowedArtistsRequest);
    Task<IEnumerable<SearchArtist>> SearchArtists(string searchTerm);
    Task<IEnumerable<SearchArtist>> SearchUserArtistsAsync(string searchTerm);
    Task<AddArtistResponse> AddArtist(SearchArtist artist);
    
    Task<IEnumerable<FullFestival>> GetUserFestivalChart();
    Task<IEnumerable<BasicFestivalArtist>> GetFestivalOtherArtists(int festivalId);

    Task<IEnumerable<User>> GetUsers();
    /// <summary>
    /// The request defaults to null, so callers may omit it and an implementation has to accept a
    /// null request.
    /// </summary>
    Task<List<Playlist>> GetPlaylistsAsync(GetPlaylistsRequest getPlaylistsRequest = null);
    Task<Playlist> GetPlaylistAsync(int playlistId);
    Task<PlaylistInfo> GetPlaylistInfoAsync(string providerPlaylistId);
    /// <summary>
    /// Paging here uses explicit limit and offset instead of a request object.
    /// </summary>
    Task<List<PlaylistTrack>> BrowsePlaylistTracksAsync(string providerPlaylistId, int limit, int offset);
    Task<bool> CheckPlaylistExistsAsync(string providerPlaylistId);
    Task<Playlist> CreatePlaylistAsync(Playlist playlist);
    Task<bool> UpdatePlaylistAsync(Playlist playlist);
    Task<bool> DeletePlaylistAsync(int playlistId);
    Task<ApiResponse> AddPlaylistFilterAsync(PlaylistFilter playlistFilter);
    /// <summary>
    /// The filter-adding variants return ApiResponse, while the two delete variants return only
    /// bool.
    /// </summary>
    Task<ApiResponse> AddPlaylistFiltersAsync(int playlistId, List<PlaylistFilter> playlistFilters);
    Task<bool> DeletePlaylistFilterAsync(PlaylistFilter playlistFilter);
    Task<bool> DeletePlaylistFiltersAsync(int playlistId, List<int> playlistFilterIds);
    /// <summary>
    /// The Task itself is declared nullable, so a caller should check it for null before awaiting.
    /// </summary>
    Task<SearchGenresResponse>? SearchGenresAsync(SearchRequest searchRequest);
    Task<bool> CreateArtistsPlaylistAsync(CreateArtistsPlaylistRequest request);
    Task<Playlist> GetArtistPlaylistAsync(string providerArtistId);

    Task<bool> ChangePlaylistAsync(ChangePlaylistRequest request);

    Task<bool> IsUserSetUpInProgressAsync();
    
    Task<UserConfig> GetUserConfig();
    Task<UpdateUserConfigResponse> UpdateUserConfig(UserConfig userConfig);

    Task<UserAccount> GetUserAccount();
    Task<UserAccountData> GetUserAccountDataAsync();
    Task<UserAccountData> GetUserAccountDataNoArtistsAsync();
    /// <summary>
    /// The only member that receives an access token as an argument. No other member takes user
    /// identity or token data.
    /// </summary>
    Task<ApiResponse> UpdateUserAccountDetails(UserAccountDetails userAccountDetails, string accessToken);
    Task<ApiResponse> ValidateEmailAddress(ValidateEmailAddressRequest codeRequest);
    Task<bool> StartFreeTrial();
    Task<List<SubscriptionOption>> GetSubscriptionOptions();
    /// <summary>
    /// Takes a SubscriptionOption, such as one returned by GetSubscriptionOptions.
    /// </summary>
    Task<CreateSubscriptionResponse> CreateStripeCustomerAndSubscription(SubscriptionOption subscriptionOption);
    Task<bool> CancelSubscription();
    /// <summary>
    /// Takes a payment intent id and returns no result.
    /// </summary>
    Task CheckSubscriptionPayment(string paymentIntentId);

    Task<List<UserLabel>> SearchUserLabelsAsync(string searchTerm);
    Task<List<UserLabel>> GetUserLabelsAsync();
    Task<List<UserLabel>> GetMatchingUserLabelsAsync(string labelName);
    Task<UserLabel> GetUserLabelAsync(int userLabelId);
    Task<Playlist> GetUserLabelPlaylistAsync(int userLabelId);
    Task<List<LabelWithArtists>> GetLabelsFromReleasesAsync();
    Task<bool> AddUserLabelAsync(UserLabel label);
    Task<bool> UpdateUserLabelAsync(UserLabel label);
    Task<bool> DeleteUserLabelAsync(UserLabel label);
    Task<IEnumerable<SearchArtist>> GetLabelArtistsAsync(string labelName);
    Task<IEnumerable<SearchArtist>> SearchLabelArtistsAsync(string searchTerm, string labelName);
    /// <summary>
    /// Exclusions come in single and batch forms. Each form is keyed by userLabelId and identifies
    /// artists as SearchArtist objects.
    /// </summary>
    Task<bool> ExcludeArtistFromUserLabelAsync(int userLabelId, SearchArtist artist);
    Task<bool> ExcludeArtistsFromUserLabelAsync(int userLabelId, List<SearchArtist> artists);
    Task<bool> DeleteExcludedArtistFromUserLabelAsync(int userLabelId, SearchArtist artist);
    Task<bool> DeleteExcludedArtistsFromUserLabelAsync(int userLabelId, List<SearchArtist> artists);

    Task<bool> CreateUserDeletionRequestAsync(UserDeletionRequest userDeletionRequest);
    /// <summary>
    /// Takes a string id, unlike the int ids used for playlists and labels.
    /// </summary>
    Task<ProcessUserDeletionResponse> ProcessUserDeletionRequestAsync(string id);

    Task<bool> SendFeedbackAsync(FeedbackRequest feedbackRequest);
}
