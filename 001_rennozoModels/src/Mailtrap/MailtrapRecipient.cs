/*
 * One address in the to, cc or bcc lists, serialized as "email".
 */
using Newtonsoft.Json;

namespace rennozo.Models.Mailtrap;

public class MailtrapRecipient
{
    [JsonProperty(PropertyName = "email")]
    public string Email { get; set; }
}
