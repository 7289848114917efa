/*
 * Tests check the API client classes against the shared test context's fake HTTP handler. Each
 * test gets a client from the context, sends one or more requests, and then checks the last
 * recorded request: its method, full URL, the app key header and the bearer token. The error tests
 * first set `Http.Respond` to a status code. They then check either the recorded
 * `sharedController` JavaScript calls or the current navigation URI. Authenticated calls are made
 * only after `StoreToken` saves a token that expires an hour ahead, so the client has a token it
 * can attach.
 */
using System.Net;
using Bunit;
using Xunit;

namespace BlazorWebApp.Core.Tests
{
    public class ServiceClientTests : LibraryTestContext
    {
        /// <summary>
        /// Looks only at `Http.Last`, so each request must be checked before the next one is sent.
        /// When `bearer` is left as null, the `?.` makes this assert that no Authorization header
        /// was sent at all.
        /// </summary>
        private void AssertSent(HttpMethod method, string url, string bearer = null)
        {
            Assert.Equal(method, Http.Last.Method);
            Assert.Equal(url, Http.Last.RequestUri.ToString());
            // `Single()` fails if the header is missing or repeated, so every request must carry
            // exactly one `payanpattupatippu` value.
            Assert.Equal("app-key", Http.Last.Headers.GetValues("payanpattupatippu").Single());
            Assert.Equal(bearer, Http.Last.Headers.Authorization?.Parameter);
        }

        [Fact]
        public async Task Ads_BuildsControllerMethodVersionParameters_AndSendsTheTokenOnAuthCalls()
        {
            var client = Get<Ads_API_Client>();
            await client.GetRequestAsync("Ads", "List", "&page=1");
            // The URL is built as base address, then controller/method, then `?api-version=` with
            // the client's configured version. Extra parameters follow word for word, so the
            // caller supplies the leading `&`.
            AssertSent(HttpMethod.Get, "https://api.test/Ads/List?api-version=1.0&page=1");

            StoreToken("ads-token", DateTime.Now.AddHours(1));
            await client.PostRequestWithAuthAsync("Ads", "Save", new StringContent("{}"), "&draft=1");
            AssertSent(HttpMethod.Post, "https://api.test/Ads/Save?api-version=1.0&draft=1", "ads-token");
            // `Requests[^1]` is the same last request, read here to confirm the content body was
            // sent unchanged.
            Assert.Equal("{}", Http.Requests[^1].Body);
        }

        [Fact]
        public async Task Media_UsesTheCallersVersionOnlyWhenGiven()
        {
            var client = Get<Media_API_Client>();
            // An empty version argument falls back to the configured 2.0.
            await client.GetRequestV2Async("Media", "Image", "", "&id=7");
            AssertSent(HttpMethod.Get, "https://api.test/Media/Image?api-version=2.0&id=7");

            // A non-empty version argument replaces the whole `?api-version=2.0` segment. The
            // caller must therefore include the `?` itself.
            await client.GetRequestV2Async("Media", "Image", "?v=3", "&id=7");
            AssertSent(HttpMethod.Get, "https://api.test/Media/Image?v=3&id=7");

            await client.PostRequestAsync("Media", "Upload", new StringContent("x"));
            AssertSent(HttpMethod.Post, "https://api.test/Media/Upload?api-version=2.0");
        }

        [Fact]
        public async Task Tools_CustomVersionReplacesTheConfiguredOne()
        {
            var client = Get<Tools_API_Client>();
            // The custom version wins over the configured 3.0 in the same way as in the Media
            // client.
            await client.GetRequestWithVersionAsync("Tools", "Run", "?v=9", "&q=a");
            AssertSent(HttpMethod.Get, "https://api.test/Tools/Run?v=9&q=a");

            await client.PostRequestAsync("Tools", "Run", new StringContent("x"));
            // Calls without a custom version still use the configured 3.0.
            AssertSent(HttpMethod.Post, "https://api.test/Tools/Run?api-version=3.0");
        }

        [Fact]
        public async Task TraficEx_SendsTheStoredTokenAsBearer()
        {
            StoreToken("trafic-token", DateTime.Now.AddHours(1));
            var client = Get<TraficEx_API_Client>();
            await client.GetRequestWithAuthAsync("Hits", "List", "&p=2");
            // Each client uses its own configured version, as the expected URLs show: Ads 1.0,
            // Media 2.0, Tools 3.0, TraficEx 4.0, UserAuth 5.0 and User 6.0.
            AssertSent(HttpMethod.Get, "https://api.test/Hits/List?api-version=4.0&p=2", "trafic-token");

            await client.PostRequestWithAuthAsync("Hits", "Add", new StringContent("x"));
            AssertSent(HttpMethod.Post, "https://api.test/Hits/Add?api-version=4.0", "trafic-token");
        }

