/*
 * Sends unauthenticated requests to the media service through an HttpClient carrying the
 * payanpattupatippu header added in the constructor. Each URL is controller/method + version, plus
 * parameters on GETs. Every response goes through
 * TokenAuthStateProvider.ValidateUnAuthRequestAsync before it is returned unchanged.
 */
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core
{
    public class Media_API_Client
    {
        HttpClient _httpClient;
        IJSRuntime _jsRuntime;
        IConfiguration _config;
        string apiVersion;
        string payanpattuPatippu;
        TokenAuthStateProvider _authStateProvider;
        public Media_API_Client(HttpClient httpClient, IConfiguration configuration, TokenAuthStateProvider authStateProvider, IJSRuntime jsRuntime)
        {
            _httpClient = httpClient;
            _config = configuration;
            _authStateProvider = authStateProvider;
            _jsRuntime = jsRuntime;

            apiVersion = _config["API_URLS:GettHit.Media.Version"];
            payanpattuPatippu = _config["Auth:PayanpattuPatippu"];
            _httpClient.DefaultRequestHeaders.Add("payanpattupatippu", payanpattuPatippu);
        }

        public async Task<HttpResponseMessage> GetRequestAsync(string controller, string method, string parameters = "")
        {
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> GetRequestV2Async(string controller, string method, string currentApiVersion = "", string parameters = "")
        {
            // Example: a null or empty currentApiVersion keeps the configured suffix, while "?v=2"
            // replaces it, giving controller/method?v=2 followed by parameters.
            string apiVersionTemp = apiVersion;
            if (!string.IsNullOrEmpty(currentApiVersion))
            {
                apiVersionTemp = currentApiVersion;
            }

            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersionTemp + parameters);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> PostRequestAsync(string controller, string method, StringContent stringContent)
        {
            // POST takes no parameters argument, so the URL ends at the configured version suffix.
            var response = await _httpClient.PostAsync(controller + "/" + method + apiVersion, stringContent);
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
    }
}
