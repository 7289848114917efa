/*
 * Starts the example as a WebAssembly app. App mounts on the #app element, and the auth and
 * IndexedDB services are registered. Six typed HTTP clients each take their base address from the
 * API_BASE_URLS entry of the same name.
 */
using BlazorWebApp.Core;
using BlazorWebApp.Core.Services;
using BlazorWebApp.Example;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

builder.Services.AddScoped<TokenAuthStateProvider>();
// Forwards Blazor's auth lookup to the same scoped TokenAuthStateProvider, so both names share one
// instance per scope.
builder.Services.AddScoped<AuthenticationStateProvider>(services => services.GetRequiredService<TokenAuthStateProvider>());
builder.Services.AddScoped<IndexedDBService>();

// Each service client is a typed HttpClient whose base address comes from API_BASE_URLS.
void AddServiceClient<TClient>(string service) where TClient : class =>
    builder.Services.AddHttpClient<TClient>(client => client.BaseAddress = new Uri(builder.Configuration["API_BASE_URLS:" + service]!));

AddServiceClient<Ads_API_Client>("Ads");
AddServiceClient<Media_API_Client>("Media");
AddServiceClient<Tools_API_Client>("Tools");
AddServiceClient<TraficEx_API_Client>("TraficEx");
AddServiceClient<UserAuth_CoreAPI_Client>("UserAuth");
AddServiceClient<User_CoreAPI_Client>("User");

await builder.Build().RunAsync();
