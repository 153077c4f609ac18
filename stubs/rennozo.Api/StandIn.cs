// Stand-in for the rennozo API server, which is not in this repository: builds the web app, its state and its routes.
using System.Security.Claims;
using Newtonsoft.Json;

namespace rennozo.Api;

public static class StandIn
{
    // Routes that answer without a bearer token.
    static readonly string[] OpenPaths = { "/api/account/login", "/api/account/register", "/api/token", "/api/share/", "/api/website/", "/api/users/validateemailaddress" };

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Services.AddSingleton<Store>();
        builder.Services.AddSingleton<Tokens>();
        var app = builder.Build();

        app.Use(async (context, next) =>
        {
            var path = context.Request.Path.Value?.ToLowerInvariant() ?? "";
            if (!OpenPaths.Any(path.StartsWith))
            {
                var header = context.Request.Headers.Authorization.ToString();
                var principal = header.StartsWith("Bearer ") ? context.RequestServices.GetRequiredService<Tokens>().ValidateAccessToken(header.Substring(7)) : null;
                // A deleted user's tokens stop working.
                if (principal == null || context.RequestServices.GetRequiredService<Store>().User(principal.FindFirstValue(ClaimTypes.NameIdentifier)) == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                context.User = principal;
            }
            await next();
        });

        AccountRoutes.Map(app);
        MusicRoutes.Map(app);
        return app;
    }

    /// <summary>The id of the signed-in user (the NameIdentifier claim of the bearer token).</summary>
    public static string UserId(this HttpContext context) => context.User.FindFirstValue(ClaimTypes.NameIdentifier);

    /// <summary>Answers with Newtonsoft JSON in PascalCase, as APIService reads it.</summary>
    public static IResult Json(object value, int statusCode = StatusCodes.Status200OK) =>
        Results.Content(JsonConvert.SerializeObject(value), "application/json", statusCode: statusCode);

    /// <summary>Reads a Newtonsoft JSON body, as APIService sends it.</summary>
    public static async Task<T> ReadAsync<T>(this HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
    }
}
