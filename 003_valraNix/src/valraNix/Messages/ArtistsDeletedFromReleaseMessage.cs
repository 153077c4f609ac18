/*
 * Same payload as ArtistsDeletedMessage: a list of provider artist ids.
 */
namespace valraNix.Messages
{
    public class ArtistsDeletedFromReleaseMessage : ArtistsDeletedMessage
    {
    }
}
