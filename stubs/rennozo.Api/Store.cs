// Stand-in for the rennozo API server, which is not in this repository: its in-memory state.
using System.Collections.Concurrent;
using rennozo.Models.Entities;
using rennozo.Models.Requests;

namespace rennozo.Api;

public partial class Store
{
    public ConcurrentDictionary<string, StandInUser> Users { get; } = new();
    public ConcurrentQueue<StandInFeedback> Feedback { get; } = new();
    public ConcurrentDictionary<string, StandInDeletionRequest> DeletionRequests { get; } = new();
    /// <summary>The verification code last mailed to each address (lower case).</summary>
    public ConcurrentDictionary<string, string> VerificationCodes { get; } = new();

    /// <summary>The user of that Spotify user name, made when the name is new.</summary>
    public StandInUser UserNamed(string userName)
    {
        lock (Users)
        {
            var user = Users.Values.FirstOrDefault(f => f.UserName == userName);
            if (user == null)
            {
                var id = Guid.NewGuid().ToString();
                user = new StandInUser { Id = id, UserName = userName };
                Users[id] = user;
            }
            return user;
        }
    }

    public StandInUser User(string id) => id != null && Users.TryGetValue(id, out var user) ? user : null;

    /// <summary>Whether another user than the one given already has this email address.</summary>
    public bool EmailInUse(string email, string exceptUserId = null) =>
        Users.Values.Any(f => f.Id != exceptUserId && string.Equals(f.Email, email, StringComparison.OrdinalIgnoreCase));

    public void DeleteUser(string id)
    {
        Users.TryRemove(id, out _);
        foreach (var request in DeletionRequests.Values.Where(f => f.UserId == id))
        {
            DeletionRequests.TryRemove(request.Id, out _);
        }
    }
}

public partial class StandInUser
{
    public string Id { get; set; }
    public string UserName { get; set; }
    public string Email { get; set; }
    public string SignInToken { get; set; }
    public string RefreshToken { get; set; }
    // Unpaid, with an ended trial: only a test's own call on the store may change these.
    public bool OnFreeTrial { get; set; }
    public bool FreeTrialEnded { get; set; } = true;
    // The trial ended the day before the sign-up.
    public DateTime? FreeTrialEndDate { get; set; } = DateTime.UtcNow.AddDays(-1);
    public bool HasSubscribed { get; set; }
    public bool Subscribed { get; set; }
    public string SubscriptionStatus { get; set; } = "";
    public string SubscriptionBillingCycle { get; set; }
    public DateTime? SubscriptionExpiryDate { get; set; }
    public bool SubscriptionPaused { get; set; }
    // Set-up lasts from the sign-up until the user gives the account details.
    public bool SetUpInProgress { get; set; } = true;
    public bool V1User { get; set; }
    public string ExcludedReleaseTypes { get; set; } = "";
    public string CultureInfo { get; set; } = "";
    public string TimeZone { get; set; } = "";
    public UserConfig Config { get; set; }
}

public record StandInFeedback(string UserId, FeedbackRequest Request);

public record StandInDeletionRequest(string Id, string UserId, UserDeletionRequest Request);
