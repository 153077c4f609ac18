/*
 * A text filter of integer FilterType owned by a UserConfig through UserConfigId.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class UserReleaseFilter
    {
        [Key]
        public int UserReleaseFilterId { get; set; }
        [StringLength(50)]
        public string FilterText { get; set; }
        public DateTime DateAdded { get; set; }
        public int FilterType { get; set; }
        public int UserConfigId { get; set; }
        /// <summary>
        /// JsonIgnore keeps a serialized UserConfig from looping through each filter.
        /// </summary>
        [JsonIgnore]
        public virtual UserConfig UserConfig { get; set; }
    }
}
