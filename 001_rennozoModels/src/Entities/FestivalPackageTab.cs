/*
 * A package tab record for a festival, with a name, URL, sale flag and ordering.
 */
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Entities
{
    public class FestivalPackageTab
    {
        [Key]
        public int FestivalPackageTabId { get; set; }

        [StringLength(150)]
        public string Url { get; set; }

        [StringLength(25)]
        public string Name { get; set; }

        public bool OnSale { get; set; }

        public int? Position { get; set; }

        /// <summary>
        /// This is nullable, so the relationship is optional and a tab can exist without a
        /// festival.
        /// </summary>
        public int? FestivalId { get; set; }
        public virtual Festival Festival { get; set; }
    }
}
