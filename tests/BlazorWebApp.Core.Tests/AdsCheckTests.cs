/*
 * Tests Ads_API_Client's ads check through the recorded HTTP handler and JS calls. Loose JSInterop
 * gives null for an unset readCookie, so the client sees no cookie and asks the service; a set
 * cookie is answered without a request. The tests cover the cookies and header an answer produces,
 * the fallback on failure, the boolean variant and the disable call. They also cover the update
 * check, which compares the server time with a stored start plus a setting in minutes.
 */
using System.Net;
using Bunit;
using Xunit;

namespace BlazorWebApp.Core.Tests
{
    public class AdsCheckTests : LibraryTestContext
    {
        /// <summary>
        /// Every request gets a fresh 200 whose JSON uses the PascalCase names the client reads.
        /// </summary>
        private void ServiceAnswers(bool canShow, string countryCode)
        {
            Http.Respond = () => new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent("{\"CanShowGoogleAds\":" + (canShow ? "true" : "false") + ",\"IPAddress\":\"198.51.100.4\",\"HeaderMessage\":\"Welcome\",\"CountryCode\":\"" + countryCode + "\",\"AppDateTime\":\"2026-12-14T10:00:00\"}")
            };
        }

        [Fact]
        public async Task EmptyCookie_AsksTheService_AndWritesCookiesAndFlagHeader()
        {
            ServiceAnswers(true, "IN");

            var result = await Get<Ads_API_Client>().CanShowGoogleAdsAsync();

            Assert.Equal("Y", result);
            // The address joins the client's base address, the Ads/ShowGoogleAds path and the
            // API_URLS:GettHit.Ads.Version setting.
            Assert.Equal("https://api.test/Ads/ShowGoogleAds?api-version=1.0", Http.Last.RequestUri.ToString());
            var cookies = Calls("sharedController.createCookieMinutes");
            // Each value from the answer goes into its own cookie, written for 60 minutes.
            Assert.Contains(new object[] { "VilampKatlamGgle", "Y", 60 }, cookies);
            Assert.Contains(new object[] { "IpAddress", "198.51.100.4", 60 }, cookies);
            Assert.Contains(new object[] { "HeaderMessage", "Welcome", 60 }, cookies);
            Assert.Contains(new object[] { "CountryCode", "IN", 60 }, cookies);
            Assert.Equal(new object[] { "IN", 60 }, Calls("sharedController.setCookieCountryNameFromCountryCode").Single());
            // With a country code, the header gets the message and a flag path built from the
            // PagesAppURL setting and the code, and setAppHeader is left uncalled.
            Assert.Equal(new object[] { "Welcome", "https://pages.test/assets/img/Flags-Icon-Set-Svg/IN.svg" }, Calls("sharedController.setAppHeaderV2").Single());
            Assert.Empty(Calls("sharedController.setAppHeader"));
        }

        [Fact]
        public async Task FlagOffOrNoCountry_GivesN_AndTheMessageAloneInTheHeader()
        {
            ServiceAnswers(false, "");

            Assert.Equal("N", await Get<Ads_API_Client>().CanShowGoogleAdsAsync());

            Assert.Contains(new object[] { "VilampKatlamGgle", "N", 60 }, Calls("sharedController.createCookieMinutes"));
            // Here the header carries the message alone, through setAppHeader.
            Assert.Equal(new object[] { "Welcome" }, Calls("sharedController.setAppHeader").Single());
            Assert.Empty(Calls("sharedController.setAppHeaderV2"));
        }

        [Fact]
        public async Task FailedStatus_FallsBackToN()
        {
            Http.Respond = () => new HttpResponseMessage(HttpStatusCode.BadGateway);

            // A failed status gives "N" from the string form and false from the boolean form, not
            // an exception.
            Assert.Equal("N", await Get<Ads_API_Client>().CanShowGoogleAdsAsync());
            Assert.False(await Get<Ads_API_Client>().CanShowGoogleAds1Async());
        }

        [Fact]
        public async Task CookieAlreadySet_SendsNoRequest()
        {
            JSInterop.Setup<string>("sharedController.readCookie", "VilampKatlamGgle").SetResult("Y");

            Assert.Equal("Y", await Get<Ads_API_Client>().CanShowGoogleAdsAsync());
            Assert.True(await Get<Ads_API_Client>().CanShowGoogleAds1Async());

            // A stored cookie is returned as it is, with no request and no cookie rewrite.
            Assert.Empty(Http.Requests);
            Assert.Empty(Calls("sharedController.createCookieMinutes"));
        }

        /// <summary>
        /// Only "Y" counts as true; "N" and any other value give false, and the "Y" case is covered
        /// above.
        /// </summary>
        [Theory]
        [InlineData("N", false)]
        [InlineData("X", false)]
        public async Task BooleanVariant_ReadsTheCookie(string cookie, bool expected)
        {
            JSInterop.Setup<string>("sharedController.readCookie", "VilampKatlamGgle").SetResult(cookie);

            Assert.Equal(expected, await Get<Ads_API_Client>().CanShowGoogleAds1Async());
            Assert.Empty(Http.Requests);
        }

