/*
 * Keeps a JWT and its expiry in browser localStorage through JS interop and turns the stored token
 * into the app's authentication state. SetTokenAsync writes or clears the token and then raises a
 * state change. GetTokenAsync returns the token only while its expiry lies in the future, and
 * clears storage once it has passed. GetAuthenticationStateAsync builds a principal from the token
 * payload's claims, which GetUserClaimsAsync maps onto a user details model.
 * ValidateAuthRequestAsync and ValidateUnAuthRequestAsync react to HTTP status codes with in-app
 * navigation or browser-side handlers.
 */
using CalreRio.GettHit.ResourceModel.UserAuth;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;

namespace BlazorWebApp.Core
{
    public class TokenAuthStateProvider : AuthenticationStateProvider
    {
        private readonly IJSRuntime _jsRuntime;
        private readonly NavigationManager _navManager;

        public TokenAuthStateProvider(IJSRuntime jsRuntime, NavigationManager navigationManager)
        {
            _jsRuntime = jsRuntime;
            _navManager = navigationManager;
        }
        /// <summary>
        /// A null token removes both auth entries and then has the browser-side shared controller
        /// delete all localStorage and cookies. Any other token, including an empty string, is
        /// stored with the given expiry. The default expiry is DateTime.MinValue, so a token stored
        /// without an expiry is treated as expired on the next read.
        /// </summary>
        public async Task SetTokenAsync(string token, AuthTokenResourceModel authTokenRM = null!, DateTime expiry = new DateTime())
        {
            if (token == null)
            {
                await _jsRuntime.InvokeAsync<object>("localStorage.removeItem", "authToken");
                await _jsRuntime.InvokeAsync<object>("localStorage.removeItem", "authTokenExpiry");
                await _jsRuntime.InvokeVoidAsync("sharedController.deleteAllLocalStorage");
                await _jsRuntime.InvokeVoidAsync("sharedController.deleteAllCookies");
            }
            else
            {
                await _jsRuntime.InvokeAsync<object>("localStorage.setItem", "authToken", token);
                await _jsRuntime.InvokeAsync<object>("localStorage.setItem", "authTokenExpiry", expiry);
            }
            // The notification carries a state recomputed from storage. Subscribers therefore see
            // the token just written, or an anonymous user after clearing.
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }
        public async Task<string> GetTokenAsync()
        {
            var tokenExpiry = await _jsRuntime.InvokeAsync<object>("localStorage.getItem", "authTokenExpiry");
            // When no expiry is stored, the method returns null even if a token is present.
            if (tokenExpiry != null)
            {
                bool isTokenValid = DateTime.Parse(tokenExpiry.ToString()) > DateTime.Now;
                if (isTokenValid) return await _jsRuntime.InvokeAsync<string>("localStorage.getItem", "authToken");
                // Clearing removes authTokenExpiry before SetTokenAsync notifies. The
                // GetTokenAsync call that the notification triggers then finds no expiry and
                // returns null instead of clearing again.
                await SetTokenAsync(null, null, new DateTime());
            }
            return null;
        }
        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            string token = await GetTokenAsync();
            // An identity created without an authentication type reports IsAuthenticated as false,
            // so a null or empty token yields an anonymous user. The "jwt" type marks the parsed
            // identity as authenticated.
            return new AuthenticationState(new ClaimsPrincipal(string.IsNullOrEmpty(token) ? new ClaimsIdentity() : new ClaimsIdentity(ParseClaimsFromJwt(token), "jwt")));
        }
        private static IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            // Reads only the middle JWT segment and does not check the signature. Each top-level
            // payload entry becomes one claim, and an array value one claim per element.
            return JsonSerializer.Deserialize<Dictionary<string, object>>(ParseBase64WithoutPadding(jwt.Split('.')[1])).SelectMany(kvp => kvp.Value is JsonElement { ValueKind: JsonValueKind.Array } values ? values.EnumerateArray().Select(value => new Claim(kvp.Key, value.ToString())) : new[] { new Claim(kvp.Key, kvp.Value.ToString()) });
        }
        private static byte[] ParseBase64WithoutPadding(string base64)
        {
            // Base64url payloads drop their padding. A length remainder of 2 needs "==" and a
            // remainder of 3 needs "=", so a 6-character segment becomes 8. URL-safe '-' and '_'
            // characters are translated to '+' and '/'.
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }
            // A length remainder of 1 is left unchanged. No valid base64 has that length, and
            // Convert.FromBase64String throws a FormatException for it.
            return Convert.FromBase64String(base64.Replace('-', '+').Replace('_', '/'));
        }

        /// <summary>
        /// This method neither throws nor returns a result. An unauthenticated user is sent to the
        /// sign-in page by the browser-side shared controller, and the caller's code continues
        /// after the await.
        /// </summary>
        public async Task ValidateUserAuthenticationForPageAsync()
        {
            AuthenticationState authenticationState = await GetAuthenticationStateAsync();
            if (authenticationState?.User?.Identity == null || !authenticationState.User.Identity.IsAuthenticated)
            {
                await _jsRuntime.InvokeVoidAsync("sharedController.redirectTo", "signin");
            }
        }

        public async Task<UserDetailsResourceModel> GetUserClaimsAsync()
        {
            AuthenticationState authenticationState = await GetAuthenticationStateAsync();
            UserDetailsResourceModel userDetailsResourceModel = new();
            // Claim types are matched by lower-case substring, except the name: only a type that is
            // "name" after its last '/' sets UserName, so "nameidentifier" or "givenname" does not.
            // The last matching claim wins.
            foreach (var claim in authenticationState.User.Claims)
            {
                if (claim.Type.ToLower().Contains("nameidentifier"))
                    userDetailsResourceModel.UserId = claim.Value;
                if (claim.Type.ToLower().Split('/').Last() == "name")
                    userDetailsResourceModel.UserName = claim.Value;
                if (claim.Type.ToLower().Contains("emailaddress"))
                    userDetailsResourceModel.EmailAddress = claim.Value;
                if (claim.Type.ToLower().Contains("expiration"))
                    userDetailsResourceModel.Expiration = claim.Value;
                if (claim.Type.ToLower().Contains("jti"))
                    userDetailsResourceModel.Jti = claim.Value;
                // Roles is added to rather than assigned, so every matching claim adds one entry.
                // A roles array in the payload was already split into one claim per element by
                // ParseClaimsFromJwt.
                if (claim.Type.ToLower().Contains("role"))
                    userDetailsResourceModel.Roles.Add(claim.Value);
            }
            return userDetailsResourceModel;
        }

        /// <summary>
        /// Reacts only to 426, 401, 403 and 500. Any other status, success included, does nothing.
        /// A 401 shows a warning toast before redirecting to sign-in.
        /// </summary>
        public async Task ValidateAuthRequestAsync(HttpResponseMessage httpResponseMessage)
        {
            if (httpResponseMessage.StatusCode == HttpStatusCode.UpgradeRequired)
            {
                // Navigates inside the app without forcing a full page load, and adds a history
                // entry rather than replacing the current one.
                _navManager.NavigateTo("updateRequired", false, false);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                await _jsRuntime.InvokeVoidAsync("sharedController.showSweetToastNotification", "warning", "Session expired. Redirecting to login page.", 3500);
                await _jsRuntime.InvokeVoidAsync("sharedController.redirectTo", "signin");
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.Forbidden)
            {
                await _jsRuntime.InvokeVoidAsync("sharedController.handleForbiddenHttpError");
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.InternalServerError)
            {
                // Header names are compared in lower case. A missing header leaves its value as an
                // empty string. Only the response headers are scanned, not the content headers.
                var requestId = string.Empty;
                var serverDate = string.Empty;
                foreach (var header in httpResponseMessage.Headers)
                {
                    if (header.Key.ToLower() == "x-request-id")
                    {
                        requestId = header.Value.FirstOrDefault();
                    }
                    else if (header.Key.ToLower() == "x-server-datetime")
                    {
                        serverDate = header.Value.FirstOrDefault();
                    }
                }
                await _jsRuntime.InvokeVoidAsync("sharedController.handleHttpInternalServerError", requestId, serverDate, string.Empty);
            }
        }

        /// <summary>
        /// Behaves like ValidateAuthRequestAsync except that 401 has no branch, so an unauthorized
        /// response here causes no toast and no redirect.
        /// </summary>
        public async Task ValidateUnAuthRequestAsync(HttpResponseMessage httpResponseMessage)
        {
            if (httpResponseMessage.StatusCode == HttpStatusCode.UpgradeRequired)
            {
                _navManager.NavigateTo("updateRequired", false, false);
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.Forbidden)
            {
                await _jsRuntime.InvokeVoidAsync("sharedController.handleForbiddenHttpError");
            }
            else if (httpResponseMessage.StatusCode == HttpStatusCode.InternalServerError)
            {
                var requestId = string.Empty;
                var serverDate = string.Empty;
                foreach (var header in httpResponseMessage.Headers)
                {
                    if (header.Key.ToLower() == "x-request-id")
                    {
                        requestId = header.Value.FirstOrDefault();
                    }
                    else if (header.Key.ToLower() == "x-server-datetime")
                    {
                        serverDate = header.Value.FirstOrDefault();
                    }
                }
                await _jsRuntime.InvokeVoidAsync("sharedController.handleHttpInternalServerError", requestId, serverDate, string.Empty);
            }
        }

    }
}
