// Stand-in of the ads service, an outside server that can't be had here. It answers the one call
// that the library's ads check makes, Ads/ShowGoogleAds, from its own settings and the request.
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddCors();

var app = builder.Build();
app.UseCors(policy => policy.WithOrigins(app.Configuration["ExampleOrigin"]!).AllowAnyHeader().AllowAnyMethod());

// The client reads the answer with JsonSerializer's defaults, which match names case-sensitively,
// so the names stay PascalCase.
var pascalCase = new JsonSerializerOptions { PropertyNamingPolicy = null };

app.MapGet("/Ads/ShowGoogleAds", (HttpContext context) => Results.Json(new
{
    CanShowGoogleAds = app.Configuration.GetValue("CanShowGoogleAds", true),
    IPAddress = context.Connection.RemoteIpAddress?.ToString(),
    CountryCode = RegionOfFirstLanguage(context.Request.Headers.AcceptLanguage.ToString()),
    HeaderMessage = app.Configuration["HeaderMessage"],
    AppDateTime = DateTime.Now,
}, pascalCase));

app.Run();

// "en-IN,en;q=0.9" gives "IN"; a first entry without a region, or no header, gives "".
static string RegionOfFirstLanguage(string acceptLanguage)
{
    var first = acceptLanguage.Split(',')[0].Split(';')[0].Trim();
    return first.Split('-').Skip(1).LastOrDefault(part => part.Length == 2)?.ToUpperInvariant() ?? string.Empty;
}
