/*
 * Builds the library's services for tests over bUnit: configuration from Settings, the auth
 * providers, IndexedDB, and six API clients that all send through one RecordingHandler. Loose
 * JSInterop records every JS call and returns a default for any call without a setup. localStorage
 * calls are served from the LocalStorage dictionary. Tests arrange cookies, storage and answers,
 * call a service through Get, and then read Calls, Http and CurrentUri.
 */
using System.Net;
using BlazorWebApp.Core.Services;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BlazorWebApp.Core.Tests
{
    /// <summary>
    /// Joins the library's classes as a Blazor app's Program.cs does, over bUnit's JSInterop and
    /// NavigationManager, with every service client sending through one recording handler.
    /// </summary>
    public abstract class LibraryTestContext : BunitContext
    {
        protected RecordingHandler Http { get; } = new RecordingHandler();

        /// <summary>
        /// Version strings are appended to request addresses, as the Ads check's address shows.
        /// Tests may change any entry before the configuration is first resolved.
        /// </summary>
        protected Dictionary<string, string> Settings { get; } = new Dictionary<string, string>
        {
            ["API_URLS:GettHit.Ads.Version"] = "?api-version=1.0",
            ["API_URLS:GettHit.Media.Version"] = "?api-version=2.0",
            ["API_URLS:GettHit.Tools.Version"] = "?api-version=3.0",
            ["API_URLS:GettHit.TraficEx.Version"] = "?api-version=4.0",
            ["API_URLS:GettHit.UserAuth.Version"] = "?api-version=5.0",
            ["API_URLS:GettHit.User.Version"] = "?api-version=6.0",
            ["Auth:PayanpattuPatippu"] = "app-key",
            ["PagesAppURL"] = "https://pages.test/",
        };

        protected LibraryTestContext()
        {
            // Loose mode makes unset calls return default instead of failing, so a cookie read
            // with no setup yields null.
            JSInterop.Mode = JSRuntimeMode.Loose;
            // Two handlers cover localStorage.getItem read as object or as string. LocalStorage
            // already exists here because property initializers run before the constructor body.
            JSInterop.AddInvocationHandler(new LocalStorageHandler<object>(LocalStorage));
            JSInterop.AddInvocationHandler(new LocalStorageHandler<string>(LocalStorage));
            // The factory runs at first resolution, so changes to Settings made before the first
            // Get still apply.
            Services.AddSingleton<IConfiguration>(_ => new ConfigurationBuilder().AddInMemoryCollection(Settings).Build());
            Services.AddScoped<TokenAuthStateProvider>();
            // Both names resolve to one TokenAuthStateProvider per scope.
            Services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<TokenAuthStateProvider>());
            Services.AddScoped<IndexedDBService>();
            AddClient<Ads_API_Client>();
            AddClient<Media_API_Client>();
            AddClient<Tools_API_Client>();
            AddClient<TraficEx_API_Client>();
            AddClient<UserAuth_CoreAPI_Client>();
            AddClient<User_CoreAPI_Client>();
        }

        /// <summary>The browser's local storage, as the localStorage calls read and change it.</summary>
        protected Dictionary<string, object> LocalStorage { get; } = new Dictionary<string, object>();

        /// <summary>Stores a sign-in token and its expiry where TokenAuthStateProvider keeps them.</summary>
        protected void StoreToken(string token, DateTime expiry)
        {
            // The expiry is stored in the round-trip "o" format.
            LocalStorage["authTokenExpiry"] = expiry.ToString("o");
            LocalStorage["authToken"] = token;
        }

        protected T Get<T>() => Services.GetRequiredService<T>();

        protected string CurrentUri => Get<NavigationManager>().Uri;

        /// <summary>The arguments of each call to a JS function, in order.</summary>
        protected List<object[]> Calls(string identifier) =>
            JSInterop.Invocations[identifier].Select(i => i.Arguments.ToArray()).ToList();

        /// <summary>
        /// Each client gets a new HttpClient on the shared handler and base address.
        /// ActivatorUtilities fills its other constructor parameters from the services.
        /// </summary>
        private void AddClient<T>() where T : class =>
            Services.AddScoped(sp => ActivatorUtilities.CreateInstance<T>(sp, new HttpClient(Http) { BaseAddress = new Uri("https://api.test/") }));
    }

    /// <summary>
    /// Answers localStorage.getItem, setItem and removeItem from one dictionary, as a browser does.
    /// </summary>
    public class LocalStorageHandler<T> : JSRuntimeInvocationHandler<T>
    {
        private readonly Dictionary<string, object> _storage;

        public LocalStorageHandler(Dictionary<string, object> storage)
            : base(invocation => invocation.Identifier.StartsWith("localStorage."), false)
        {
            _storage = storage;
        }

        protected override Task<T> HandleAsync(JSRuntimeInvocation invocation)
        {
            // Every localStorage call passes the key as its first argument.
            var key = (string)invocation.Arguments[0];
            switch (invocation.Identifier)
            {
                case "localStorage.setItem":
                    _storage[key] = invocation.Arguments[1];
                    break;
                case "localStorage.removeItem":
                    _storage.Remove(key);
                    break;
            }
            // Only getItem returns a value; a missing key or any other call returns default.
            return Task.FromResult(invocation.Identifier == "localStorage.getItem" && _storage.TryGetValue(key, out var value) ? (T)value : default);
        }
    }

    /// <summary>
    /// Records each request with its body and answers with what the test sets.
    /// </summary>
    public class RecordingHandler : HttpMessageHandler
    {
        /// <summary>
        /// The body is read while the request is in hand, so tests can assert on what was sent.
        /// </summary>
        public List<(HttpRequestMessage Request, string Body)> Requests { get; } = new();

        public Func<HttpResponseMessage> Respond { get; set; } = () => new HttpResponseMessage(HttpStatusCode.OK);

        /// <summary>
        /// Throws when no request has been sent.
        /// </summary>
        public HttpRequestMessage Last => Requests[^1].Request;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A request without content records a null body.
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            Requests.Add((request, body));
            return Respond();
        }
    }
}
