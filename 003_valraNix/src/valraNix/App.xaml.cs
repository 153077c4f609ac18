using OneSignalSDK.DotNet;

namespace valraNix;

public partial class App : Application
{
	public App()
	{
		InitializeComponent();

		// OneSignal must be started before MobileAuthService calls OneSignal.Login
		OneSignal.Initialize(MauiProgram.Configuration["OneSignalAppId"]);

		MainPage = new AppShell();
	}
}
