/*
 * Wraps a remote HTTP API as typed async calls covering users, releases, artists, festivals,
 * playlists, labels, billing and feedback. Most methods follow the same path: fetch a bearer token
 * from the auth service, build a request against a relative path (with an indented JSON body for
 * POSTs), send it, and on a 401 call GetNewTokenAndRepeatRequestAsync once to get a fresh token
 * and resend. Successful bodies are parsed with Newtonsoft into the result type. Most failures
 * come back as null or false, while a few methods throw AppException or return an ApiResponse that
 * describes the error. The HttpClient and the auth service set in a constructor are the only state
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using rennozo.Models.Entities;
using rennozo.Models.Artists;
using rennozo.Models.Users;
using rennozo.Models.Requests;
using rennozo.Models.Responses;
using Microsoft.AspNetCore.Http;
using rennozo.Models.Exceptions;
using rennozo.Models.Billing;
using welviTec.Core.Interfaces;
using System.Net;
using System.Text;
using rennozo.Models.Pagination;
using Microsoft.Extensions.Configuration;
using rennozo.Models.Spotify;
using rennozo.Models.Playlists;
using rennozo.Models.Festivals;
using rennozo.Models.Globalization;
using rennozo.Models.Releases;
using rennozo.Models.Labels;

namespace welviTec.Core.Services
{
    /// <summary>
    /// Apart from the injected services, the class keeps no state between calls. Each call builds
    /// and sends its own request message, so concurrent calls share only the HttpClient, whose
    /// SendAsync may be called concurrently.
    /// </summary>
    public class APIService : IAPIService
    {
        /// <summary>
        /// Every path used below is relative, such as "api/users". This client's BaseAddress
        /// therefore decides which host is called. If it has no BaseAddress, SendAsync throws
        /// InvalidOperationException for every method.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly IHttpContextAccessor _httpContextAccessor;
        /// <summary>
        /// Supplies the current token through GetUserAccessToken before most calls. It supplies a
        /// freshly issued token through GetNewUserAccessTokenAsync for the single retry made after
        /// a 401.
        /// </summary>
        private readonly IAuthService _authService;
        /// <summary>
        /// Read only by the first constructor, to find the base address. The second constructor
        /// leaves this field null.
        /// </summary>
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Builds a client from configuration: the "ApiBaseAddress" setting becomes the base that
        /// every relative path below is resolved against.
        /// </summary>
        public APIService(IAuthService authService, IConfiguration configuration)
        {
            _authService = authService;
            _configuration = configuration;
            // No default headers are set on this client. Each request adds its own Authorization
            // header instead, so a token change never needs to touch shared client state.
            _httpClient = new HttpClient();
            // A missing "ApiBaseAddress" setting makes the Uri constructor throw
            // ArgumentNullException. Under standard relative URI resolution the base should end
            // with "/": a base ending ".../v1/" turns "api/users" into ".../v1/api/users", but a
            // base ending ".../v1" loses "v1" and gives ".../api/users".
            _httpClient.BaseAddress = new Uri(_configuration["ApiBaseAddress"]);
        }

        /// <summary>
        /// Uses a caller-supplied HttpClient as is. That client must already have a BaseAddress,
        /// because nothing here sets one and every path is relative. _configuration stays null on
        /// this path.
        /// </summary>
        public APIService(HttpClient httpClient, IHttpContextAccessor httpContextAccessor, IAuthService authService)
        {
            _httpClient = httpClient;
            _httpContextAccessor = httpContextAccessor;
            _authService = authService;            
        }

        /// <summary>
        /// Unlike most methods here, this one makes no 401 retry. Any non-success status, 401
        /// included, throws AppException. On success it returns without reading anything from the
        /// reply.
        /// </summary>
        public async Task DeleteUser()
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, $"api/users/admindelete/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            // The body is read before the status check so that the server's error text can become
            // the exception message. An empty error body gives an AppException with an empty
            // message.
            string data = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new AppException(data);
        }

        /// <summary>
        /// The first attempt carries no Authorization header, so the endpoint is called
        /// anonymously. A token is attached only if the server answers 401.
        /// </summary>
        public async Task<IEnumerable<Country>> GetFestivalCountries()
        {
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/website/festivals/countries/");          

            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {                                
                // The retry carries a freshly fetched token. Passing "" as the body makes the
                // helper send no content, which matches the original GET.
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/website/festivals/countries/", "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<Country>>(await response.Content.ReadAsStringAsync());   
            }
            // Returns null for any other failure, including a 401 that survives the retry, so
            // callers cannot tell "no countries" apart from an error unless they treat null
            // specially.
            return null;
        }

        /// <summary>
        /// The reply is a wrapper object, not a bare array. Only its Festivals property is turned
        /// into the result, and any other fields in the wrapper are dropped.
        /// </summary>
        public async Task<IEnumerable<Festival>?> GetFestivalsForCountry(string countryCode)
        {
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/website/festivals/country/{countryCode}");

            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {                                
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/website/festivals/country/{countryCode}", "");
            }
            if (response.IsSuccessStatusCode)
            {                
                // Parses the reply into a JObject through dynamic so that the Festivals member can
                // be reached by name without a wrapper type. The body must therefore be a JSON
                // object, not an array.
                dynamic obj = JsonConvert.DeserializeObject<JObject>(await response.Content.ReadAsStringAsync());
                // ToObject converts the Festivals JSON array into Festival instances. For example,
                // a body like {"Festivals":[{...},{...}]} yields two festivals.
                return obj.Festivals.ToObject<IEnumerable<Festival>>();
            }
            return null;
        }

        /// <summary>
        /// Typical shape for a token-protected GET: current token first, one retry with a fresh
        /// token on 401, and then either the parsed stats or null.
        /// </summary>
        public async Task<UserHomeStats> GetUserStats()
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/users/homestats/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            // The response status decides the next step. A 401 leads to exactly one resend, and
            // any other status falls straight through to the success check.
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/users/homestats/", "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserHomeStats>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Sends the paging and filter request as a POST body and returns one page of release
        /// notifications, or null on failure.
        /// </summary>
        public async Task<PagedResults<ReleaseNotification>> GetUserNewReleases(GetUserNewReleasesRequest getRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            // Formatting.Indented changes only whitespace in the body. The string is kept in
            // reqJson so that the 401 retry can send an identical body without re-serializing
            // getRequest.
            string reqJson = JsonConvert.SerializeObject(getRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The first request cannot be sent again, so the retry builds a new message from
                // the same method, path and JSON string.
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<PagedResults<ReleaseNotification>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Same request body as GetUserNewReleases, posted to a different path. The reply is parsed
        /// as a page of ReleaseListItem instead of ReleaseNotification.
        /// </summary>
        public async Task<PagedResults<ReleaseListItem>> GetUserNewReleaseListItems(GetUserNewReleasesRequest getRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(getRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/listitems/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/listitems/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<PagedResults<ReleaseListItem>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Unpaged form of the list-item call. The same request type is posted, but the reply is a
        /// plain list rather than a PagedResults wrapper.
        /// </summary>
        public async Task<List<ReleaseListItem>> GetUserNewReleaseListItemsNoPaging(GetUserNewReleasesRequest getRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(getRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/listitems/nopaging/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/listitems/nopaging/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ReleaseListItem>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Posts the search criteria and returns the matching notifications as a flat list. Any
        /// failure after the single retry gives null, not an empty list.
        /// </summary>
        public async Task<List<ReleaseNotification>> SearchUserNewReleasesAsync(SearchUserReleasesRequest searchRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(searchRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/search/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/search/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ReleaseNotification>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// List-item form of the release search: same body and retry path as
        /// SearchUserNewReleasesAsync, with a different endpoint and item type.
        /// </summary>
        public async Task<List<ReleaseListItem>> SearchUserNewReleasesListItemsAsync(SearchUserReleasesRequest searchRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(searchRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/search/listitems/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/search/listitems/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ReleaseListItem>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Posts the chosen date navigation option as the JSON body and returns releases already
        /// grouped by date on the server side. No grouping happens in this method.
        /// </summary>
        public async Task<List<ReleaseNotificationDateGroup>> GetGroupedUserNewReleases(ReleasesListDateNavOption navOption)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(navOption, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/grouped/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/grouped/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ReleaseNotificationDateGroup>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The integer id is appended directly to the path. For example, id 42 requests
        /// "api/releases/details/42", and the retry rebuilds the same string.
        /// </summary>
        public async Task<ReleaseDetailsResponse> GetReleaseDetailsAsync(int releaseId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/releases/details/" + releaseId);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/releases/details/" + releaseId, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<ReleaseDetailsResponse>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Shares the "api/releases/" prefix with the paged POST above, but it is a GET with the id
        /// appended. Id 42 becomes "api/releases/42".
        /// </summary>
        public async Task<FullRelease> GetFullRelease(int releaseId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/releases/" + releaseId);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/releases/" + releaseId, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<FullRelease>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Called without any token, and no 401 retry is made, so any non-success status, 401
        /// included, simply yields null.
        /// </summary>
        public async Task<FullRelease> GetShareReleaseDetailsAsync(string providerReleaseId)
        {            
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/share/" + providerReleaseId);            
            HttpResponseMessage response = await _httpClient.SendAsync(req);                     
            if (response.IsSuccessStatusCode)
            {                
                return JsonConvert.DeserializeObject<FullRelease>(await response.Content.ReadAsStringAsync());                
            }            
            return null;
        }

        /// <summary>
        /// Posts the tracks to check. It returns the list the server sends back, or null if the
        /// call fails even after the token retry.
        /// </summary>
        public async Task<List<Track>> CheckTracksForRepeatsAsync(CheckTracksRequest checkTracksRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(checkTracksRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/releases/checktracksforrepeats/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/releases/checktracksforrepeats/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<Track>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The body is serialized before the token is fetched, so a serialization error surfaces
        /// before any call to the auth service. The url variable is reused for the retry, which
        /// keeps both attempts on the same path.
        /// </summary>
        public async Task<List<UpcomingReleaseGroupNotification>> GetUpcomingReleasesAsync(GetUserUpcomingReleasesRequest getRequest)
        {
            string reqJson = JsonConvert.SerializeObject(getRequest, Formatting.Indented);
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/releases/upcoming/";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<UpcomingReleaseGroupNotification>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The provider artist id is appended to the path unchanged, so it must already be safe as
        /// a single path segment.
        /// </summary>
        public async Task<UserArtist> GetUserArtist(string providerArtistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/artists/" + providerArtistId);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/artists/" + providerArtistId, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserArtist>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Requests "api/artists/{id}/full/". The "/full/" suffix is what separates it from
        /// GetUserArtist, which uses the bare id path.
        /// </summary>
        public async Task<FullArtist> GetFullArtistAsync(string providerArtistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/artists/" + providerArtistId + "/full/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/artists/" + providerArtistId + "/full/", "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<FullArtist>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Fetches only the artist's image through the "/image/" sub-path. It returns null on
        /// failure, so callers need a fallback image.
        /// </summary>
        public async Task<Image> GetArtistImage(string providerArtistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/artists/" + providerArtistId + "/image/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/artists/" + providerArtistId + "/image/", "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<Image>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// POST to "api/artists/" with the request body gives a paged result. GetActiveUserArtists
        /// uses a GET on the same path, and the HTTP method decides which endpoint runs.
        /// </summary>
        public async Task<PagedResults<UserArtist>> GetUserArtistsAsync(GetUserArtistsRequest getUserArtistsRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(getUserArtistsRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/artists/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/artists/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<PagedResults<UserArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Same request type as GetUserArtistsAsync, posted to the "nopaging/" path, and returns
        /// every match as one list.
        /// </summary>
        public async Task<List<UserArtist>> GetUserArtistsNoPagingAsync(GetUserArtistsRequest getUserArtistsRequest)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string reqJson = JsonConvert.SerializeObject(getUserArtistsRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/artists/nopaging/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/artists/nopaging/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<UserArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The GET counterpart of the paged POST on "api/artists/". It takes no filters and returns
        /// the full set the server treats as active.
        /// </summary>
        public async Task<IEnumerable<UserArtist>> GetActiveUserArtists()
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/artists/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/artists/", "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<UserArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetActiveUserArtists on the "inactive/" sub-path. The reply has the same shape
        /// and the same null-on-failure rule.
        /// </summary>
        public async Task<IEnumerable<UserArtist>> GetInactiveUserArtists()
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/artists/inactive/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/artists/inactive/", "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<UserArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The ids are sent as a JSON array of strings; ["a","b"] activates two artists. The result
        /// is only whether the final status was a success, and any reply body is ignored.
        /// </summary>
        public async Task<bool> ActivateArtists(IEnumerable<string> artistIds)
        {
            string reqJson = JsonConvert.SerializeObject(artistIds, Formatting.Indented);
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/artists/activateartists/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/artists/activateartists/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The overload taking raw ids posts a string array to "deactivateartists/". The overload
        /// below posts a request object to a separate path.
        /// </summary>
        public async Task<bool> DeactivateArtists(IEnumerable<string> artistIds)
        {
            string reqJson = JsonConvert.SerializeObject(artistIds, Formatting.Indented);
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/artists/deactivateartists/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/artists/deactivateartists/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The overload taking a request object goes to "deactivateartistsrequest/". Which overload
        /// the compiler picks decides the endpoint, so passing ids and passing a request are not
        /// interchangeable.
        /// </summary>
        public async Task<bool> DeactivateArtists(DeleteArtistsRequest deactivateArtistsRequest)
        {
            string reqJson = JsonConvert.SerializeObject(deactivateArtistsRequest, Formatting.Indented);
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/artists/deactivateartistsrequest/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/artists/deactivateartistsrequest/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Posts the request object and reports only success or failure. Nothing from the reply
        /// body reaches the caller.
        /// </summary>
        public async Task<bool> DeleteUnfollowedArtists(DeleteUnfollowedArtistsRequest deleteUnfollowedArtistsRequest)
        {
            string reqJson = JsonConvert.SerializeObject(deleteUnfollowedArtistsRequest, Formatting.Indented);
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, $"api/artists/deleteunfollowedartists/");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, $"api/artists/deleteunfollowedartists/", reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uri.EscapeDataString keeps the whole term in one path segment: "AC/DC" becomes "AC%2FDC"
        /// and a space becomes "%20". A null term makes EscapeDataString throw
        /// ArgumentNullException before any request is sent.
        /// </summary>
        public async Task<IEnumerable<SearchArtist>> SearchArtists(string searchTerm)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/artists/search/" + Uri.EscapeDataString(searchTerm));
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/artists/search/" + Uri.EscapeDataString(searchTerm), "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<SearchArtist>>(await response.Content.ReadAsStringAsync());
            }
            // Unlike most getters here, failure throws AppException rather than returning null.
            // Callers get a message they can show instead of having to check for an empty result.
            throw new AppException("Search failed - please try again");
        }

        /// <summary>
        /// Escapes the term once into url and reuses it for the retry. Like SearchArtists, any
        /// final failure throws AppException instead of returning null.
        /// </summary>
        public async Task<IEnumerable<SearchArtist>> SearchUserArtistsAsync(string searchTerm)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/artists/search-user/{Uri.EscapeDataString(searchTerm)}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<SearchArtist>>(await response.Content.ReadAsStringAsync());
            }
            throw new AppException("Search failed - please try again");
        }

        /// <summary>
        /// Posts the chosen search result as the artist to add and returns the server's
        /// AddArtistResponse. If the call still fails after the one token retry, the result is
        /// null.
        /// </summary>
        public async Task<AddArtistResponse> AddArtist(SearchArtist artist)
        {
            string reqJson = JsonConvert.SerializeObject(artist, Formatting.Indented);
            string url = $"api/artists/addartist/";
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<AddArtistResponse>(await response.Content.ReadAsStringAsync());                
            }
            return null;
        }

        /// <summary>
        /// Plain authenticated GET that returns the festivals for the chart, or null on failure.
        /// </summary>
        public async Task<IEnumerable<FullFestival>> GetUserFestivalChart()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/festivals/chart/";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<FullFestival>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The festival id is formatted into the path, so id 7 calls
        /// "api/festivals/festival/otherartists/7".
        /// </summary>
        public async Task<IEnumerable<BasicFestivalArtist>> GetFestivalOtherArtists(int festivalId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/festivals/festival/otherartists/{festivalId}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<BasicFestivalArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// GET on "api/users" with no trailing slash. The whole user list comes back in one reply,
        /// with no paging.
        /// </summary>
        public async Task<IEnumerable<User>> GetUsers()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<User>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// getPlaylistsRequest defaults to null, and both a null request and a null
        /// ExcludeArtistIds leave the path without a query. Whatever url holds after this step is
        /// reused as is for the retry.
        /// </summary>
        public async Task<List<Playlist>> GetPlaylistsAsync(GetPlaylistsRequest getPlaylistsRequest = null)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/";
            if (getPlaylistsRequest != null && getPlaylistsRequest.ExcludeArtistIds != null)
            {
                url += "?" + string.Join(",", getPlaylistsRequest.ExcludeArtistIds);
            }
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<Playlist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Returns one playlist by its numeric id, or null when the request fails, including a 404.
        /// </summary>
        public async Task<Playlist?> GetPlaylistAsync(int playlistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlistId}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<Playlist>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Existence is judged from the status code alone: a success means true, and every other
        /// outcome, a 404 or a server error alike, means false.
        /// </summary>
        public async Task<bool> CheckPlaylistExistsAsync(string providerPlaylistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{providerPlaylistId}/checkexists";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up playlist info by the provider's playlist id, which goes into the path as is.
        /// Failure returns null.
        /// </summary>
        public async Task<PlaylistInfo> GetPlaylistInfoAsync(string providerPlaylistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{providerPlaylistId}/info";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<PlaylistInfo>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// limit and offset go into the query string. For example, limit 50 and offset 100 ask for
        /// tracks 101 to 150, the third page of 50.
        /// </summary>
        public async Task<List<PlaylistTrack>> BrowsePlaylistTracksAsync(string providerPlaylistId, int limit, int offset)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{providerPlaylistId}/browsetracks?limit={limit}&offset={offset}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<PlaylistTrack>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Posts the new playlist and returns the server's copy of it, which may carry values
        /// assigned on creation. A failed call or an unreadable body returns null.
        /// </summary>
        public async Task<Playlist?> CreatePlaylistAsync(Playlist playlist)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = "api/playlists/createplaylist/";            
            string reqJson = JsonConvert.SerializeObject(playlist, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");            
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                try
                {                    
                    // ReadFromJsonAsync uses System.Text.Json with web defaults rather than
                    // Newtonsoft, so Newtonsoft attributes on Playlist have no effect on this
                    // read.
                    return await response.Content.ReadFromJsonAsync<Playlist>();
                }
                catch (Exception)
                {
                    // A body that does not parse as a Playlist is treated the same as a failed
                    // request.
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// The playlist's own PlaylistId chooses the path while the whole object is sent as the
        /// body. A null playlist throws NullReferenceException before any request is built.
        /// </summary>
        public async Task<bool> UpdatePlaylistAsync(Playlist playlist)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlist.PlaylistId}/update";
            string reqJson = JsonConvert.SerializeObject(playlist, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletion is a POST to "{id}/delete" with no body. The retry likewise passes "" so that
        /// no content is attached.
        /// </summary>
        public async Task<bool> DeletePlaylistAsync(int playlistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlistId}/delete";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always returns an ApiResponse, whether the server's own or one built here, so callers
        /// read Error and Message instead of checking the status code.
        /// </summary>
        public async Task<ApiResponse?> AddPlaylistFilterAsync(PlaylistFilter playlistFilter)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlistFilter.PlaylistId}/addfilter";
            string reqJson = JsonConvert.SerializeObject(playlistFilter, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");

            // Only the send, the retry and the parse are inside the try. An exception from
            // GetUserAccessToken above is not caught here and reaches the caller.
            try
            {
                HttpResponseMessage response = await _httpClient.SendAsync(req);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
                }                
                // The status code is not checked. The reply body is parsed as an ApiResponse for
                // any status, so the server's error message passes through as is.
                return await response.Content.ReadFromJsonAsync<ApiResponse>();
            }
            catch (Exception)
            {
                // Reached when sending fails or the body cannot be parsed as an ApiResponse. The
                // caller gets a generic error in place of an exception.
                return new ApiResponse() 
                { 
                    Error = true,
                    Message = "An error occurred, please try again"
                };
            }
        }

        /// <summary>
        /// Batch form of AddPlaylistFilterAsync. The playlist id comes from the parameter instead
        /// of from each filter, and the whole list is posted as a JSON array.
        /// </summary>
        public async Task<ApiResponse?> AddPlaylistFiltersAsync(int playlistId, List<PlaylistFilter> playlistFilters)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlistId}/addfilters";
            // Each filter is serialized as it stands. Nothing checks that its own PlaylistId
            // matches the playlistId placed in the path.
            string reqJson = JsonConvert.SerializeObject(playlistFilters, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");

            try
            {
                HttpResponseMessage response = await _httpClient.SendAsync(req);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
                }
                return await response.Content.ReadFromJsonAsync<ApiResponse>();
            }
            catch (Exception)
            {
                return new ApiResponse()
                {
                    Error = true,
                    Message = "An error occurred, please try again"
                };
            }
        }

        /// <summary>
        /// The filter's PlaylistId builds the path and the whole filter is sent as the body. Only
        /// success or failure is returned.
        /// </summary>
        public async Task<bool> DeletePlaylistFilterAsync(PlaylistFilter playlistFilter)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlistFilter.PlaylistId}/deletefilter";
            string reqJson = JsonConvert.SerializeObject(playlistFilter, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {                
                return true;
            }
            return false;
        }

        /// <summary>
        /// The filter ids are posted as a JSON array of integers. For example, ids 3 and 7 are sent
        /// as [3, 7], spread over lines by the indented formatting.
        /// </summary>
        public async Task<bool> DeletePlaylistFiltersAsync(int playlistId, List<int> playlistFilterIds)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/{playlistId}/deletefilters";
            string reqJson = JsonConvert.SerializeObject(playlistFilterIds, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Posts the search request and returns the parsed genre results. Failure after the single
        /// retry returns null.
        /// </summary>
        public async Task<SearchGenresResponse?> SearchGenresAsync(SearchRequest searchRequest)
        {
            string reqJson = JsonConvert.SerializeObject(searchRequest, Formatting.Indented);
            string url = $"api/artists/searchgenres/";
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<SearchGenresResponse>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Posts the request and returns only whether the final status was a success. The reply
        /// body is not read.
        /// </summary>
        public async Task<bool> CreateArtistsPlaylistAsync(CreateArtistsPlaylistRequest requestObj)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/createartistsplaylist/";
            string reqJson = JsonConvert.SerializeObject(requestObj, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the playlist linked to the given provider artist id, or null when the request
        /// fails.
        /// </summary>
        public async Task<Playlist?> GetArtistPlaylistAsync(string providerArtistId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/artist/{providerArtistId}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<Playlist>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Posts the change request. The result is true only for a success status on the first
        /// attempt or on the retry.
        /// </summary>
        public async Task<bool> ChangePlaylistAsync(ChangePlaylistRequest requestObj)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/changeplaylist/";
            string reqJson = JsonConvert.SerializeObject(requestObj, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// GET and POST on "api/users/config" are two separate operations: this one reads the
        /// configuration, and UpdateUserConfig writes it.
        /// </summary>
        public async Task<UserConfig> GetUserConfig()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/config";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserConfig>(await response.Content.ReadAsStringAsync());
            }            
            return null;
        }

        /// <summary>
        /// The body is parsed as a bare JSON boolean, such as true or false. Any failed request
        /// also returns false, so false covers both "not in progress" and "could not ask".
        /// </summary>
        public async Task<bool> IsUserSetUpInProgressAsync()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/issetupinprogress";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<bool>(await response.Content.ReadAsStringAsync());
            }
            return false;
        }

        /// <summary>
        /// Posts the whole configuration to the same path used for reading it and returns the
        /// server's UpdateUserConfigResponse, or null.
        /// </summary>
        public async Task<UpdateUserConfigResponse> UpdateUserConfig(UserConfig userConfig)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/config";
            string reqJson = JsonConvert.SerializeObject(userConfig, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UpdateUserConfigResponse>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Unlike the plain getters, a 401 that survives the retry raises an exception, so callers
        /// can tell an expired session apart from other failures, which return null.
        /// </summary>
        public async Task<UserAccount> GetUserAccount()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/account";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserAccount>(await response.Content.ReadAsStringAsync());
            }
            // This check is reached only after the retry has also returned 401. A 401 on the first
            // attempt alone never reaches it.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new AppException("Unauthorized");
            }
            return null;
        }

        /// <summary>
        /// Same three outcomes as GetUserAccount: the parsed data on success,
        /// AppException("Unauthorized") after a second 401, and null otherwise.
        /// </summary>
        public async Task<UserAccountData> GetUserAccountDataAsync()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/accountdata";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserAccountData>(await response.Content.ReadAsStringAsync());
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new AppException("Unauthorized");
            }
            return null;
        }

        /// <summary>
        /// Variant of GetUserAccountDataAsync on the "accountdata-noartists/" path. The result type
        /// and the error handling are the same.
        /// </summary>
        public async Task<UserAccountData> GetUserAccountDataNoArtistsAsync()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/accountdata-noartists/";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserAccountData>(await response.Content.ReadAsStringAsync());
            }
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new AppException("Unauthorized");
            }
            return null;
        }

        /// <summary>
        /// A caller can pass a token it already holds. Only when accessToken is null does the
        /// method ask the auth service for one.
        /// </summary>
        public async Task<ApiResponse?> UpdateUserAccountDetails(UserAccountDetails userAccountDetails, string? accessToken = null)
        {            
            if (accessToken == null)
            {
                accessToken = await _authService.GetUserAccessToken();
            }
            string url = $"api/users/accountdetails";
            string reqJson = JsonConvert.SerializeObject(userAccountDetails, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The retry always fetches a fresh token from the auth service, so a token passed
                // in by the caller is used only for the first attempt.
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                // On success the raw reply text goes into Content unparsed, so the caller decides
                // how to read it.
                return new ApiResponse()
                {
                    Success = true,
                    Content = await response.Content.ReadAsStringAsync()
                };
            }
            // On failure the raw body, whatever the server wrote, is passed back in ProblemDetails
            // so that the caller can show or parse the error.
            string problemDetails = await response.Content.ReadAsStringAsync();            
            return new ApiResponse()
            {
                Success = false,
                Error = true,
                ProblemDetails = problemDetails
            };
        }

        /// <summary>
        /// Called without a token and with no 401 retry. The body is read whatever the status, so a
        /// server-side validation failure arrives as an ApiResponse, not as null.
        /// </summary>
        public async Task<ApiResponse?> ValidateEmailAddress(ValidateEmailAddressRequest validateRequest)
        {
            string url = $"api/users/validateemailaddress";
            string reqJson = JsonConvert.SerializeObject(validateRequest, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);            
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            string resJson = await response.Content.ReadAsStringAsync();
            // Null is returned only when the body is not valid JSON for an ApiResponse. Errors
            // from sending the request are outside the try and reach the caller.
            try
            {
                return JsonConvert.DeserializeObject<ApiResponse>(resJson);
            }
            catch (Exception)
            {                
                return null;
            }
            
        }

        /// <summary>
        /// A PUT with no body. The retry also passes "" so that it stays bodyless, and only the
        /// final status decides the result.
        /// </summary>
        public async Task<bool> StartFreeTrial()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/users/freetrial";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Put, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Put, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the available subscription options from the billing path, or null when the
        /// request fails.
        /// </summary>
        public async Task<List<SubscriptionOption>> GetSubscriptionOptions()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/billing/subscriptionoptions";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<SubscriptionOption>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Posts the chosen option and returns the server's response, or null when the call fails
        /// after the token retry.
        /// </summary>
        public async Task<CreateSubscriptionResponse?> CreateStripeCustomerAndSubscription(SubscriptionOption subscriptionOption)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/billing/createstripecustomerandsubscription";
            string reqJson = JsonConvert.SerializeObject(subscriptionOption, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<CreateSubscriptionResponse>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Cancellation is a GET with no body. true means only that the final status was a success,
        /// and the reply body is not read.
        /// </summary>
        public async Task<bool> CancelSubscription()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/billing/cancelsubscription";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }        
            return false;
        }

        /// <summary>
        /// The payment intent id is passed as a query value. The method returns no result, so
        /// callers see only exceptions thrown by the token lookup or by sending.
        /// </summary>
        public async Task CheckSubscriptionPayment(string paymentIntentId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/billing/checkpayment/?paymentIntentId={paymentIntentId}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            bool requestSuccessful = response.IsSuccessStatusCode;
        }

        /// <summary>
        /// As with SearchArtists, the term is escaped into a single path segment. The status code
        /// is not checked before parsing.
        /// </summary>
        public async Task<List<UserLabel>> SearchUserLabelsAsync(string searchTerm)
        {
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, $"api/labels/search/{Uri.EscapeDataString(searchTerm)}");
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, $"api/labels/search/{Uri.EscapeDataString(searchTerm)}", "");
            }
            // Any body that fails to parse, such as an error page or an object where a list is
            // expected, becomes AppException("Search failed - please try again").
            try
            {
                return JsonConvert.DeserializeObject<List<UserLabel>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                throw new AppException("Search failed - please try again");
            }            
        }

        /// <summary>
        /// The status is not checked. Whatever body arrives is parsed as a list of labels, and a
        /// parse failure returns null instead of throwing.
        /// </summary>
        public async Task<List<UserLabel>> GetUserLabelsAsync()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            try
            {
                return JsonConvert.DeserializeObject<List<UserLabel>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The label name is escaped into the path, so "A&amp;B Records" becomes "A%26B%20Records".
        /// As in GetUserLabelsAsync, the body is parsed whatever the status.
        /// </summary>
        public async Task<List<UserLabel>?> GetMatchingUserLabelsAsync(string labelName)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/matching/{Uri.EscapeDataString(labelName)}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            try
            {
                return JsonConvert.DeserializeObject<List<UserLabel>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the label list calls, this one checks the status first. A failed request and a
        /// body that cannot be parsed both give null.
        /// </summary>
        public async Task<UserLabel?> GetUserLabelAsync(int userLabelId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/{userLabelId}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<UserLabel>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the playlist linked to the label with this numeric id, or null when the request
        /// fails.
        /// </summary>
        public async Task<Playlist?> GetUserLabelPlaylistAsync(int userLabelId)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/playlists/label/{userLabelId}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<Playlist>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Parses the body as a list of labels with their artists without checking the status. A
        /// body that does not parse gives null.
        /// </summary>
        public async Task<List<LabelWithArtists>?> GetLabelsFromReleasesAsync()
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/fromreleases/";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            try
            {
                return JsonConvert.DeserializeObject<List<LabelWithArtists>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The whole label object is posted to "addlabel/". Only success or failure is reported, so
        /// callers do not receive any values the server assigns.
        /// </summary>
        public async Task<bool> AddUserLabelAsync(UserLabel userLabel)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/addlabel/";
            string reqJson = JsonConvert.SerializeObject(userLabel, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Posts the edited label to "updatelabel/". The label is identified by data in the body,
        /// not by the path.
        /// </summary>
        public async Task<bool> UpdateUserLabelAsync(UserLabel userLabel)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/updatelabel/";
            string reqJson = JsonConvert.SerializeObject(userLabel, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletion posts the full label to "deletelabel/". No id is placed in the path, so the
        /// body must identify the label.
        /// </summary>
        public async Task<bool> DeleteUserLabelAsync(UserLabel userLabel)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/deletelabel/";
            string reqJson = JsonConvert.SerializeObject(userLabel, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The label name is sent as an escaped query value. "Rock &amp; Roll" gives
        /// "?labelName=Rock%20%26%20Roll", so the "&amp;" cannot split the query.
        /// </summary>
        public async Task<IEnumerable<SearchArtist>> GetLabelArtistsAsync(string labelName)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/artists/label/?labelName={Uri.EscapeDataString(labelName)}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<SearchArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// Both values are escaped separately, which keeps a term containing "&amp;" or "=" from
        /// being read as an extra parameter.
        /// </summary>
        public async Task<IEnumerable<SearchArtist>> SearchLabelArtistsAsync(string searchTerm, string labelName)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/artists/searchlabel/?searchTerm={Uri.EscapeDataString(searchTerm)}&labelName={Uri.EscapeDataString(labelName)}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<IEnumerable<SearchArtist>>(await response.Content.ReadAsStringAsync());
            }
            return null;
        }

        /// <summary>
        /// The label id chooses the path and the artist is posted as the body. The result reports
        /// only whether the final status was a success.
        /// </summary>
        public async Task<bool> ExcludeArtistFromUserLabelAsync(int userLabelId, SearchArtist artist)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/{userLabelId}/excludeartist/";
            string reqJson = JsonConvert.SerializeObject(artist, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// List form of ExcludeArtistFromUserLabelAsync: every artist goes out in one JSON array on
        /// the "excludeartists/" path.
        /// </summary>
        public async Task<bool> ExcludeArtistsFromUserLabelAsync(int userLabelId, List<SearchArtist> artists)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/{userLabelId}/excludeartists/";
            string reqJson = JsonConvert.SerializeObject(artists, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Undoes an exclusion for one artist on the label given by userLabelId and returns only
        /// success or failure.
        /// </summary>
        public async Task<bool> DeleteExcludedArtistFromUserLabelAsync(int userLabelId, SearchArtist artist)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/{userLabelId}/deleteexcludedartist/";
            string reqJson = JsonConvert.SerializeObject(artist, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// List form of DeleteExcludedArtistFromUserLabelAsync: the artists are posted together as
        /// one JSON array.
        /// </summary>
        public async Task<bool> DeleteExcludedArtistsFromUserLabelAsync(int userLabelId, List<SearchArtist> artists)
        {
            string accessToken = await _authService.GetUserAccessToken();
            string url = $"api/labels/{userLabelId}/deleteexcludedartists/";
            string reqJson = JsonConvert.SerializeObject(artists, Formatting.Indented);
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared 401 handler for almost every method above. It gets a new token and sends the
        /// request once more. It never retries again itself, so a second 401 is passed back for the
        /// caller to handle.
        /// </summary>
        private async Task<HttpResponseMessage> GetNewTokenAndRepeatRequestAsync(HttpMethod httpMethod, string url, string reqJson)
        {
            // Asks the auth service for a newly issued token, with rotateRefreshTokenAndSetClaims
            // set to false, instead of reusing the one that was just rejected.
            string newAccessToken = await _authService.GetNewUserAccessTokenAsync(rotateRefreshTokenAndSetClaims: false);
            // A new HttpRequestMessage is built because HttpClient refuses to send the same
            // message instance twice. Callers therefore pass the method, path and body text rather
            // than the original request.
            HttpRequestMessage req = new HttpRequestMessage(httpMethod, url);
            req.Headers.Add("Authorization", "Bearer " + newAccessToken);            
            // An empty or null reqJson means the original request had no body. GET, PUT and
            // bodyless POST retries are therefore sent without content.
            if (!String.IsNullOrEmpty(reqJson))
            {
                req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            }                        
            // The response is returned without any status check. Each caller's usual success test
            // then decides between data, null, false or an exception.
            return await _httpClient.SendAsync(req);
        }

        /// <summary>
        /// Posts the deletion request for the signed-in user. The result is true for a success
        /// status and false otherwise.
        /// </summary>
        public async Task<bool> CreateUserDeletionRequestAsync(UserDeletionRequest userDeletionRequest)
        {
            string reqJson = JsonConvert.SerializeObject(userDeletionRequest, Formatting.Indented);
            string url = $"api/users/deletionrequest/";
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first attempt carries no token. The id is placed in the path, and a token is added
        /// only if the server answers 401.
        /// </summary>
        public async Task<ProcessUserDeletionResponse> ProcessUserDeletionRequestAsync(string id)
        {
            string url = $"api/users/delete/{id}";
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Get, url, "");
            }
            // A non-success status returns null before any parsing. A success body that cannot be
            // parsed also returns null.
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<ProcessUserDeletionResponse>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Posts the feedback with the user's token and reports only whether the final status,
        /// after at most one retry, was a success.
        /// </summary>
        public async Task<bool> SendFeedbackAsync(FeedbackRequest feedbackRequest)
        {
            string reqJson = JsonConvert.SerializeObject(feedbackRequest, Formatting.Indented);
            string url = $"api/feedback/send/";
            string accessToken = await _authService.GetUserAccessToken();
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Content = new StringContent(reqJson, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await _httpClient.SendAsync(req);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                response = await GetNewTokenAndRepeatRequestAsync(HttpMethod.Post, url, reqJson);
            }
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
    }
}
