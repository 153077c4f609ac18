/*
 * Registers the Android activity that receives the browser redirect at the end of a MAUI
 * WebAuthenticator login. Its intent filter matches browsable view intents whose URI scheme and
 * host are the constants below, and the base class passes the result back to WebAuthenticator.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Microsoft.Maui.Authentication;

namespace valraNix.Platforms.Android
{
    [global::Android.App.Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    [global::Android.App.IntentFilter(new[] { global::Android.Content.Intent.ActionView },
        Categories = new[] { global::Android.Content.Intent.CategoryDefault, global::Android.Content.Intent.CategoryBrowsable },
        DataScheme = CALLBACK_SCHEME,
        DataHost = CALLBACK_HOST)]
    public class WebAuthenticationCallbackActivity : WebAuthenticatorCallbackActivity
    {
        // These must match the callback URL used when starting authentication, or the redirect
        // will not reach this activity.
        const string CALLBACK_SCHEME = "rennozo";
        const string CALLBACK_HOST = "login";
    }
}
