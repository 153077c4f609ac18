/*
 * Message carrying the integer id of one user label.
 */
namespace valraNix.Messages
{
    public class LabelDeletedMessage : AppMessage
    {
        public int UserLabelId { get; set; }
    }
}
