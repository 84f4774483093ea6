// Stand-in for the PolicyTracker web API (not the real server): every endpoint the client calls under /api,
// over an in-memory store seeded from SeedData.json, plus the client's own files (one command starts it all).
using PolicyTracker.Service;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddSingleton(sp => Store.Load(sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<IWebHostEnvironment>()));

var app = builder.Build();

app.MapAdminEndpoints();
app.MapPulseEndpoints();
app.MapBacklogEndpoints();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
// An /api path that nothing maps answers 404, never the client's index.html.
app.MapFallback("/api/{**rest}", () => Results.NotFound());
app.MapFallbackToFile("{*path:nonfile}", "index.html");

app.Run();

public partial class Program { }
