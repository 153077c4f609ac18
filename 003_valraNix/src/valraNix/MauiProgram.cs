/*
 * Builds the MAUI application host. It registers the App type, the toolkit and popup libraries,
 * custom fonts, a custom CarouselView handler, and named Shell routes. It also registers services,
 * pages and view models with the dependency injection container. It then reads a JSON settings
 * resource embedded in the assembly into the builder's configuration and builds the app. After the
 * build it passes the service provider to a static helper and keeps the configuration in a static
 * property, so both are usable only after CreateMauiApp has returned.
 */
using CommunityToolkit.Maui;
using valraNix.Handlers;
using valraNix.Helpers;
using valraNix.Services;
using valraNix.ViewModels;
using valraNix.Views;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using System.IdentityModel.Tokens.Jwt;
using Mopups.Hosting;
using Mopups.Interfaces;
using Mopups.Services;
using Microsoft.Maui.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.LifecycleEvents;

namespace valraNix
{
    public static class MauiProgram
    {
        /// <summary>
        /// Set only near the end of CreateMauiApp, after the app is built, so reading it before
        /// then gives null.
        /// </summary>
        public static IConfiguration Configuration { get; private set; }
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .ConfigureLifecycleEvents(events => { })
                .UseMauiCommunityToolkit()
                .ConfigureMopups()
                .ConfigureFonts(fonts =>
                {
                    // Each file name must match a font file bundled with the app, and the second
                    // argument is the alias that markup uses as FontFamily.
                    fonts.AddFont("Figtree-Regular.ttf", "Figtree-Regular");
                    fonts.AddFont("Figtree-SemiBold.ttf", "Figtree-SemiBold");
                    fonts.AddFont("Figtree-Bold.ttf", "Figtree-Bold");
                    fonts.AddFont("Figtree-ExtraBold.ttf", "Figtree-ExtraBold");             
                })
                    .ConfigureMauiHandlers(handlers =>
                    {
                        // Every CarouselView in the app is rendered through CustomCarouselHandler
                        // instead of the default MAUI handler.
                        handlers.AddHandler(typeof(Microsoft.Maui.Controls.CarouselView), typeof(CustomCarouselHandler));
                    });
            // Singletons give one shared instance for the app's lifetime, so whatever state these
            // services hold is seen by every page and view model that receives them.
            builder.Services.AddSingleton<JwtSecurityTokenHandler>();
            builder.Services.AddSingleton<NetworkConnectivityHelper>();
            builder.Services.AddSingleton<MobileAuthService>();                      
            builder.Services.AddSingleton<MobileAPIService>();
            // The loading and login pages and their view models are singletons, so each time they
            // are resolved the same instance is returned, with whatever state it already holds.
            builder.Services.AddSingleton<LoadingPage>();
            builder.Services.AddSingleton<LoadingViewModel>();
            builder.Services.AddSingleton<LoginPage>();
            builder.Services.AddSingleton<LoginViewModel>();          
            // Transient registrations create a new page or view model each time one is resolved,
            // so these screens do not share an instance between resolutions.
            builder.Services.AddTransient<DashboardPage>();
            builder.Services.AddTransient<DashboardViewModel>();           
            builder.Services.AddTransient<ReleasesPage>();
            builder.Services.AddTransient<ReleasesViewModel>();
            builder.Services.AddTransient<UpcomingReleasesPage>();
            builder.Services.AddTransient<UpcomingReleasesViewModel>();
            builder.Services.AddTransient<AccountPage>();
            builder.Services.AddTransient<AccountViewModel>();
            builder.Services.AddTransient<SetUpInProgressPage>();
            builder.Services.AddTransient<SetUpInProgressViewModel>();
            builder.Services.AddTransient<FreeTrialEndedPage>();
            builder.Services.AddTransient<FreeTrialEndedViewModel>();
            builder.Services.AddTransient<NoSubscriptionPage>();
            builder.Services.AddTransient<NoSubscriptionViewModel>();
            builder.Services.AddTransient<SubscriptionPausedPage>();
            builder.Services.AddTransient<SubscriptionPausedViewModel>();
            builder.Services.AddTransient<UserSetupPage>();
            builder.Services.AddTransient<UserSetupViewModel>();
            builder.Services.AddTransient<SettingsPage>();
            builder.Services.AddTransient<SettingsViewModel>();
            builder.Services.AddTransient<AccountDetailsPage>();
            builder.Services.AddTransient<AccountDetailsViewModel>();
            builder.Services.AddTransient<ReleaseDetailsPage>();
            builder.Services.AddTransient<ReleaseDetailsViewModel>();
            builder.Services.AddTransient<ArtistsPage>();
            builder.Services.AddTransient<ArtistsViewModel>();
            builder.Services.AddTransient<DeletedArtistsPage>();
            builder.Services.AddTransient<DeletedArtistsViewModel>();
            builder.Services.AddTransient<ArtistDetailsPage>();
            builder.Services.AddTransient<ArtistDetailsViewModel>();
            builder.Services.AddTransient<LabelsPage>();
            builder.Services.AddTransient<LabelsViewModel>();
            builder.Services.AddTransient<LabelDetailsPage>();
            builder.Services.AddTransient<LabelDetailsViewModel>();
            builder.Services.AddTransient<PlaylistsPage>();
            builder.Services.AddTransient<PlaylistsViewModel>();
            builder.Services.AddTransient<PlaylistDetailsPage>();
            builder.Services.AddTransient<PlaylistDetailsViewModel>();
            builder.Services.AddTransient<PlaylistFiltersPage>();
            builder.Services.AddTransient<PlaylistFiltersViewModel>();
            // Registers the library's existing static instance instead of letting the container
            // construct one, so injected and static uses of the popup service refer to the same
            // object.
            builder.Services.AddSingleton<IPopupNavigation>(MopupService.Instance);
            // Each route string is the name that Shell navigation calls pass to reach the matching
            // page type, so renaming one here breaks every call that uses the old string.
            Routing.RegisterRoute("ReleasesPage", typeof(Views.ReleasesPage));
            Routing.RegisterRoute("UpcomingReleasesPage", typeof(Views.UpcomingReleasesPage));
            Routing.RegisterRoute("AccountPage", typeof(Views.AccountPage));
            Routing.RegisterRoute("ReleaseDetailsPage", typeof(Views.ReleaseDetailsPage));            
            Routing.RegisterRoute("ArtistsPage", typeof(Views.ArtistsPage));
            Routing.RegisterRoute("DeletedArtistsPage", typeof(Views.DeletedArtistsPage));
            Routing.RegisterRoute("ArtistDetailsPage", typeof(Views.ArtistDetailsPage));
            Routing.RegisterRoute("LabelsPage", typeof(Views.LabelsPage));
            Routing.RegisterRoute("LabelDetailsPage", typeof(Views.LabelDetailsPage));
            Routing.RegisterRoute("PlaylistsPage", typeof(Views.PlaylistsPage));
            Routing.RegisterRoute("PlaylistDetailsPage", typeof(Views.PlaylistDetailsPage));
            Routing.RegisterRoute("PlaylistFiltersPage", typeof(Views.PlaylistFiltersPage));
            Routing.RegisterRoute("UserSetupPage", typeof(Views.UserSetupPage));
            Routing.RegisterRoute("SettingsPage", typeof(Views.SettingsPage));
            Routing.RegisterRoute("AccountDetailsPage", typeof(Views.AccountDetailsPage));

            // Load appsettings.json
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The manifest name is the root namespace plus the file name, so the JSON must be
            // compiled in as an embedded resource. If no resource has this name, the stream is
            // null.
            using var stream = assembly.GetManifestResourceStream("valraNix.appsettings.json");
            var config = new ConfigurationBuilder().AddJsonStream(stream).Build();
            // Merges the file's keys into the host configuration, so they can be read through
            // app.Configuration and through any IConfiguration taken from the container.
            builder.Configuration.AddConfiguration(config);

            var app = builder.Build();
            // Must come after Build, because the service provider exists only then, and code that
            // resolves services through this helper needs it to have run first.
            rennozo.Models.Helpers.ServiceHelper.Initialize(app.Services);
            // Exposes the built configuration statically for code that does not receive
            // IConfiguration by injection.
            Configuration = app.Configuration;

            return app;
        }
    }
}
