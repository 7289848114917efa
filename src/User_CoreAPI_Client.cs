/*
 * Client for the user service. Its GET and POST helpers fetch a token, set it as a bearer header
 * and pass the response to ValidateAuthRequestAsync, while PostRequestWithOutAuthAsync posts with
 * no token step and no validation. All requests carry the payanpattupatippu header added in the
 * constructor.
 */
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;

namespace BlazorWebApp.Core
{
    public class User_CoreAPI_Client
    {
        HttpClient _httpClient;
        IConfiguration _config;
        string apiVersion;
        string payanpattuPatippu;
        TokenAuthStateProvider _authStateProvider;

        public User_CoreAPI_Client(HttpClient httpClient, IConfiguration configuration, TokenAuthStateProvider authStateProvider)
        {
            _httpClient = httpClient;
            _config = configuration;
            _authStateProvider = authStateProvider;

            apiVersion = _config["API_URLS:GettHit.User.Version"];
            payanpattuPatippu = _config["Auth:PayanpattuPatippu"];
            _httpClient.DefaultRequestHeaders.Add("payanpattupatippu", payanpattuPatippu);
        }
        public async Task<HttpResponseMessage> GetRequestWithAuthAsync(string controller, string method, string parameter = "")
        {
            string token = await _authStateProvider.GetTokenAsync();

            // The token replaces any earlier Authorization value on DefaultRequestHeaders and
            // stays there for later calls.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameter);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> PostRequestWithAuthAsync(string controller, string method, StringContent stringContent, string parameter = "")
        {
            string token = await _authStateProvider.GetTokenAsync();

            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            var response = await _httpClient.PostAsync(controller + "/" + method + apiVersion + parameter, stringContent);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> PostRequestWithOutAuthAsync(string apiName, string methodName, StringContent stringContent, string parameter = "")
        {
            // No "/" is inserted, so apiName must end with one: "User/" and "Register" give
            // "User/Register" + apiVersion + parameter. A bearer header left by an earlier
            // authenticated call is still sent, and the response is returned without any
            // validation call.
            var response = await _httpClient.PostAsync(apiName + methodName + apiVersion + parameter, stringContent);
            return response;
        }
    }
}
