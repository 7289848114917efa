/*
 * Sends only bearer-authenticated GET and POST requests to the traffic-exchange service. Each call
 * fetches a token from TokenAuthStateProvider, sets it on the shared client, requests
 * controller/method + version + parameter, and passes the response to ValidateAuthRequestAsync
 * before returning it.
 */
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;

namespace BlazorWebApp.Core
{
    public class TraficEx_API_Client
    {
        HttpClient _httpClient;
        IConfiguration _config;
        string apiVersion;
        string payanpattuPatippu;
        TokenAuthStateProvider _authStateProvider;
        public TraficEx_API_Client(HttpClient httpClient, IConfiguration configuration, TokenAuthStateProvider authStateProvider)
        {
            _httpClient = httpClient;
            _config = configuration;
            _authStateProvider = authStateProvider;

            apiVersion = _config["API_URLS:GettHit.TraficEx.Version"];
            payanpattuPatippu = _config["Auth:PayanpattuPatippu"];
            _httpClient.DefaultRequestHeaders.Add("payanpattupatippu", payanpattuPatippu);
        }
        public async Task<HttpResponseMessage> GetRequestWithAuthAsync(string controller, string method, string parameters = "")
        {
            string token = await _authStateProvider.GetTokenAsync();

            // Stored on DefaultRequestHeaders, so the token stays on this HttpClient for every
            // later request until the next call replaces it.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> PostRequestWithAuthAsync(string controller, string method, StringContent stringContent, string parameter = "")
        {
            string token = await _authStateProvider.GetTokenAsync();

            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            // The parameter string is appended after the version even on POST, so query values can
            // travel alongside the body.
            var response = await _httpClient.PostAsync(controller + "/" + method + apiVersion + parameter, stringContent);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
    }
}
