/*
 * Tests UserEmailHelper without a backing service. One test checks that a partial confirmation
 * code fails validation without being flagged as incorrect. Another walks one helper through
 * mismatched, malformed and matching addresses and checks the message stored under the "Email" key
 * each time.
 */
using rennozo.Models.Resources;
using welviTec.Core.Helpers;
using Xunit;

namespace rennozo.Tests;

public class UserEmailHelperTests
{
    [Fact]
    public async Task ValidateCode_AsksTheServiceNothing_AndFlagsNothingWhileTheCodeIsPartial()
    {
        // With a null service, the false result and the clear flag show that a two-digit code is
        // settled before any service call.
        var helper = new UserEmailHelper(null) { FullInputCode = "12" };

        Assert.False(await helper.ValidateCodeAsync());
        Assert.False(helper.CodeIncorrect);
    }

    [Fact]
    public void ValidateEmail_GivesItsMessages_AndClearsThemOnceTheAddressesMatch()
    {
        var helper = new UserEmailHelper(null) { Email = "someone@example.com", ConfirmEmail = "someone@example.org" };

        Assert.False(helper.ValidateEmail(null));
        Assert.Equal(new[] { UIResources.ValidationMessageEmailsDoNotMatch }, helper.ValidationProblemDetails.Errors["Email"]);

        helper.Email = "someone.example.com";
        Assert.False(helper.ValidateEmail(null));
        Assert.Equal(new[] { UIResources.ValidationMessageEmailInvalid }, helper.ValidationProblemDetails.Errors["Email"]);

        // The match ignores case, and the assertion below shows Email is lowercased once it
        // passes.
        helper.Email = "Someone@Example.org";
        Assert.True(helper.ValidateEmail(null));
        Assert.False(helper.ValidationProblemDetails.Errors.ContainsKey("Email"));
        Assert.Equal("someone@example.org", helper.Email);
    }
}
