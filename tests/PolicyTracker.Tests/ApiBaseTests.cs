/*
 * Each test points the real API client at a handler that answers every request with one fixed
 * status and body, then checks what the client returns, throws or records. Unauthorized yields the
 * type's default and keeps the status. Forbidden and ServiceUnavailable both become
 * TimeoutException, but only ServiceUnavailable sets Error. Other failure statuses throw
 * HttpRequestException carrying the status. A success whose body is not JSON throws JsonException
 * with the raw body as its message.
 */
using System.Net;
using System.Text.Json;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;

namespace PolicyTracker.Tests;

/// <summary>How the API client treats the answer's status and body.</summary>
public class ApiBaseTests
{
    /// <summary>
    /// Ignores the request entirely, so the route and verb used by a test do not change the answer.
    /// </summary>
    private sealed class Answer(HttpStatusCode status, string body) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body) });
    }

    /// <summary>
    /// The base address lets relative routes such as "/Security/GetAccountAsync" resolve; nothing
    /// is actually sent over the network.
    /// </summary>
    private static PolicyTrackerBlazorApiBase Api(HttpStatusCode status, string body) =>
        new(new HttpClient(new Answer(status, body)) { BaseAddress = new Uri("http://localhost/") });

    [Fact]
    public async Task Unauthorized_gives_the_default_without_throwing()
    {
        var api = Api(HttpStatusCode.Unauthorized, "");

        Assert.Null(await api.GetAsync<Account>("/Security/GetAccountAsync"));
        Assert.Equal(HttpStatusCode.Unauthorized, api.StatusCode);
    }

    [Theory]
    [InlineData(HttpStatusCode.Forbidden, false)]
    [InlineData(HttpStatusCode.ServiceUnavailable, true)]
    public async Task Forbidden_and_unavailable_throw_a_timeout(HttpStatusCode status, bool errorSet)
    {
        var api = Api(status, "{}");

        await Assert.ThrowsAsync<TimeoutException>(() => api.GetAsync<Account>("/Security/GetAccountAsync"));
        // Error is the client's own error field: false for Forbidden and true for
        // ServiceUnavailable, although both throw the same exception type.
        Assert.Equal(errorSet, api.Error != null);
    }

    [Theory]
    [InlineData(HttpStatusCode.NotFound)]
    [InlineData(HttpStatusCode.InternalServerError)]
    public async Task A_failure_status_throws_even_when_its_error_body_parses(HttpStatusCode status)
    {
        // The body parses as a problem-details object, yet the status alone decides that the call
        // throws.
        var api = Api(status, "{\"title\":\"Server error\",\"status\":500}");

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => api.GetAsync<Account>("/Security/GetAccountAsync"));

        Assert.Equal(status, error.StatusCode);
    }

    [Fact]
    public async Task A_body_that_does_not_parse_throws_with_the_body_as_message()
    {
        var api = Api(HttpStatusCode.OK, "<html>Gateway error</html>");

        var error = await Assert.ThrowsAsync<JsonException>(() => api.PostAsync<Account, Account>("/Security/X", new Account()));

        // The message is the whole unparsed body rather than a parser description, so a gateway's
        // HTML page reaches the caller unchanged.
        Assert.Equal("<html>Gateway error</html>", error.Message);
    }
}
