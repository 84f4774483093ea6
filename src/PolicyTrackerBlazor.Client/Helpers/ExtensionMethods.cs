using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using ZenvotraComponentLibraryEx.Managers;
using ZenvotraComponentLibraryEx.Models;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.AspNetCore.Components;

namespace PolicyTrackerBlazor.Client.Helpers
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// This method will add all the Managers in the client depdency injection framework
        /// </summary>
        /// <param name="services"></param>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static IServiceCollection AddManagers(this IServiceCollection services, Assembly assembly)
        {
            // we need to initialize this one, otherwise it'll find our managers
            new DummyManager().InitializeManagers();


            // this will go out and find all classes in the assembly whose name ends with "Manager"
            var managers = GetAllImplementations(typeof(ManagerBase), assembly);

            // Each match is registered as itself with scoped lifetime, so components inject the
            // concrete manager type.
            RegisterServicesFromAssemblyScoped(services, managers);

            // return object so we can chain the service setups
            return services;
        }


        #region Private Methods

        /// <summary>
        /// The baseType argument is not used: any non-abstract class whose name ends in "Manager"
        /// is picked up, whether or not it derives from ManagerBase.
        /// </summary>
        private static List<Type> GetAllImplementations(Type baseType, Assembly assembly)
        {
            return assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && type.Name.EndsWith("Manager")).ToList();
        }


        /// <summary>
        /// Each type in the list is registered as both service and implementation.
        /// </summary>
        private static void RegisterServicesFromAssemblyScoped(IServiceCollection services, List<Type> types)
        {
            foreach (var type in types)
                services.AddScoped(type, type);
        }

        #endregion


        #region NavigationManager Extensions


        /// <summary>
        ///     Tries to get a query string from the URL as the given type
        /// </summary>
        /// <example>
        /// "? ID=4365-afsd-4asf-gs56"
        /// TryGetQueryString("ID", out Guid id);
        /// ^ "4365-afsd-4asf-gs56" should be cast as a Guid
        /// </example>
        /// <remarks>
        ///     Can be used to get any kind of a parameter from the querystring,
        ///     though it's mainly intended to grab IDs so we can navigate on screen load
        /// </remarks>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryGetQueryString<T>(this NavigationManager navManager, string key, out T value)
        {
            // Uri is made absolute first so that Query yields the "?..." part for parsing.
            var uri = navManager.ToAbsoluteUri(navManager.Uri);

            // A missing key falls through to the default value and false.
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue(key, out var valueFromQueryString))
            {
                if (typeof(T) == typeof(string))
                {
                    // Strings always succeed; with repeated keys the values come back joined by
                    // commas.
                    value = (T)(object)valueFromQueryString.ToString();
                    return true;
                }

                // A value that fails to parse falls through the remaining checks and returns
                // false.
                if (typeof(T) == typeof(Guid) && Guid.TryParse(valueFromQueryString, out Guid guidResult))
                {
                    value = (T)(object)guidResult;
                    return true;
                }

                if (typeof(T) == typeof(int) && int.TryParse(valueFromQueryString, out int intResult))
                {
                    value = (T)(object)intResult;
                    return true;
                }

                // decimal.TryParse uses the current culture, so "1,5" and "1.5" may parse
                // differently.
                if (typeof(T) == typeof(decimal) && decimal.TryParse(valueFromQueryString, out decimal decimalResult))
                {
                    value = (T)(object)decimalResult;
                    return true;
                }
            }

            // Types other than string, Guid, int and decimal always end here.
            value = default;
            return false;
        }

        #endregion
    }
}
