/*
 * Account summary: email, subscription flags and expiry date, billing cycle and status strings,
 * and an optional free-trial record.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Users;

public class UserAccount
{
    public string Email { get; set; }
    /// <summary>
    /// Subscribed is nullable, so null stays distinct from false.
    /// </summary>
    public bool? Subscribed { get; set; }
    public bool SubscriptionPaused { get; set; }
    public bool HasSubscribed { get; set; }
    public DateTime? SubscriptionExpiryDate { get; set; }
    public string SubscriptionBillingCycle { get; set; }
    public string SubscriptionStatus { get; set; }
    public FreeTrial FreeTrial { get; set; }
}
