// Stand-in for the rennozo API server, which is not in this repository: sign-in, tokens, users, feedback and billing routes.
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Security.Cryptography;
using rennozo.Models.Authentication;
using rennozo.Models.Billing;
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using rennozo.Models.Responses;
using rennozo.Models.Users;
using rennozo.Models.Validation;

namespace rennozo.Api;

public static class AccountRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapGet("api/Account/Login", SignIn);
        app.MapGet("api/Account/Register", SignIn);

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

        MapUsers(app);
        MapBilling(app);

        app.MapPost("api/feedback/send/", async (HttpContext context, Store store) =>
        {
            var feedback = await context.Request.ReadAsync<FeedbackRequest>();
            var invalid = Invalid(feedback);
            if (invalid != null)
            {
                return invalid;
            }
            store.Feedback.Enqueue(new StandInFeedback(context.UserId(), feedback));
            return Results.Ok();
        });
    }

    // Plain stand-in for the Spotify sign-in and sign-up: asks for the Spotify user name, then signs in the user of that name,
    // made when the name is new, and hands the app its sign-in token.
    static IResult SignIn(HttpRequest request, string redirecturi, string? username, Store store)
    {
        if (string.IsNullOrWhiteSpace(username))
        {
            var fields = string.Concat(request.Query.Where(w => w.Key != "username")
                .Select(s => $"<input type=\"hidden\" name=\"{WebUtility.HtmlEncode(s.Key)}\" value=\"{WebUtility.HtmlEncode(s.Value)}\">"));
            return Results.Content($"<form method=\"get\">{fields}<label>Spotify user name <input name=\"username\" autofocus></label> <button>Sign in</button></form>", "text/html");
        }
        var user = store.UserNamed(username.Trim());
        user.SignInToken = Guid.NewGuid().ToString("N");
        var query = "signintoken=" + user.SignInToken + (string.IsNullOrEmpty(user.Email) ? "&requestemail=true" : "");
        return Results.Redirect(redirecturi + (redirecturi.Contains('?') ? "&" : "?") + query);
    }

    static void MapUsers(WebApplication app)
    {
        app.MapGet("api/users", (Store store) => StandIn.Json(store.Users.Values.Select(f => new User())));

        app.MapGet("api/users/issetupinprogress", (HttpContext context, Store store) => StandIn.Json(store.User(context.UserId()).SetUpInProgress));

        app.MapGet("api/users/config", (HttpContext context, Store store) =>
        {
            var user = store.User(context.UserId());
            var config = user.Config ?? new UserConfig();
            config.CultureInfo = user.CultureInfo;
            config.TimeZone = user.TimeZone;
            config.ExcludedReleaseTypes = user.ExcludedReleaseTypes;
            return StandIn.Json(config);
        });

        app.MapPost("api/users/config", async (HttpContext context, Store store) =>
        {
            var user = store.User(context.UserId());
            var config = await context.Request.ReadAsync<UserConfig>();
            user.Config = config;
            user.CultureInfo = config.CultureInfo ?? "";
            user.TimeZone = config.TimeZone ?? "";
            user.ExcludedReleaseTypes = config.ExcludedReleaseTypes ?? "";
            return StandIn.Json(new UpdateUserConfigResponse());
        });

        app.MapGet("api/users/account", (HttpContext context, Store store) =>
        {
            var user = store.User(context.UserId());
            return StandIn.Json(new UserAccount
            {
                Email = user.Email,
                Subscribed = user.Subscribed,
                SubscriptionPaused = user.SubscriptionPaused,
                HasSubscribed = user.HasSubscribed,
                SubscriptionExpiryDate = user.SubscriptionExpiryDate,
                SubscriptionBillingCycle = user.SubscriptionBillingCycle,
                SubscriptionStatus = user.SubscriptionStatus,
                FreeTrial = user.FreeTrialEndDate == null ? null : new FreeTrial
                {
                    End = user.FreeTrialEndDate.Value,
                    Ended = user.FreeTrialEnded,
                    EmailAddress = user.Email,
                    SpotifyUsername = user.UserName
                }
            });
        });

        // Sets the email, culture and time zone and ends the set-up. StartFreeTrial is refused: the stand-in grants no trial.
        app.MapPost("api/users/accountdetails", async (HttpContext context, Store store) =>
        {
            var user = store.User(context.UserId());
            var details = await context.Request.ReadAsync<UserAccountDetails>();
            var invalid = Invalid(details) ?? (store.EmailInUse(details.Email, user.Id) ? EmailInUse() : null);
            if (invalid != null)
            {
                return invalid;
            }
            user.Email = details.Email;
            user.CultureInfo = details.CultureInfo ?? user.CultureInfo;
            user.TimeZone = details.TimeZone ?? user.TimeZone;
            user.SetUpInProgress = false;
            return StandIn.Json(new { NewFreeTrialCreated = false, user.V1User });
        });

        // Open route: checks that the address is free, mails it a verification code (the stand-in prints it instead) and keeps the code, or checks a code entered for it.
        app.MapPost("api/users/validateemailaddress", async (HttpRequest request, Store store, ILoggerFactory loggers) =>
        {
            var validateRequest = await request.ReadAsync<ValidateEmailAddressRequest>();
            if (!RegexUtilities.IsValidEmail(validateRequest?.Email) || store.EmailInUse(validateRequest.Email))
            {
                return StandIn.Json(new ApiResponse { Error = true, Message = "This email address is invalid or already used." }, StatusCodes.Status400BadRequest);
            }
            if (validateRequest.VerificationCode != null)
            {
                return store.VerificationCodes.TryGetValue(validateRequest.Email.ToLower(), out var sent) && sent == validateRequest.VerificationCode
                    ? StandIn.Json(new ApiResponse { Success = true })
                    : StandIn.Json(new ApiResponse { Error = true, Message = "This verification code is incorrect." }, StatusCodes.Status400BadRequest);
            }
            var code = validateRequest.SendVerificationCode ? RandomNumberGenerator.GetInt32(1000000).ToString("D6") : null;
            if (code != null)
            {
                store.VerificationCodes[validateRequest.Email.ToLower()] = code;
                loggers.CreateLogger("rennozo.Api.Mail").LogInformation("Verification code for {Email}: {Code}", validateRequest.Email, code);
            }
            return StandIn.Json(new ApiResponse { Success = true });
        });

        app.MapPut("api/users/freetrial", () => Results.StatusCode(StatusCodes.Status403Forbidden));

        app.MapPost("api/users/deletionrequest/", async (HttpContext context, Store store) =>
        {
            var deletionRequest = await context.Request.ReadAsync<UserDeletionRequest>();
            var invalid = Invalid(deletionRequest);
            if (invalid != null)
            {
                return invalid;
            }
            var id = Guid.NewGuid().ToString("N");
            store.DeletionRequests[id] = new StandInDeletionRequest(id, context.UserId(), deletionRequest);
            return Results.Ok();
        });

        // Processes a deletion request of the signed-in user: deletes the user.
        app.MapGet("api/users/delete/{id}", (string id, HttpContext context, Store store) =>
        {
            if (!store.DeletionRequests.TryGetValue(id, out var deletionRequest) || deletionRequest.UserId != context.UserId())
            {
                return Results.NotFound();
            }
            store.DeleteUser(deletionRequest.UserId);
            return StandIn.Json(new ProcessUserDeletionResponse());
        });

        app.MapDelete("api/users/admindelete/", (HttpContext context, Store store) =>
        {
            store.DeleteUser(context.UserId());
            return Results.Ok();
        });
    }

    // Unpaid: the stand-in sells nothing and takes no payment; it only cancels a subscription a test has set on the store.
    static void MapBilling(WebApplication app)
    {
        app.MapGet("api/billing/subscriptionoptions", () => StandIn.Json(new List<SubscriptionOption>()));

        app.MapPost("api/billing/createstripecustomerandsubscription", () => Results.StatusCode(StatusCodes.Status402PaymentRequired));

        app.MapGet("api/billing/checkpayment/", () => Results.StatusCode(StatusCodes.Status402PaymentRequired));

        app.MapGet("api/billing/cancelsubscription", (HttpContext context, Store store) =>
        {
            var user = store.User(context.UserId());
            if (!user.Subscribed)
            {
                return Results.BadRequest();
            }
            user.SubscriptionStatus = "canceled";
            return Results.Ok();
        });
    }

    /// <summary>The request type's own model rules, as the server checks them: a 400 with the problems, else null.</summary>
    static IResult Invalid(object body)
    {
        var results = new List<ValidationResult>();
        if (body != null && Validator.TryValidateObject(body, new ValidationContext(body), results, true))
        {
            return null;
        }
        var problems = new AppValidationProblemDetails();
        foreach (var group in results.GroupBy(f => f.MemberNames.FirstOrDefault() ?? ""))
        {
            problems.Errors[group.Key] = group.Select(f => f.ErrorMessage).ToArray();
        }
        return StandIn.Json(problems, StatusCodes.Status400BadRequest);
    }

    static IResult EmailInUse()
    {
        var problems = new AppValidationProblemDetails();
        problems.Errors["Email"] = new[] { "This email address is already used." };
        return StandIn.Json(problems, StatusCodes.Status400BadRequest);
    }
}
