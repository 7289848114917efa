/*
 * Wraps an HttpClient for the ads service. The constructor reads the version suffix from
 * configuration and adds the payanpattupatippu header. The request helpers build each URL as
 * controller/method + version + parameters, optionally attach a bearer token from
 * TokenAuthStateProvider, and hand the response to that provider before returning it. The three
 * ads methods read the VilampKatlamGgle cookie through sharedController JavaScript and only when
 * it is empty call Ads/ShowGoogleAds, store the answer and related fields as cookies and update
 * the page header. Two of them then pass the server time to ClearCacheAPIAsync, which navigates to
 * updateRequired once a decrypted localStorage time plus a configured number of minutes has been
 * reached.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using CalreRio.GettHit.ResourceModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core
{
    public class Ads_API_Client
    {
        /// <summary>
        /// Default headers set on this client go out with every later request it sends. These are
        /// the constructor's custom header and any bearer token set by the auth helpers.
        /// </summary>
        HttpClient _httpClient;
        IJSRuntime _jsRuntime;
        NavigationManager _navManager;

        IConfiguration _config;
        /// <summary>
        /// Appended straight after the method name with no separator; if the configuration key is
        /// missing the value is null, which string concatenation treats as empty.
        /// </summary>
        string apiVersion;
        string payanpattuPatippu;
        TokenAuthStateProvider _authStateProvider;
        public Ads_API_Client(HttpClient httpClient, IConfiguration configuration, TokenAuthStateProvider authStateProvider, IJSRuntime jsRuntime, NavigationManager navManager)
        {
            _httpClient = httpClient;
            _config = configuration;
            _authStateProvider = authStateProvider;
            _jsRuntime = jsRuntime;
            _navManager = navManager;

            apiVersion = _config["API_URLS:GettHit.Ads.Version"];
            payanpattuPatippu = _config["Auth:PayanpattuPatippu"];
            // Added once per construction and sent with every request this HttpClient makes,
            // authenticated or not.
            _httpClient.DefaultRequestHeaders.Add("payanpattupatippu", payanpattuPatippu);
        }

        public async Task<HttpResponseMessage> GetRequestAsync(string controller, string method, string parameters = "")
        {
            // Example: controller "Ads", method "List" and parameters "?id=5" give "Ads/List" +
            // apiVersion + "?id=5". Parameters must carry their own leading delimiter.
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            // The status code is not checked here; the provider sees the response first, then the
            // caller gets it unchanged and must inspect it.
            await _authStateProvider.ValidateUnAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> GetRequestWithAuthAsync(string controller, string method, string parameters = "")
        {
            // A token is fetched on every call rather than cached in this class.
            string token = await _authStateProvider.GetTokenAsync();

            // Setting the header on DefaultRequestHeaders, not on a single request, keeps it on
            // the client, so later GetRequestAsync calls also carry it.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            var response = await _httpClient.GetAsync(controller + "/" + method + apiVersion + parameters);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
        public async Task<HttpResponseMessage> PostRequestWithAuthAsync(string controller, string method, StringContent stringContent, string parameter = "")
        {
            string token = await _authStateProvider.GetTokenAsync();

            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
            // Same URL shape as the authenticated GET, with stringContent as the body.
            var response = await _httpClient.PostAsync(controller + "/" + method + apiVersion + parameter, stringContent);
            await _authStateProvider.ValidateAuthRequestAsync(response);

            return response;
        }
        /// <summary>
        /// Returns the cookie value as stored when present, with no request made; otherwise returns
        /// "Y" or "N" from the server. Any exception is swallowed and the value held so far is
        /// returned, which is the cookie read or "Y"/"N".
        /// </summary>
        public async Task<string> CanShowGoogleAdsAsync()
        {
            AppResourseModel appResourseModel = new AppResourseModel();
            string canShowGoogleAdsSave = string.Empty;
            try
            {
                canShowGoogleAdsSave = await _jsRuntime.InvokeAsync<string>("sharedController.readCookie", "VilampKatlamGgle");
                if (string.IsNullOrEmpty(canShowGoogleAdsSave))
                {
                    // No token is set and no validation call is made here, though headers already
                    // on the client still apply.
                    var response = await _httpClient.GetAsync("Ads/ShowGoogleAds" + apiVersion);
                    // On a non-success status the newly constructed model is used as it stands for
                    // every value below.
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        // Default System.Text.Json options match property names case-sensitively.
                        // A JSON null body yields a null model, so the next line throws and the
                        // catch below absorbs it.
                        appResourseModel = JsonSerializer.Deserialize<AppResourseModel>(content);
                    }
                    if (appResourseModel.CanShowGoogleAds)
                    {
                        canShowGoogleAdsSave = "Y";
                    }
                    else
                    {
                        canShowGoogleAdsSave = "N";
                    }
                    // These cookies are written on every server fetch, each with 60 as the last
                    // argument, even when the request failed and the model holds default values.
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "VilampKatlamGgle", canShowGoogleAdsSave, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "IpAddress", appResourseModel.IPAddress, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "HeaderMessage", appResourseModel.HeaderMessage, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "CountryCode", appResourseModel.CountryCode, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.setCookieCountryNameFromCountryCode", appResourseModel.CountryCode, 60);

                    string countryFlagPath = string.Empty;
                    if (!string.IsNullOrEmpty(appResourseModel.CountryCode))
                    {
                        // PagesAppURL is joined with no separator, so for country code "IN" the
                        // path is PagesAppURL + "assets/img/Flags-Icon-Set-Svg/IN.svg". The
                        // setting must end in "/" for that to form a path.
                        countryFlagPath = _config["PagesAppURL"] + "assets/img/Flags-Icon-Set-Svg/" + appResourseModel.CountryCode + ".svg";
                        await _jsRuntime.InvokeVoidAsync("sharedController.setAppHeaderV2", appResourseModel.HeaderMessage, countryFlagPath);
                    }
                    else
                    {
                        await _jsRuntime.InvokeVoidAsync("sharedController.setAppHeader", appResourseModel.HeaderMessage);
                    }
                    // Runs after all cookies and the header are set, because it may navigate away
                    // from the page.
                    await ClearCacheAPIAsync(appResourseModel.AppDateTime);
                }
            }
            catch (Exception ex)
            {
            }

            return canShowGoogleAdsSave;
        }
        /// <summary>
        /// Boolean form of CanShowGoogleAdsAsync. It also writes KilikEnikaiGgle and never calls
        /// ClearCacheAPIAsync. A cookie of "Y" gives true, while "N" or any other non-empty value
        /// gives false. An exception leaves whatever was assigned before it, false by default.
        /// </summary>
        public async Task<bool> CanShowGoogleAds1Async()
        {
            AppResourseModel appResourseModel = new AppResourseModel();
            bool canShowGoogleAdsSave = false;
            string googleShowGoogleAdsCookieValue = string.Empty;
            try
            {
                googleShowGoogleAdsCookieValue = await _jsRuntime.InvokeAsync<string>("sharedController.readCookie", "VilampKatlamGgle");
                if (string.IsNullOrEmpty(googleShowGoogleAdsCookieValue))
                {
                    var response = await _httpClient.GetAsync("Ads/ShowGoogleAds" + apiVersion);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        appResourseModel = JsonSerializer.Deserialize<AppResourseModel>(content);
                    }
                    if (appResourseModel.CanShowGoogleAds)
                    {
                        canShowGoogleAdsSave = true;
                        await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "VilampKatlamGgle", "Y", 60);
                    }
                    else
                    {
                        canShowGoogleAdsSave = false;
                        await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "VilampKatlamGgle", "N", 60);
                    }

                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "IpAddress", appResourseModel.IPAddress, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "HeaderMessage", appResourseModel.HeaderMessage, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "CountryCode", appResourseModel.CountryCode, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.setCookieCountryNameFromCountryCode", appResourseModel.CountryCode, 60);
                    // Written via createCookie with arguments 0 and 6, unlike the
                    // createCookieMinutes calls above.
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookie", "KilikEnikaiGgle", 0, 6);

                    string countryFlagPath = string.Empty;
                    if (!string.IsNullOrEmpty(appResourseModel.CountryCode))
                    {
                        countryFlagPath = _config["PagesAppURL"] + "assets/img/Flags-Icon-Set-Svg/" + appResourseModel.CountryCode + ".svg";
                        await _jsRuntime.InvokeVoidAsync("sharedController.setAppHeaderV2", appResourseModel.HeaderMessage, countryFlagPath);
                    }
                    else
                    {
                        await _jsRuntime.InvokeVoidAsync("sharedController.setAppHeader", appResourseModel.HeaderMessage);
                    }
                }
                else if (googleShowGoogleAdsCookieValue == "Y")
                {
                    canShowGoogleAdsSave = true;
                }
                else if (googleShowGoogleAdsCookieValue == "N")
                {
                    canShowGoogleAdsSave = false;
                }
            }
            catch (Exception ex)
            {
            }
            return canShowGoogleAdsSave;
        }
        /// <summary>
        /// Always leaves the VilampKatlamGgle cookie set to "N", whether or not it existed. The
        /// return value is the cookie as read or the server's "Y"/"N", not the "N" just written.
        /// </summary>
        public async Task<string> DisableGoogleAdsAsync()
        {
            AppResourseModel appResourseModel = new AppResourseModel();
            string canShowGoogleAdsSave = string.Empty;
            try
            {
                canShowGoogleAdsSave = await _jsRuntime.InvokeAsync<string>("sharedController.readCookie", "VilampKatlamGgle");
                if (string.IsNullOrEmpty(canShowGoogleAdsSave))
                {
                    var response = await _httpClient.GetAsync("Ads/ShowGoogleAds" + apiVersion);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        appResourseModel = JsonSerializer.Deserialize<AppResourseModel>(content);
                    }
                    if (appResourseModel.CanShowGoogleAds)
                    {
                        canShowGoogleAdsSave = "Y";
                    }
                    else
                    {
                        canShowGoogleAdsSave = "N";
                    }

                    // Writes "N" regardless of the value computed above.
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "VilampKatlamGgle", "N", 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "IpAddress", appResourseModel.IPAddress, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "HeaderMessage", appResourseModel.HeaderMessage, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "CountryCode", appResourseModel.CountryCode, 60);
                    await _jsRuntime.InvokeVoidAsync("sharedController.setCookieCountryNameFromCountryCode", appResourseModel.CountryCode, 60);

                    string countryFlagPath = string.Empty;
                    if (!string.IsNullOrEmpty(appResourseModel.CountryCode))
                    {
                        countryFlagPath = _config["PagesAppURL"] + "assets/img/Flags-Icon-Set-Svg/" + appResourseModel.CountryCode + ".svg";
                        await _jsRuntime.InvokeVoidAsync("sharedController.setAppHeaderV2", appResourseModel.HeaderMessage, countryFlagPath);
                    }
                    else
                    {
                        await _jsRuntime.InvokeVoidAsync("sharedController.setAppHeader", appResourseModel.HeaderMessage);
                    }
                    await ClearCacheAPIAsync(appResourseModel.AppDateTime);
                }
                else
                {
                    // An existing cookie of any value is overwritten with "N" and no request is
                    // made.
                    await _jsRuntime.InvokeVoidAsync("sharedController.createCookieMinutes", "VilampKatlamGgle", "N", 60);
                }
            }
            catch (Exception ex)
            {

            }
            return canShowGoogleAdsSave;
        }
        /// <summary>
        /// Only reads browser state and navigates; nothing is returned. It depends on the
        /// PayanpatuPutupipuVinatigal setting and on the PayanpatuNaal and InaikuNaal localStorage
        /// items, all read as strings.
        /// </summary>
        public async Task ClearCacheAPIAsync(DateTime appDateTime)
        {
            string PayanpatuPutupipuVinatigal = _config["PayanpatuPutupipuVinatigal"];
            try
            {
                string payanpatuNaalEnc = await _jsRuntime.InvokeAsync<string>("localStorage.getItem", "PayanpatuNaal");
                string inaikuNaalEnc = await _jsRuntime.InvokeAsync<string>("localStorage.getItem", "InaikuNaal");
                // If the setting or either stored item is null or empty, the method does nothing.
                if (!string.IsNullOrEmpty(PayanpatuPutupipuVinatigal) && !string.IsNullOrEmpty(payanpatuNaalEnc) && !string.IsNullOrEmpty(inaikuNaalEnc))
                {
                    // Both stored values go through sharedController.decrypt with the same fixed
                    // first argument.
                    string payanpatuNaal = await _jsRuntime.InvokeAsync<string>("sharedController.decrypt", "www.sample-site.example", payanpatuNaalEnc);
                    string inaikuNaal = await _jsRuntime.InvokeAsync<string>("sharedController.decrypt", "www.sample-site.example", inaikuNaalEnc);

                    // Convert.ToInt32 throws FormatException on a non-numeric setting.
                    // Convert.ToDateTime parses with the current culture and returns
                    // DateTime.MinValue for null, which makes almost any appDateTime reach the
                    // threshold.
                    int vinatigalKalam = Convert.ToInt32(PayanpatuPutupipuVinatigal);
                    var payanpatuNaalStr = Convert.ToDateTime(payanpatuNaal);

                    // Example: a stored time T and a setting of 30 give a threshold of T + 30
                    // minutes. An appDateTime of T + 45 navigates, while T + 15 does nothing.
                    DateTime todayNaal = payanpatuNaalStr.AddMinutes(vinatigalKalam);

                    if (appDateTime >= todayNaal)
                    {
                        // forceLoad false keeps this a client-side navigation rather than a full
                        // page reload.
                        _navManager.NavigateTo("updateRequired", false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Handles parse failures and JavaScript errors by calling
                // deleteCacheAPINameStartWith_v1 with a fixed argument, then logging to the
                // console. If that call itself throws, the exception leaves this method.
                await _jsRuntime.InvokeAsync<string>("sharedController.deleteCacheAPINameStartWith_v1", "gt-c99c8b541");
                System.Console.WriteLine("Error" + ex?.ToString());
            }
        }
    }
}
