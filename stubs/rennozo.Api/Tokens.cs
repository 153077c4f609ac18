// Stand-in for the rennozo API server, which is not in this repository: its JWTs, signed with the setting JWT:Secret.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using rennozo.Models.Authentication;
using rennozo.Models.Helpers;

namespace rennozo.Api;

public class Tokens
{
    readonly SymmetricSecurityKey _key;
    readonly JwtSecurityTokenHandler _handler = new();

    public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromMinutes(30);

    public Tokens(IConfiguration configuration)
    {
        _key = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(configuration["JWT:Secret"]));
    }

    public APIToken CreateApiToken(StandInUser user, bool rotateRefreshToken = true)
    {
        if (rotateRefreshToken || string.IsNullOrEmpty(user.RefreshToken))
        {
            user.RefreshToken = Guid.NewGuid().ToString("N");
        }

        var expiration = DateTime.UtcNow.Add(AccessTokenLifetime);
        string date(DateTime? value) => value?.ToString(DateToStringHelper.DateStringFormat, System.Globalization.CultureInfo.InvariantCulture) ?? "";
        var claims = new List<Claim>
        {
            new(ClaimTypes.Name, user.UserName),
            new(ClaimTypes.NameIdentifier, user.Id),
            new("SetUpInProgress", user.SetUpInProgress.ToString()),
            new("V1User", user.V1User.ToString()),
            new("OnFreeTrial", user.OnFreeTrial.ToString()),
            new("FreeTrialEnded", user.FreeTrialEnded.ToString()),
            new("FreeTrialEndDate", date(user.FreeTrialEndDate)),
            new("HasSubscribed", user.HasSubscribed.ToString()),
            new("Subscribed", user.Subscribed.ToString()),
            new("SubscriptionStatus", user.SubscriptionStatus ?? ""),
            new("SubscriptionExpiryDate", date(user.SubscriptionExpiryDate)),
            new("SubscriptionPaused", user.SubscriptionPaused.ToString()),
            new("RequestEmail", string.IsNullOrEmpty(user.Email).ToString()),
            new("ExcludedReleaseTypes", user.ExcludedReleaseTypes ?? ""),
            new("CultureInfo", user.CultureInfo ?? ""),
            new("TimeZone", user.TimeZone ?? ""),
        };
        var token = new JwtSecurityToken(claims: claims, notBefore: DateTime.UtcNow.AddMinutes(-5), expires: expiration,
            signingCredentials: new SigningCredentials(_key, SecurityAlgorithms.HmacSha256));
        return new APIToken { AccessToken = _handler.WriteToken(token), RefreshToken = user.RefreshToken, Expiration = expiration };
    }

    /// <summary>The claims of a well-signed, unexpired access token, else null.</summary>
    public ClaimsPrincipal ValidateAccessToken(string accessToken)
    {
        try
        {
            return _handler.ValidateToken(accessToken, new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = _key,
                ValidateIssuer = false,
                ValidateAudience = false,
                ClockSkew = TimeSpan.Zero
            }, out _);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
