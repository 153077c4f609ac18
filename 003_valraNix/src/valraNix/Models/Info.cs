/*
 * Pairs a heading with its body text, with no logic attached.
 */
namespace valraNix.Models
{
    public class Info
    {
        public string Heading { get; set; }
        public string Text { get; set; }
    }
}
