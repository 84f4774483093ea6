/*
 * Wraps the browser's localStorage through JavaScript interop. Each method forwards to
 * localStorage.getItem, setItem or removeItem. The JSON methods share one options instance that
 * uses camelCase names and a ClaimJsonConverter. Items written with SetJsonItem should be read
 * with GetJsonItem so that the same options apply in both directions.
 */
using Microsoft.JSInterop;
using PolicyTrackerBlazor.Shared.Services.Interfaces;
using System.Text.Json;

namespace PolicyTrackerBlazor.Shared.Services;

public class LocalStorageService : ILocalStorageService
{
    private readonly IJSRuntime _jsRuntime;
    private readonly JsonSerializerOptions _jsonSerializerOptions;

    public LocalStorageService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
        _jsonSerializerOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        };
        // SetJsonItem writes and GetJsonItem reads with these same options, so names and Claims
        // round-trip.
        _jsonSerializerOptions.Converters.Add(new ClaimJsonConverter());
    }

    #region Task<string> GetItem(string key)
    /// <summary>
    /// localStorage.getItem yields null for a missing key, so the result can be null.
    /// </summary>
    public async Task<string> GetItem(string key)
    {
        return await _jsRuntime.InvokeAsync<string>(
                               "localStorage.getItem", key);
    }
    #endregion
    #region Task RemoveItem
    public async Task RemoveItem(string key)
    {
        await _jsRuntime.InvokeVoidAsync(
                               "localStorage.removeItem", key);
    }
    #endregion
    #region Task SetItem<T>(string key, T value)
    /// <summary>
    /// Unlike SetJsonItem, this builds no JSON text. The value is passed as an interop argument,
    /// and setItem stores its string form.
    /// </summary>
    public async Task SetItem<T>(string key, T value)
    {
        await _jsRuntime.InvokeVoidAsync(
                               "localStorage.setItem", key, value);
    }
    #endregion
    #region Task<T?> GetJsonItem<T>(string key)
    public async Task<T?> GetJsonItem<T>(string key)
    {
        string jsonString = await _jsRuntime.InvokeAsync<string>(
                               "localStorage.getItem", key);

        // A missing or empty item returns default(T), such as null or 0. Malformed JSON throws a
        // JsonException to the caller.
        return !string.IsNullOrEmpty(jsonString)
        ? JsonSerializer.Deserialize<T>(jsonString, _jsonSerializerOptions)
        : default;
    }
    #endregion
    #region Task RemoveJsonItem(string key)
    /// <summary>
    /// JSON items are stored as plain strings, so removing one is the same call as RemoveItem.
    /// </summary>
    public async Task RemoveJsonItem(string key)
    {
        await _jsRuntime.InvokeVoidAsync(
                               "localStorage.removeItem", key);
    }
    #endregion
    #region Task SetJsonItem<T>(string key, T value)
    public async Task SetJsonItem<T>(string key, T value)
    {
        // Written with the camelCase options that GetJsonItem reads with, so the names match.
        await _jsRuntime.InvokeVoidAsync(
                               "localStorage.setItem", key, JsonSerializer.Serialize(value, _jsonSerializerOptions));
    }
    #endregion
    #region Task ClearLastGame(List<string> keys)
    /// <summary>
    /// Removes the keys one at a time, in list order. If a call throws, the later keys stay in
    /// storage. An empty list does nothing.
    /// </summary>
    public async Task ClearLastGame(List<string> keys)
    {
        foreach (string key in keys)
        {
            await _jsRuntime.InvokeVoidAsync(
                               "localStorage.removeItem", key);
        }
    }
    #endregion
}
