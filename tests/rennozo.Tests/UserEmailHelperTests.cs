using welviTec.Core.Helpers;
using Xunit;

namespace rennozo.Tests;

public class UserEmailHelperTests
{
    [Fact]
    public async Task ValidateCode_FlagsAWrongCodeOnlyOnceItIsWhole()
    {
        var helper = new UserEmailHelper(null) { EmailVerificationCode = "123456", FullInputCode = "12" };

        Assert.False(await helper.ValidateCodeAsync());
        Assert.False(helper.CodeIncorrect);

        helper.FullInputCode = "123457";
        Assert.False(await helper.ValidateCodeAsync());
        Assert.True(helper.CodeIncorrect);

        helper.FullInputCode = "123456";
        Assert.True(await helper.ValidateCodeAsync());
        Assert.False(helper.CodeIncorrect);
    }
}
