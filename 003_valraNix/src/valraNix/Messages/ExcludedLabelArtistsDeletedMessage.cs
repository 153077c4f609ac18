/*
 * Message identifying a user label by its integer UserLabelId only.
 */
namespace valraNix.Messages
{
    public class ExcludedLabelArtistsDeletedMessage : AppMessage
    {
        public int UserLabelId { get; set; }
    }
}