        [Fact]
        public async Task UserAuth_PostsWithoutAndGetsWithTheToken()
        {
            var client = Get<UserAuth_CoreAPI_Client>();
            await client.PostRequestAsync("Account", "SignIn", new StringContent("x"));
            AssertSent(HttpMethod.Post, "https://api.test/Account/SignIn?api-version=5.0");

            StoreToken("auth-token", DateTime.Now.AddHours(1));
            await client.GetRequestWithAuthAsync("Account", "Me");
            AssertSent(HttpMethod.Get, "https://api.test/Account/Me?api-version=5.0", "auth-token");
        }

        [Fact]
        public async Task User_WithOutAuthPost_InsertsNoSlash_AndSkipsTheChecks()
        {
            // The factory runs for every request, so every response in this test is 403.
            Http.Respond = () => new HttpResponseMessage(HttpStatusCode.Forbidden);
            var client = Get<User_CoreAPI_Client>();
            // The controller is passed as `Users/` and the URL has a single slash, so this method
            // joins controller and method with no separator. It also ignores the 403, so no
            // forbidden handler is called.
            await client.PostRequestWithOutAuthAsync("Users/", "Register", new StringContent("x"), "&ref=1");
            AssertSent(HttpMethod.Post, "https://api.test/Users/Register?api-version=6.0&ref=1");
            Assert.Empty(Calls("sharedController.handleForbiddenHttpError"));

            StoreToken("user-token", DateTime.Now.AddHours(1));
            await client.GetRequestWithAuthAsync("Users", "Profile");
            AssertSent(HttpMethod.Get, "https://api.test/Users/Profile?api-version=6.0", "user-token");
            // The authenticated call gets the same 403 and triggers the handler once. The count of
            // one also confirms the earlier post added nothing.
            Assert.Single(Calls("sharedController.handleForbiddenHttpError"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task UpgradeRequired_NavigatesToUpdateRequired(bool withAuth)
        {
            Http.Respond = () => new HttpResponseMessage(HttpStatusCode.UpgradeRequired);
            var client = Get<UserAuth_CoreAPI_Client>();

            // Both the plain and the authenticated paths must navigate on 426.
            await (withAuth ? client.GetRequestWithAuthAsync("A", "B") : client.GetRequestAsync("A", "B"));

            Assert.EndsWith("/updateRequired", CurrentUri);
        }

        [Fact]
        public async Task Unauthorized_RedirectsToSignIn_OnlyOnAuthenticatedCalls()
        {
            Http.Respond = () => new HttpResponseMessage(HttpStatusCode.Unauthorized);
            var client = Get<UserAuth_CoreAPI_Client>();

            // A 401 on an unauthenticated call neither redirects nor, by the later `Single()`,
            // shows a toast.
            await client.GetRequestAsync("A", "B");
            Assert.Empty(Calls("sharedController.redirectTo"));

            await client.GetRequestWithAuthAsync("A", "B");
            // Only the authenticated path reacts to 401. It shows exactly one warning toast with
            // these three arguments, then redirects to `signin`.
            Assert.Equal(new object[] { "warning", "Session expired. Redirecting to login page.", 3500 }, Calls("sharedController.showSweetToastNotification").Single());
            Assert.Equal(new object[] { "signin" }, Calls("sharedController.redirectTo").Single());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Forbidden_ShowsTheForbiddenMessage(bool withAuth)
        {
            Http.Respond = () => new HttpResponseMessage(HttpStatusCode.Forbidden);
            var client = Get<UserAuth_CoreAPI_Client>();

            await (withAuth ? client.GetRequestWithAuthAsync("A", "B") : client.GetRequestAsync("A", "B"));

            Assert.Single(Calls("sharedController.handleForbiddenHttpError"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task InternalServerError_ReportsRequestIdAndServerTimeFromTheHeaders(bool withAuth)
        {
            Http.Respond = () =>
            {
                var response = new HttpResponseMessage(HttpStatusCode.InternalServerError);
                // Two request id values are sent, but the expected call carries only the first
                // one.
                response.Headers.Add("X-Request-Id", new[] { "req-42", "req-43" });
                response.Headers.Add("x-server-datetime", "2026-12-14 10:00");
                return response;
            };
            var client = Get<UserAuth_CoreAPI_Client>();

            await (withAuth ? client.GetRequestWithAuthAsync("A", "B") : client.GetRequestAsync("A", "B"));

            Assert.Equal(new object[] { "req-42", "2026-12-14 10:00", "" }, Calls("sharedController.handleHttpInternalServerError").Single());
        }
    }
}
