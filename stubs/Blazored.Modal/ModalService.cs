// Stand-in for Blazored.Modal's modal service and its registration (package not served here). The app
// opens no modal through it: CascadingBlazoredModal only cascades it, as the package does.
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.Modal
{
    public class ModalService
    {
    }

    public static class BlazoredModalServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazoredModal(this IServiceCollection services)
        {
            services.AddScoped<ModalService>();
            return services;
        }
    }
}
