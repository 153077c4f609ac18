/*
 * Request body for a templated Mailtrap email. Newtonsoft serializes each property under the
 * lower-case JSON name given, with recipients as lists of address objects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace rennozo.Models.Mailtrap;

public class MailtrapEmail
{
    [JsonProperty(PropertyName = "from")]
    public MailtrapSender From { get; set; }

    [JsonProperty(PropertyName = "to")]
    public List<MailtrapRecipient> To { get; set; }

    [JsonProperty(PropertyName = "cc")]
    public List<MailtrapRecipient> CC { get; set; }

    [JsonProperty(PropertyName = "bcc")]
    public List<MailtrapRecipient> BCC { get; set; }

    [JsonProperty(PropertyName = "template_uuid")]
    public string TemplateId { get; set; }

    /// <summary>
    /// A JObject, so callers can supply whatever keys the template expects.
    /// </summary>
    [JsonProperty(PropertyName = "template_variables")]
    public JObject TemplateVariables { get; set; }
}
