using Newtonsoft.Json.Linq;
using rennozo.Models.Billing;
using rennozo.Models.Entities;
using rennozo.Models.Exceptions;
using rennozo.Models.Requests;
using rennozo.Models.Users;
using welviTec.Core.Helpers;
using Xunit;

namespace rennozo.Tests;

/// <summary>
/// xUnit gives every class in this collection one shared fixture and runs them one after another,
/// so the store keeps users from earlier tests and assertions pick out their own user by id.
/// </summary>
[Collection("StandIn")]
public class AccountTests
{
    readonly StandInFixture _standIn;

    public AccountTests(StandInFixture standIn) => _standIn = standIn;

    /// <summary>
    /// The same session always gives the same address, so it can be compared with what the server
    /// stores.
    /// </summary>
    static string EmailOf(Session session) => session.User.UserName + "@example.com";

    [Fact]
    public async Task SetUpFlow_MailsAVerificationCode_TheClientNeverHoldsIt_AndTheServiceAcceptsItAfterAWrongOne()
    {
        var session = await _standIn.SignInAsync();
        // The confirmation differs from the address only in case, and the test expects
        // `ValidateEmail` to accept it.
        var helper = new UserEmailHelper(session.Api) { Email = EmailOf(session), ConfirmEmail = EmailOf(session).ToUpper() };

        Assert.True(helper.ValidateEmail(null));
        var response = await helper.GenerateEmailVerificationCodeAsync();
        Assert.True(response.Success);
        Assert.True(helper.EmailVerificationCodeSent);
        Assert.Null(response.Content);
        // The code is only mailed: neither the response nor the helper holds it.
        Assert.Empty(helper.EmailVerificationCode);
        // The code as the mail gives it to the user.
        var mailed = _standIn.Store.VerificationCodes[EmailOf(session).ToLower()];

        // Whatever the mailed code is, this picks a six-digit code that differs from it, so the
        // first attempt is always wrong.
        helper.FullInputCode = mailed == "000000" ? "111111" : "000000";
        Assert.False(await helper.ValidateCodeAsync());
        Assert.True(helper.CodeIncorrect);

        // The leading space checks that the input is trimmed before it is compared.
        helper.FullInputCode = " " + mailed;
        Assert.True(await helper.ValidateCodeAsync());
        Assert.False(helper.CodeIncorrect);
    }

    [Fact]
    public async Task AccountDetails_EndTheSetUp_GrantNoTrial_AndTheAccountShowsTheEmailUnpaid()
    {
        var session = await _standIn.SignInAsync();
        Assert.True(await session.Api.IsUserSetUpInProgressAsync());

        var response = await session.Api.UpdateUserAccountDetails(new UserAccountDetails
        {
            Email = EmailOf(session), StartFreeTrial = true, CultureInfo = "en-GB", TimeZone = "GMT Standard Time"
        });
        var account = await session.Api.GetUserAccount();

        Assert.True(response.Success);
        // `StartFreeTrial` is asked for, but the server creates no trial.
        Assert.False(JObject.Parse(response.Content)["NewFreeTrialCreated"].Value<bool>());
        Assert.False(await session.Api.IsUserSetUpInProgressAsync());
        Assert.Equal(EmailOf(session), account.Email);
        Assert.False(account.Subscribed);
        Assert.True(account.FreeTrial.Ended && account.FreeTrial.End < DateTime.UtcNow);
        // Passing `true` fetches a new access token, whose claims reflect the details just saved.
        // Without it, the old token would still report `RequestEmail` as True.
        await session.Auth.GetNewUserAccessTokenAsync(true);
        // `RequestEmail` is true only while the user has no email, and bools reach the claims
        // through `ToString`, hence "False".
        Assert.Equal("False", session.Identity.FindFirst("RequestEmail").Value);
        Assert.Equal("False", session.Identity.FindFirst("OnFreeTrial").Value);
        Assert.Equal("GMT Standard Time", session.Identity.FindFirst("TimeZone").Value);
    }

