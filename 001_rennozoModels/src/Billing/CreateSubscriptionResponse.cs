/*
 * Declares an empty response class with no members.
 */
namespace rennozo.Models.Billing;

public class CreateSubscriptionResponse
{
}
