using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using rennozo.Api;
using welviTec.Core.Cache;
using welviTec.Core.Services;
using Xunit;

namespace rennozo.Tests;

/// <summary>The stand-in API on a free loopback port, shared by the tests of the "StandIn" collection.</summary>
public class StandInFixture : IAsyncLifetime
{
    /// <summary>
    /// The same value goes to the app's command line and the client configuration, so both sides
    /// sign and check tokens with one key.
    /// </summary>
    public const string Secret = "rennozo-tests-signing-secret-0123456789abcdef";

    public WebApplication App { get; private set; }
    public string BaseAddress { get; private set; }
    public IConfiguration Configuration { get; private set; }
    public Store Store => App.Services.GetRequiredService<Store>();
    public Tokens Tokens => App.Services.GetRequiredService<Tokens>();

    public async Task InitializeAsync()
    {
        // Port 0 lets the OS pick a free port, so the real address is only known from App.Urls
        // once StartAsync has run.
        App = StandIn.Build(new[] { "--urls", "http://127.0.0.1:0", "--JWT:Secret=" + Secret });
        await App.StartAsync();
        // A trailing slash keeps relative request paths appended to the base address instead of
        // replacing its last segment.
        BaseAddress = App.Urls.First().TrimEnd('/') + "/";
        Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ApiBaseAddress"] = BaseAddress,
            ["JWT:Secret"] = Secret
        }).Build();
    }

    public async Task DisposeAsync() => await App.DisposeAsync();

    /// <summary>Signs the user of that Spotify name (a new user when none is given) in as the web client does: sign-in token, API token, claims, then the API client.</summary>
    public async Task<Session> SignInAsync(string userName = null)
    {
        // Redirects are not followed, because the sign-in token and request email sit in the
        // Location header of the login response.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(BaseAddress) };
        // Twelve hex characters of a new Guid give each default sign-in its own user.
        userName ??= "tester-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        var login = await http.GetAsync("api/Account/Login?provider=Spotify&responsetype=token&clientid=valraNix&redirecturi=rennozo://login/authenticated&username=" + Uri.EscapeDataString(userName));
        var query = HttpUtility.ParseQueryString(login.Headers.Location.Query);

        var identity = new ClaimsIdentity("stand-in");
        // The accessor's principal wraps the same identity that SetUserClaims fills, so the
        // services read the claims written below.
        var accessor = new SessionContextAccessor { HttpContext = new DefaultHttpContext { User = new ClaimsPrincipal(identity) } };
        var cache = new AuthMemoryCache(Options.Create(new MemoryCacheOptions()));
        var auth = new AuthService(new HttpClient(), accessor, new JwtSecurityTokenHandler(), Configuration, cache, null);
        var apiToken = await auth.GetAPIToken(query["signintoken"]);
        await auth.SetUserClaims(apiToken, identity);
        var api = new APIService(new HttpClient { BaseAddress = new Uri(BaseAddress) }, accessor, auth);
        var user = Store.Users.Values.First(f => f.UserName == identity.FindFirst(ClaimTypes.Name).Value);
        return new Session(api, auth, identity, cache, user, query["requestemail"]);
    }
}

/// <summary>Keeps the signed-in user's context for the whole test: HttpContextAccessor's is async-local, so it would not outlive SignInAsync.</summary>
public class SessionContextAccessor : IHttpContextAccessor
{
    public HttpContext HttpContext { get; set; }
}

public record Session(APIService Api, AuthService Auth, ClaimsIdentity Identity, AuthMemoryCache Cache, StandInUser User, string RequestEmail);

/// <summary>
/// xUnit creates one StandInFixture for every test class in this collection, so they share one app
/// and one Tokens instance.
/// </summary>
[CollectionDefinition("StandIn")]
public class StandInCollection : ICollectionFixture<StandInFixture>
{
}
