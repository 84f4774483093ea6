using ApiTools.ApiResponses;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net;
using System.Text.Json;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Shared.Models;

/// <summary>
/// Base for API clients: builds requests against BaseAddress plus "api", adds optional bearer token
/// and API key, and deserializes JSON responses.
/// </summary>
public class PolicyTrackerBlazorApiBase
{
    protected CancellationToken _cancellationToken;
    protected HttpClient _client;

    public ApiError? Error { get; protected set; }
    public string JwtToken { get; protected set; }
    public HttpStatusCode StatusCode { get; protected set; }
    public string BaseAddress { get; protected set; }
    public PolicyTrackerBlazorApiBase(HttpClient httpClient)
    {
        _client = httpClient;
        BaseAddress = $"{httpClient.BaseAddress}api";
        // default is CancellationToken.None, so requests are not cancellable unless a derived
        // class replaces it.
        _cancellationToken = default;
    }

    /// <summary>
    /// This call deserializes the server response into the requested type. If the service is unavailable,
    /// Error is set and a TimeoutException is thrown.
    /// </summary>
    /// <typeparam name="T">the type of object returned</typeparam>
    /// <param name="endpointUri">the Web API call to complete, appended to BaseAddress</param>
    /// <param name="authBearerToken">The Json Web Token used for Authentication to the Web API. Obtain JWT via a 
    /// successfull authentication to the PolicyTracker.Service "Authentication" controller</param>
    /// <returns>On successful call, returns object of type specified in T.</returns>

    public async Task<T> GetAsync<T>(string endpointUri, string? authBearerToken = null, string? apiKeyValue = null)
    {
        return await RetrieveResponseAsync<T>(HttpMethod.Get, endpointUri, null, authBearerToken, apiKeyValue);
    }

    public async Task<TResponse> PostAsync<TResponse, TRequest>(string endpointUri, TRequest postObject, string? authBearerToken = null, string? apiKeyValue = null)
    {
        return await RetrieveResponseAsync<TResponse>(HttpMethod.Post, endpointUri, GetJsonContent<TRequest>(postObject), authBearerToken, apiKeyValue);
    }

    public async Task<TResponse> PutAsync<TResponse, TRequest>(string endpointUri, TRequest putObject, string? authBearerToken = null, string? apiKeyValue = null)
    {
        return await RetrieveResponseAsync<TResponse>(HttpMethod.Put, endpointUri, GetJsonContent<TRequest>(putObject), authBearerToken, apiKeyValue);
    }

    public async Task<T> DeleteAsync<T>(string endpointUri, string? authBearerToken = null, string? apiKeyValue = null)
    {
        return await RetrieveResponseAsync<T>(HttpMethod.Delete, endpointUri, null, authBearerToken, apiKeyValue);
    }

    private async Task<T?> RetrieveResponseAsync<T>(HttpMethod httpMethod, string endPointUri, JsonContent? content = null,
                                                    string authBearerToken = null, string? apiKeyValue = null)
    {
        HttpRequestMessage request = new(httpMethod, BaseAddress + endPointUri);
        AddContentIfPresent(request, content);
        AddAuthBearerTokenIfPresent(request, authBearerToken);
        AddApiKeyIfPresent(request, apiKeyValue);

        // ResponseContentRead buffers the whole body before returning, so the stream read below is
        // from memory.
        HttpResponseMessage response = await _client.SendAsync(request, HttpCompletionOption.ResponseContentRead, _cancellationToken);

        try
        {
            StatusCode = response.StatusCode;

            // 403 is reported the same as 503 with a TimeoutException, but Error is only set for
            // 503.
            if (StatusCode == HttpStatusCode.Forbidden ||
                StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                string errorMessage = "This service is not available at this time. Please try again later";

                if (StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    Error = new ApiError((int)HttpStatusCode.ServiceUnavailable, HttpStatusCode.ServiceUnavailable.ToString(), errorMessage);
                }

                throw new TimeoutException(errorMessage);
            }

            (T result, string resultString, bool parsed) = DeserializeJsonFromStream<T>(await response.Content.ReadAsStreamAsync());

            // A 401 body may not match T, so a null result is returned instead of thrown.
            if (StatusCode != HttpStatusCode.Unauthorized)
            {
                // Any other failure status is an error whatever its body holds, so an error body
                // is never handed back as a T.
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException(resultString, null, StatusCode);
                }

                // A value type has no null, so a body that did not parse is told by the flag.
                if (result == null || !parsed)
                {
                    // The raw body goes in the exception message, so callers can see what the
                    // server sent.
                    throw new JsonException(resultString);
                }
            }

            // Only disposed on success; when an exception is thrown the request is left to the
            // garbage collector.
            request.Dispose();

            return result;
        }
        finally
        {
            response?.Dispose();
        }
    }

    /// <summary>
    /// Returns the raw text and whether it parsed together with the result, so callers can report
    /// bodies that did not parse.
    /// </summary>
    private static (T?, string, bool) DeserializeJsonFromStream<T>(Stream stream)
    {
        string strResult;
        T? result = default(T);
        bool parsed = true;

        using (StreamReader sr = new StreamReader(stream))
            strResult = sr.ReadToEnd();

        // Case-insensitive matching accepts camelCase server JSON for PascalCase C# properties.
        var options = new JsonSerializerOptions()
        {
            PropertyNameCaseInsensitive = true
        };

        try
        {
            result = JsonSerializer.Deserialize<T>(strResult, options);
        }
        catch (Exception)
        {
            // Bad JSON becomes default(T) rather than an exception; the caller decides whether
            // that is an error.
            result = default;
            parsed = false;
        }

        return (result, strResult, parsed);
    }

    private static void AddAuthBearerTokenIfPresent(HttpRequestMessage request, string? authBearerToken)
    {
        if (!string.IsNullOrWhiteSpace(authBearerToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authBearerToken);
        }
    }

    private static void AddContentIfPresent(HttpRequestMessage request, JsonContent? content)
    {
        if (content != null)
        {
            request.Content = content;
        }
    }

    private static void AddApiKeyIfPresent(HttpRequestMessage request, string? apiKeyValue)
    {
        if (!string.IsNullOrWhiteSpace(apiKeyValue))
        {
            // Header is only added for non-blank keys; an empty or whitespace value sends no
            // header.
            request.Headers.Add("X-API-Key", apiKeyValue);
        }
    }
    private static JsonContent? GetJsonContent<T>(T obj)
    {
        JsonContent? result = null;

        // A null request body sends no content at all, not JSON "null".
        if (obj != null)
        {
            result = JsonContent.Create(obj);
        }

        return result;
    }
}
