/*
 * Checks two things about the password hash. A hash set through the IdentityUser base type is the
 * one read back through ApplicationUser, so the subclass does not hide it with a member of its
 * own. Newtonsoft.Json serialization of the user leaves the hash out.
 */
using Microsoft.AspNetCore.Identity;
using Newtonsoft.Json;
using rennozo.Models.Entities;
using Xunit;

namespace rennozo.Tests;

public class EntityTests
{
    [Fact]
    public void ApplicationUser_KeepsThePasswordHashTheIdentityStoreSets_AndLeavesItOutOfJson()
    {
        // The identity store sets the hash through IdentityUser.
        IdentityUser identityUser = new ApplicationUser();
        identityUser.PasswordHash = "stored-password-hash";

        Assert.Equal("stored-password-hash", ((ApplicationUser)identityUser).PasswordHash);
        Assert.DoesNotContain("stored-password-hash", JsonConvert.SerializeObject(identityUser));
    }
}
