/*
 * Message carrying a whole UserLabel entity plus inherited snackbar fields.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class LabelUpdatedMessage : AppMessage
    {
        public UserLabel UserLabel { get; set; }
    }
}
