/*
 * Heading and body text for one welcome slide item.
 */
namespace valraNix.Models
{
    public class WelcomeSlideItem
    {
        public string Heading { get; set; }
        public string Text { get; set; }
    }
}
