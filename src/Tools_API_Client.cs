/*
 * Sends unauthenticated GET and POST requests to the tools service. The constructor's
 * payanpattupatippu header goes on every request, URLs are built as controller/method + version +
 * parameters, and each response passes through TokenAuthStateProvider.ValidateUnAuthRequestAsync
 * before it is returned.
 */
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core
{
    public class Tools_API_Client
    {
        HttpClient _httpClient;
        IJSRuntime _jsRuntime;
        IConfiguration _config;
        string apiVersion;
        string payanpattuPatippu;
        TokenAuthStateProvider _authStateProvider;
        public Tools_API_Client(HttpClient httpClient, IConfiguration configuration, TokenAuthStateProvider authStateProvider, IJSRuntime jsRuntime)
        {
            _httpClient = httpClient;
            _config = configuration;
            _authStateProvider = authStateProvider;
            _jsRuntime = jsRuntime;

            apiVersion = _config["API_URLS:GettHit.Tools.Version"];
            payanpattuPatippu = _config["Auth:PayanpattuPatippu"];
            _httpClient.DefaultRequestHeaders.Add("payanpattupatippu", payanpattuPatippu);
        }

        public async Task<HttpResponseMessage> GetRequestAsync(string controller, string method, string parameters = "")
        {
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> GetRequestWithVersionAsync(string controller, string method, string customApiVersion, string parameters = "")
        {
            // customApiVersion is used as given with no fallback to the configured suffix, so an
            // empty value leaves the URL with no version at all.
            var response = await _httpClient.GetAsync(controller + "/" + method + customApiVersion + parameters);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> PostRequestAsync(string controller, string method, StringContent stringContent)
        {
            // No parameters are appended, so callers needing query values must use a GET helper or
            // put them in the body.
            var response = await _httpClient.PostAsync(controller + "/" + method + apiVersion, stringContent);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
    }
}
