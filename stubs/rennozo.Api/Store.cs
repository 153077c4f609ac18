// Stand-in for the rennozo API server, which is not in this repository: its in-memory state.
using System.Collections.Concurrent;

namespace rennozo.Api;

public partial class Store
{
    public ConcurrentDictionary<string, StandInUser> Users { get; } = new();

    public StandInUser CreateUser()
    {
        var id = Guid.NewGuid().ToString();
        var user = new StandInUser { Id = id, UserName = "user-" + id.Substring(0, 8) };
        Users[id] = user;
        return user;
    }

    public StandInUser User(string id) => id != null && Users.TryGetValue(id, out var user) ? user : null;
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
    public DateTime? FreeTrialEndDate { get; set; }
    public bool HasSubscribed { get; set; }
    public bool Subscribed { get; set; }
    public string SubscriptionStatus { get; set; } = "";
    public DateTime? SubscriptionExpiryDate { get; set; }
    public bool SubscriptionPaused { get; set; }
    public bool SetUpInProgress { get; set; }
    public bool V1User { get; set; }
    public string ExcludedReleaseTypes { get; set; } = "";
    public string CultureInfo { get; set; } = "";
    public string TimeZone { get; set; } = "";
}
