/*
 * Stored refresh token for an external login, keyed by a string Id and tied to a user name and
 * client.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Entities
{
  public class ExternalRefreshToken
  {
    [Key]
    [MaxLength(255)]
    public string Id { get; set; }
    [Required]
    [MaxLength(50)]
    public string UserName { get; set; }
    [Required]
    [MaxLength(50)]
    public string ClientId { get; set; }
    [MaxLength(15)]
    public string Provider { get;set;}
    public DateTime IssuedUtc { get; set; }
  }
}
