// Stand-in for BlazorStrap's shared types (package not served here): the service with the toaster,
// the enums the pages pass to the components, the service registration, and the registry through
// which a BSButton's Target reaches the BSModal or BSForm with that DataId.
using BlazorStrap.Shared.Components.Toaster;
using Microsoft.Extensions.DependencyInjection;

namespace BlazorStrap
{
    public interface IBlazorStrap
    {
        Toaster Toaster { get; }
    }

    public enum BSColor
    {
        Primary,
        Secondary,
        Success,
        Danger,
        Light,
    }

    public enum InputType
    {
        Text,
        Select,
    }

    /// <summary>Where the toaster shows a toast.</summary>
    public enum Toast
    {
        TopRight,
        Toast2,
    }

    public static class BlazorStrapServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazorStrap(this IServiceCollection services)
        {
            services.AddScoped<IBlazorStrap, BlazorStrapService>();
            services.AddScoped<TargetRegistry>();
            return services;
        }
    }

    internal sealed class BlazorStrapService : IBlazorStrap
    {
        public Toaster Toaster { get; } = new();
    }

    /// <summary>
    /// The BSModals and BSForms that have a DataId, by that id: a BSButton whose Target names one
    /// toggles the modal or submits the form, wherever the two sit in the page.
    /// </summary>
    internal sealed class TargetRegistry
    {
        private readonly Dictionary<string, (object Owner, Func<Task> Activate)> _targets = new();

        public void Add(string dataId, object owner, Func<Task> activate)
        {
            if (!string.IsNullOrEmpty(dataId))
            {
                _targets[dataId] = (owner, activate);
            }
        }

        public void Remove(string dataId, object owner)
        {
            if (dataId != null && _targets.TryGetValue(dataId, out var target) && target.Owner == owner)
            {
                _targets.Remove(dataId);
            }
        }

        public Task ActivateAsync(string dataId)
        {
            return _targets.TryGetValue(dataId, out var target) ? target.Activate() : Task.CompletedTask;
        }
    }

    /// <summary>The BSForm around a BSButton: a submit button submits it.</summary>
    internal interface IBSForm
    {
        Task SubmitAsync();
    }

    /// <summary>The BSDataTable around a BSDataTableHead.</summary>
    internal interface IBSDataTable
    {
        string SortColumn { get; }
        bool Descending { get; }
        string FilterFor(string column);
        Task SortAsync(string column);
        Task FilterAsync(string column, string text);
    }
}

namespace BlazorStrap.V5
{
    public enum Size
    {
        Medium,
        Small,
        Large,
    }

    public enum Container
    {
        Fluid,
    }
}
