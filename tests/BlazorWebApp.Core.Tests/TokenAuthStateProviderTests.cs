/*
 * Tests check the token-based authentication state provider using the shared context's local
 * storage and its recorded JavaScript calls. Each test stores a JWT-shaped token with an expiry,
 * or sets one through the provider. It then checks the resulting authentication state, claims,
 * user details, cleanup of storage and cookies, or the page guard's redirect.
 */
using System.Text;
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Xunit;

namespace BlazorWebApp.Core.Tests
{
    public class TokenAuthStateProviderTests : LibraryTestContext
    {
        private const string ClaimsUri = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/";

        /// <summary>
        /// Encodes the payload as base64url: standard base64 with padding removed and `+`/`/`
        /// swapped for `-`/`_`. The header and signature parts are fixed strings. These tests pass
        /// only if the provider reads the payload without checking the signature.
        /// </summary>
        private static string Jwt(string payloadJson) =>
            "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payloadJson)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".signature";

        [Fact]
        public async Task FutureExpiry_GivesAnAuthenticatedUserWithTheTokensClaims()
        {
            // The non-ASCII name checks that the payload is decoded as UTF-8.
            StoreToken(Jwt("{\"name\":\"Zoë\",\"sub\":\"u1\",\"jti\":\"j-9\"}"), DateTime.Now.AddHours(1));

            var state = await Get<AuthenticationStateProvider>().GetAuthenticationStateAsync();

            Assert.True(state.User.Identity.IsAuthenticated);
            // The identity type is `jwt`, and plain JSON keys such as `sub`, `jti` and `name`
            // become claim types unchanged.
            Assert.Equal("jwt", state.User.Identity.AuthenticationType);
            Assert.Equal("u1", state.User.FindFirst("sub").Value);
            Assert.Equal("j-9", state.User.FindFirst("jti").Value);
            Assert.Equal("Zoë", state.User.FindFirst("name").Value);
        }

        [Fact]
        public async Task ExpiredToken_SignsOutAndRemovesTheKeys()
        {
            // An expiry one minute in the past counts as signed out. It also empties local storage
            // and deletes cookies once.
            StoreToken(Jwt("{\"sub\":\"u1\"}"), DateTime.Now.AddMinutes(-1));

            var state = await Get<AuthenticationStateProvider>().GetAuthenticationStateAsync();

            Assert.False(state.User.Identity.IsAuthenticated);
            Assert.Empty(LocalStorage);
            Assert.Single(Calls("sharedController.deleteAllCookies"));
        }

        [Fact]
        public async Task SetToken_StoresTokenAndExpiry_AndNullClearsStorageAndCookies()
        {
            var provider = Get<TokenAuthStateProvider>();
            var changes = 0;
            provider.AuthenticationStateChanged += _ => changes++;
            var expiry = new DateTime(2027, 1, 1, 12, 0, 0);

            // The second argument is null here; only the token and the expiry land under their two
            // storage keys.
            await provider.SetTokenAsync("tok", null, expiry);
            Assert.Equal("tok", LocalStorage["authToken"]);
            Assert.Equal(expiry, LocalStorage["authTokenExpiry"]);

            // A null token removes both keys and calls each `sharedController` delete function
            // once.
            await provider.SetTokenAsync(null);
            Assert.False(LocalStorage.ContainsKey("authToken") || LocalStorage.ContainsKey("authTokenExpiry"));
            Assert.Single(Calls("sharedController.deleteAllLocalStorage"));
            Assert.Single(Calls("sharedController.deleteAllCookies"));
            // Two calls give two `AuthenticationStateChanged` events, one per `SetTokenAsync`.
            Assert.Equal(2, changes);
        }

        [Fact]
        public async Task GetUserClaims_FillsTheDetailsFromTheClaimTypes()
        {
            // The user details come from keys written as full schema URIs. The roles come from a
            // plain `role` string plus a schema role array.
            StoreToken(Jwt("{\"" + ClaimsUri + "name\":\"alice\",\"" + ClaimsUri + "nameidentifier\":\"u1\",\"" + ClaimsUri + "givenname\":\"Alice\",\"" + ClaimsUri + "emailaddress\":\"alice@example.com\","
                + "\"http://schemas.microsoft.com/ws/2008/06/identity/claims/expiration\":\"2027-01-01\",\"jti\":\"j-9\","
                + "\"role\":\"Admin\",\"http://schemas.microsoft.com/ws/2008/06/identity/claims/role\":[\"Writer\",\"Editor\"]}"), DateTime.Now.AddHours(1));

            var provider = Get<TokenAuthStateProvider>();
            var user = await provider.GetUserClaimsAsync();

            Assert.Equal("u1", user.UserId);
            Assert.Equal("alice", user.UserName);
            Assert.Equal("alice@example.com", user.EmailAddress);
            Assert.Equal("2027-01-01", user.Expiration);
            Assert.Equal("j-9", user.Jti);
            // The array is expanded into one role per element, after the single `role` value,
            // keeping this order.
            Assert.Equal(new[] { "Admin", "Writer", "Editor" }, user.Roles);
            Assert.True((await provider.GetAuthenticationStateAsync()).User.IsInRole("Editor"));
        }

        [Fact]
        public async Task PageGuard_RedirectsToSignIn_OnlyWhenSignedOut()
        {
            var provider = Get<TokenAuthStateProvider>();
            // With no token stored, the guard redirects to `signin`.
            await provider.ValidateUserAuthenticationForPageAsync();
            Assert.Equal(new object[] { "signin" }, Calls("sharedController.redirectTo").Single());

            StoreToken(Jwt("{\"sub\":\"u1\"}"), DateTime.Now.AddHours(1));
            await provider.ValidateUserAuthenticationForPageAsync();
            // After a valid token is stored, the count stays at one, so the second check added no
            // redirect.
            Assert.Single(Calls("sharedController.redirectTo"));
        }
    }
}
