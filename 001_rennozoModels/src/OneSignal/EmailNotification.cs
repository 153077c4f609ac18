/*
 * Body of a OneSignal email send request. Each property is serialized under OneSignal's snake-case
 * field name, and recipient addresses go in include_email_tokens as plain strings.
 */
using Newtonsoft.Json;

namespace rennozo.Models.OneSignal;

public class EmailNotification
{
    [JsonProperty(PropertyName = "app_id")]
    public string AppId { get; set; }

    [JsonProperty(PropertyName = "email_from_name")]
    public string FromName { get; set; }

    [JsonProperty(PropertyName = "email_from_address")]
    public string FromAddress { get; set; }

    [JsonProperty(PropertyName = "template_id")]
    public string TemplateId { get; set; }

    [JsonProperty(PropertyName = "include_email_tokens")]
    public List<string> EmailAddresses { get; set; }
}
