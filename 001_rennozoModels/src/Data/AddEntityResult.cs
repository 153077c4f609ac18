/*
 * Generic holder pairing an entity of type T with a NewEntity flag.
 */
namespace rennozo.Models.Data
{
    public class AddEntityResult<T>
    {
        public T Entity { get; set; }
        public bool NewEntity { get; set; }
    }
}
