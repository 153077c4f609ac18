/*
 * Static holder for the service provider that lets code outside dependency injection resolve
 * services; Initialize must run before GetService.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace rennozo.Models.Helpers
{
    public static class ServiceHelper
    { 
        public static IServiceProvider Services { get; private set; }

        public static void Initialize(IServiceProvider serviceProvider)
        {
            Services = serviceProvider;
        }

        public static T GetService<T>() => Services.GetService<T>();
    }
}
