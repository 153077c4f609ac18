/*
 * Defines a content view with no properties or logic of its own.
 */
namespace valraNix.Controls;

public class ConnectivityMessageView : ContentView
{
    public ConnectivityMessageView()
    {
    }
}