        [Fact]
        public async Task BooleanVariant_EmptyCookie_AsksTheService_AndSetsItsOwnCookie()
        {
            ServiceAnswers(true, "IN");

            Assert.True(await Get<Ads_API_Client>().CanShowGoogleAds1Async());

            Assert.Contains(new object[] { "VilampKatlamGgle", "Y", 60 }, Calls("sharedController.createCookieMinutes"));
            // Besides the shared cookie, the boolean form writes a cookie of its own through
            // createCookie rather than createCookieMinutes.
            Assert.Equal(new object[] { "KilikEnikaiGgle", 0, 6 }, Calls("sharedController.createCookie").Single());
            Assert.Single(Calls("sharedController.setAppHeaderV2"));
        }

        [Fact]
        public async Task Disable_WritesN_ButReturnsTheServiceFlag()
        {
            ServiceAnswers(true, "IN");

            // The returned value is the service's flag, while the cookie is written only as "N".
            Assert.Equal("Y", await Get<Ads_API_Client>().DisableGoogleAdsAsync());
            Assert.Contains(new object[] { "VilampKatlamGgle", "N", 60 }, Calls("sharedController.createCookieMinutes"));
            Assert.DoesNotContain(new object[] { "VilampKatlamGgle", "Y", 60 }, Calls("sharedController.createCookieMinutes"));
        }

        [Fact]
        public async Task Disable_WithACookie_OverwritesItWithN()
        {
            JSInterop.Setup<string>("sharedController.readCookie", "VilampKatlamGgle").SetResult("Y");

            Assert.Equal("Y", await Get<Ads_API_Client>().DisableGoogleAdsAsync());
            // With a cookie present, the call returns it, sends nothing and writes "N" exactly
            // once.
            Assert.Equal(new object[] { "VilampKatlamGgle", "N", 60 }, Calls("sharedController.createCookieMinutes").Single());
            Assert.Empty(Http.Requests);
        }

        /// <summary>
        /// Puts two encrypted values in local storage and makes decrypting the start value return
        /// the given time.
        /// </summary>
        private void StoredStart(string decryptedStart)
        {
            LocalStorage["PayanpatuNaal"] = "enc-start";
            LocalStorage["InaikuNaal"] = "enc-today";
            JSInterop.Setup<string>("sharedController.decrypt", "www.sample-site.example", "enc-start").SetResult(decryptedStart);
        }

        [Theory]
        [InlineData("2026-12-14T10:30:00", true)]
        [InlineData("2026-12-14T10:29:59", false)]
        public async Task UpdateCheck_NavigatesOnceTheServerTimeReachesStartPlusSetting(string serverTime, bool navigates)
        {
            // Worked case: the start is 10:00 and the setting is 30 minutes. 10:30:00 reaches the
            // limit and navigates, while 10:29:59 does not, so the bound is inclusive. Neither
            // case clears caches.
            Settings["PayanpatuPutupipuVinatigal"] = "30";
            StoredStart("2026-12-14T10:00:00");

            await Get<Ads_API_Client>().ClearCacheAPIAsync(DateTime.Parse(serverTime));

            Assert.Equal(navigates, CurrentUri.EndsWith("/updateRequired"));
            Assert.Empty(Calls("sharedController.deleteCacheAPINameStartWith_v1"));
        }

        [Fact]
        public async Task UpdateCheck_UnparsableValue_ClearsTheCachesInstead()
        {
            Settings["PayanpatuPutupipuVinatigal"] = "thirty";
            StoredStart("2026-12-14T10:00:00");

            // A setting that doesn't parse as a number skips the time check. Even a day past the
            // start there is no navigation, and the caches with the given name prefix are deleted
            // instead.
            await Get<Ads_API_Client>().ClearCacheAPIAsync(DateTime.Parse("2026-12-15T10:00:00"));

            Assert.Equal(new object[] { "gt-c99c8b541" }, Calls("sharedController.deleteCacheAPINameStartWith_v1").Single());
            Assert.False(CurrentUri.EndsWith("/updateRequired"));
        }

        [Fact]
        public async Task ServiceCheck_RunsTheUpdateCheckWithTheServerTime()
        {
            Settings["PayanpatuPutupipuVinatigal"] = "30";
            StoredStart("2026-12-14T09:00:00");
            ServiceAnswers(true, "IN");

            // The answer's AppDateTime, 10:00, is at or past the 09:00 start plus 30 minutes, so
            // the check navigates.
            await Get<Ads_API_Client>().CanShowGoogleAdsAsync();

            Assert.EndsWith("/updateRequired", CurrentUri);
        }
    }
}
