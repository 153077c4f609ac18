/*
 * The from address and display name, serialized as "email" and "name".
 */
using Newtonsoft.Json;

namespace rennozo.Models.Mailtrap;

public class MailtrapSender
{
    [JsonProperty(PropertyName = "email")]
    public string Email { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }
}
