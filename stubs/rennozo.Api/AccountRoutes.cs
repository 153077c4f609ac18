// Stand-in for the rennozo API server, which is not in this repository: sign-in, tokens, users, feedback and billing routes.
using rennozo.Models.Authentication;

namespace rennozo.Api;

public static class AccountRoutes
{
    public static void Map(WebApplication app)
    {
        // Plain stand-in for the Spotify sign-in: creates a user and hands the app its sign-in token.
        app.MapGet("api/Account/Login", (string redirecturi, Store store) =>
        {
            var user = store.CreateUser();
            user.SignInToken = Guid.NewGuid().ToString("N");
            var query = "signintoken=" + user.SignInToken + (string.IsNullOrEmpty(user.Email) ? "&requestemail=true" : "");
            return Results.Redirect(redirecturi + (redirecturi.Contains('?') ? "&" : "?") + query);
        });

        app.MapPost("api/token/", (HttpContext context, Store store, Tokens tokens) =>
        {
            var header = context.Request.Headers.Authorization.ToString();
            var signInToken = header.StartsWith("Bearer ") ? header.Substring(7) : null;
            var user = store.Users.Values.FirstOrDefault(f => signInToken != null && f.SignInToken == signInToken);
            if (user == null)
            {
                return Results.Unauthorized();
            }
            user.SignInToken = null;
            return StandIn.Json(tokens.CreateApiToken(user));
        });

        app.MapPost("api/token/refresh-token/", async (HttpRequest request, Store store, Tokens tokens) =>
        {
            var refreshRequest = await request.ReadAsync<APIRefreshTokenRequest>();
            var user = store.Users.Values.FirstOrDefault(f => refreshRequest?.RefreshToken != null && f.RefreshToken == refreshRequest.RefreshToken);
            if (user == null)
            {
                return Results.BadRequest("Invalid refresh token");
            }
            return StandIn.Json(tokens.CreateApiToken(user, refreshRequest.RotateRefreshToken));
        });
    }
}
