/*
 * Client for the user-auth service that mixes unauthenticated POST and GET calls with one
 * bearer-authenticated GET. Every request carries the constructor's payanpattupatippu header.
 * Unauthenticated responses go through ValidateUnAuthRequestAsync and the authenticated one
 * through ValidateAuthRequestAsync before being returned.
 */
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;

namespace BlazorWebApp.Core
{
    public class UserAuth_CoreAPI_Client
    {
        HttpClient _httpClient;
        IConfiguration _config;
        string apiVersion;
        string payanpattuPatippu;
        TokenAuthStateProvider _authStateProvider;
        public UserAuth_CoreAPI_Client(HttpClient httpClient, IConfiguration config, TokenAuthStateProvider authStateProvider)
        {
            _httpClient = httpClient;
            _config = config;
            _authStateProvider = authStateProvider;

            apiVersion = _config["API_URLS:GettHit.UserAuth.Version"];
            payanpattuPatippu = _config["Auth:PayanpattuPatippu"];
            _httpClient.DefaultRequestHeaders.Add("payanpattupatippu", payanpattuPatippu);
        }
        public async Task<HttpResponseMessage> PostRequestAsync(string controller, string method, StringContent stringContent)
        {
            // The URL is controller/method + version with nothing after it; the status is left for
            // the caller to check.
            var response = await _httpClient.PostAsync(controller + "/" + method + apiVersion, stringContent);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> GetRequestAsync(string controller, string method, string parameters = "")
        {
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> GetRequestWithAuthAsync(string controller, string method, string parameters = "")
        {
            string token = await _authStateProvider.GetTokenAsync();

            // Once set, this bearer header stays on the client, so PostRequestAsync and
            // GetRequestAsync calls made afterwards also send it.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
    }
}
