/*
 * Subclasses the carousel view handler and adds no behaviour of its own.
 */
using Microsoft.Maui.Controls.Handlers.Items;
using Microsoft.Maui.Handlers;

namespace valraNix.Handlers;

public class CustomCarouselHandler : CarouselViewHandler
{
    public CustomCarouselHandler()
    {

    }
}