    [Fact]
    public async Task AnEmailInUse_IsRefusedByTheVerificationAndTheAccountDetails()
    {
        var first = await _standIn.SignInAsync();
        await first.Api.UpdateUserAccountDetails(new UserAccountDetails { Email = EmailOf(first) });
        var second = await _standIn.SignInAsync();
        var helper = new UserEmailHelper(second.Api) { Email = EmailOf(first), ConfirmEmail = EmailOf(first) };

        var validation = await helper.GenerateEmailVerificationCodeAsync();
        var details = await second.Api.UpdateUserAccountDetails(new UserAccountDetails { Email = EmailOf(first) });

        Assert.False(validation.Success);
        Assert.False(helper.EmailVerificationCodeSent);
        Assert.False(details.Success);
        Assert.True(details.Error);
        Assert.Contains("Email", details.ProblemDetails);
        // The refused update leaves the second user's email unset.
        Assert.Null(second.User.Email);
    }

    [Fact]
    public async Task UserConfig_IsSaved_AndItsExcludedReleaseTypesReachTheClaims()
    {
        var session = await _standIn.SignInAsync();

        Assert.NotNull(await session.Api.UpdateUserConfig(new UserConfig { ExcludedReleaseTypes = "single", TimeZone = "UTC" }));
        var config = await session.Api.GetUserConfig();
        await session.Auth.GetNewUserAccessTokenAsync(true);

        Assert.Equal("single", config.ExcludedReleaseTypes);
        Assert.Equal("UTC", config.TimeZone);
        Assert.Equal("single", session.Identity.FindFirst("ExcludedReleaseTypes").Value);
    }

    [Fact]
    public async Task SendFeedback_StoresItForTheUser()
    {
        var session = await _standIn.SignInAsync();

        Assert.True(await session.Api.SendFeedbackAsync(new FeedbackRequest { FeedbackMsg = "More festivals, please." }));
        // The test expects 501 characters to be over the limit, so this message is refused and not
        // stored.
        Assert.False(await session.Api.SendFeedbackAsync(new FeedbackRequest { FeedbackMsg = new string('x', 501) }));

        // Only the accepted message is stored, and it is filtered by this user because the store
        // is shared.
        Assert.Single(_standIn.Store.Feedback, f => f.UserId == session.User.Id);
    }

    [Fact]
    public async Task DeletionRequest_IsProcessed_AndTheDeletedUsersTokensStopWorking()
    {
        var session = await _standIn.SignInAsync();

        Assert.True(await session.Api.CreateUserDeletionRequestAsync(new UserDeletionRequest { Email = EmailOf(session), Comment = "Leaving." }));
        var deletionRequest = _standIn.Store.DeletionRequests.Values.Single(f => f.UserId == session.User.Id);
        Assert.NotNull(await session.Api.ProcessUserDeletionRequestAsync(deletionRequest.Id));

        Assert.Null(_standIn.Store.User(session.User.Id));
        // The session still holds its token, but the server answers 401 for a user who is gone.
        // The test expects the client to surface that as an `AppException`.
        await Assert.ThrowsAsync<AppException>(() => session.Api.GetUserAccount());
    }

    [Fact]
    public async Task TrialAndBilling_AnswerUnpaid()
    {
        var session = await _standIn.SignInAsync();

        Assert.False(await session.Api.StartFreeTrial());
        Assert.Empty(await session.Api.GetSubscriptionOptions());
        Assert.Null(await session.Api.CreateStripeCustomerAndSubscription(new SubscriptionOption()));
        Assert.False(await session.Api.CancelSubscription());

        // None of the billing calls changed the unpaid, trial-ended state the user was created
        // with.
        Assert.False(session.User.Subscribed || session.User.HasSubscribed || session.User.OnFreeTrial);
        Assert.True(session.User.FreeTrialEnded);
    }
}
