/*
 * A user's label-name rule, matched according to NameMatchType, and the artists excluded from it;
 * each UserLabelExcludeArtist points back through UserLabelId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace rennozo.Models.Entities
{
    /// <summary>
    /// Composite index leading with the key UserLabelId, then Name.
    /// </summary>
    [Index(nameof(UserLabelId), nameof(Name))]
    public class UserLabel
    {
        [Key]
        public int UserLabelId { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        public int NameMatchType { get; set; }
        public bool Custom { get; set; }
        public DateTime DateAdded { get; set; }

        /// <summary>
        /// UserId and User are JsonIgnore, so a serialized label carries only its own fields and
        /// exclusions.
        /// </summary>
        [JsonIgnore]
        public string UserId { get; set; }

        [JsonIgnore]
        public virtual ApplicationUser User { get; set; }

        public virtual List<UserLabelExcludeArtist> ExcludeArtists { get; set; }
    }

    public class UserLabelExcludeArtist
    {
        [Key]
        public int UserLabelExcludeArtistId { get; set; }

        [StringLength(255)]
        public string Name { get; set; }

        [StringLength(50)]
        public string ProviderArtistId { get; set; }

        public DateTime DateAdded { get; set; }

        [NotMapped]
        public string Image { get; set; }

        /// <summary>
        /// Hidden from JSON so serializing a UserLabel with ExcludeArtists does not recurse.
        /// </summary>
        [JsonIgnore]
        public int UserLabelId { get; set; }

        [JsonIgnore]
        public virtual UserLabel UserLabel { get; set; }
    }
}
