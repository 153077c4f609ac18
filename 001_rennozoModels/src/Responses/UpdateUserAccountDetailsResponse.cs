/*
 * Holds two flags: whether a new free trial was created, and V1User.
 */
namespace rennozo.Models.Responses;

public class UpdateUserAccountDetailsResponse
{
    public bool NewFreeTrialCreated { get; set; }
    public bool V1User { get; set; }
}
