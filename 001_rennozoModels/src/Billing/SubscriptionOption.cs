/*
 * Declares an empty billing class with no members.
 */
namespace rennozo.Models.Billing;

public class SubscriptionOption
{
}
