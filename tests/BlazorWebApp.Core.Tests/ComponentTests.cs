/*
 * Renders the library's components under the shared test context and checks their markup and JS
 * calls. The ads cookie is set through the readCookie setup, so each slot can be rendered with ads
 * on and off. The house-ad tests check how the size picks an image and how the link is built. The
 * rest check the checkbox callback, the provider scripts, and the script loaders that run through
 * JS functions.
 */
using BlazorWebApp.Core.CustomComponent;
using Bunit;
using CalreRio.GettHit.ResourceModel.Ads;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace BlazorWebApp.Core.Tests
{
    public class ComponentTests : LibraryTestContext
    {
        public static TheoryData<Type> AdSenseSlots => new TheoryData<Type>
        {
            typeof(DisplayNewInArticleAd), typeof(DisplayResponsiveAds), typeof(DisplayResponsiveAds1), typeof(DisplayResponsiveAds2),
            typeof(DisplayVerticalResponsiveAds), typeof(DisplayVerticalResponsiveAdsFixed), typeof(NewInFeedAds),
        };

        /// <summary>
        /// Renders a component known only as a Type, as theory data supplies it, where the generic
        /// Render can't be named.
        /// </summary>
        private IRenderedComponent<IComponent> RenderOf(Type component) =>
            Render(builder =>
            {
                builder.OpenComponent(0, component);
                builder.CloseComponent();
            });

        /// <summary>
        /// The first theory relies on a later setup for the same cookie taking over for renders
        /// made after it.
        /// </summary>
        private void AdsCookie(string value) =>
            JSInterop.Setup<string>("sharedController.readCookie", "VilampKatlamGgle").SetResult(value);

        [Theory]
        [MemberData(nameof(AdSenseSlots))]
        public void AdSenseSlot_RendersInsAndPushScript_OnlyOnY(Type slot)
        {
            AdsCookie("Y");
            var shown = RenderOf(slot);
            Assert.Equal("adsbygoogle", shown.Find("ins").ClassName);
            // On "Y" a slot renders the ins element and the inline script that pushes it; on "N"
            // it renders neither.
            Assert.Contains("(adsbygoogle = window.adsbygoogle || []).push({});", shown.Find("script").TextContent);

            AdsCookie("N");
            Assert.Empty(RenderOf(slot).FindAll("ins, script"));
        }

        [Fact]
        public void AdSenseSlot_AsksTheServiceWhenNoCookie()
        {
            // The answer carries only the flag. With no cookie set, the slot asks the service and
            // renders once the answer is true.
            Http.Respond = () => new HttpResponseMessage(System.Net.HttpStatusCode.OK) { Content = new StringContent("{\"CanShowGoogleAds\":true}") };

            var cut = RenderOf(typeof(DisplayResponsiveAds));

            Assert.Single(cut.FindAll("ins"));
            Assert.Equal("https://api.test/Ads/ShowGoogleAds?api-version=1.0", Http.Last.RequestUri.ToString());
        }

        [Fact]
        public void Adgebra_ScriptLoadsIntoItsOwnDiv_OnlyOnY()
        {
            AdsCookie("Y");
            var div = Render<Adgebra_getthit_728x90_English>().Find("div");
            // The loader script appends into its own div by id, and a second instance gets another
            // id, so two slots on one page don't mix.
            Assert.Contains("document.getElementById('" + div.Id + "').appendChild(scpt);", div.QuerySelector("script").TextContent);
            Assert.NotEqual(div.Id, Render<Adgebra_getthit_728x90_English>().Find("div").Id);

            AdsCookie("N");
            Assert.Empty(Render<Adgebra_getthit_728x90_English>().FindAll("script"));
        }

        /// <summary>
        /// "xs" and "sm" pick the mobile fields, "md" the tablet fields and "lg" the desktop
        /// fields. The link is PagesAppURL, then ?ScreenGUID=, the size's GUID, and the escaped
        /// page URL as AdURL; the desktop case shows its ? and &amp; escaped so they stay inside
        /// AdURL.
        /// </summary>
        [Theory]
        [InlineData("xs", "m.png", "&PageURLMobileGUID=mg&AdURL=https%3A%2F%2Fad.test%2Fm")]
        [InlineData("sm", "m.png", "&PageURLMobileGUID=mg&AdURL=https%3A%2F%2Fad.test%2Fm")]
        [InlineData("md", "t.png", "&PageURLTabletGUID=tg&AdURL=https%3A%2F%2Fad.test%2Ft")]
        [InlineData("lg", "d.png", "&PageURLDesktopGUID=dg&AdURL=https%3A%2F%2Fad.test%2Fd%3Fa%3D1%26b%3D2")]
        public void AppRespAds_PicksTheImageBySize(string size, string image, string link)
        {
            var cut = RenderAppAd(size, new AdsURLsResourceModel
            {
                CanShowAds = true, ImageURLMobile = "m.png", ImageURLTablet = "t.png", ImageURLDesktop = "d.png",
                PageURLMobile = "https://ad.test/m", PageURLTablet = "https://ad.test/t", PageURLDesktop = "https://ad.test/d?a=1&b=2",
                PageURLMobileGUID = "mg", PageURLTabletGUID = "tg", PageURLDesktopGUID = "dg",
            });

            Assert.Equal(image, cut.Find("img").GetAttribute("src"));
            Assert.Equal("https://pages.test/?ScreenGUID=sg" + link, cut.Find("a").GetAttribute("href"));
            // The support link is AppURL followed by contactus.
            Assert.Equal("https://app.test/contactus", cut.Find("#ad-contact-support-2 a").GetAttribute("href"));
        }

        [Fact]
        public void AppRespAds_FallsBackToDesktop_AndRendersNothingWithoutAds()
        {
            // With no mobile image the desktop one is used. Re-rendering with CanShowAds false
            // removes it, and a null model renders no markup at all.
            var cut = RenderAppAd("xs", new AdsURLsResourceModel { CanShowAds = true, ImageURLDesktop = "d.png" });
            Assert.Equal("d.png", cut.Find("img").GetAttribute("src"));
            cut.Render(p => p.Add(c => c.AdsURLsResource, new AdsURLsResourceModel { CanShowAds = false, ImageURLDesktop = "d.png" }));
            Assert.Empty(cut.FindAll("img"));

            Assert.Empty(RenderAppAd("lg", null).Markup);
        }

        private IRenderedComponent<DisplayAppRespAds> RenderAppAd(string size, AdsURLsResourceModel ads) =>
            Render<DisplayAppRespAds>(p => p
                .Add(c => c.AdsURLsResource, ads)
                .Add(c => c.FormControlsSize, size)
                .Add(c => c.PagesAppURL, "https://pages.test/")
                .Add(c => c.AppURL, "https://app.test/")
                .Add(c => c.ScreenGUID, "sg"));

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void Checkbox_PassesTheNewStateToTheParent(bool isChecked, bool toggled)
        {
            bool? reported = null;
            var cut = Render<CheckboxComponent>(p => p
                .Add(c => c.IsChecked, isChecked)
                .Add(c => c.Id, "notify")
                .Add(c => c.Label, "Notify me")
                .Add(c => c.OnEventTriggered, (bool value) => reported = value));

            // The checked attribute follows IsChecked and the label's for points at Id. The
            // callback receives the new state, not the old one.
            Assert.Equal(isChecked, cut.Find("input").HasAttribute("checked"));
            Assert.Equal("notify", cut.Find("label").GetAttribute("for"));
            cut.Find("input").Input(toggled);

            Assert.Equal(toggled, reported);
        }

        [Theory]
        [InlineData("Vidgyor", "VidgyorAdScript")]
        [InlineData("VdoAi", "VdoAiAdScript")]
        [InlineData("Other", null)]
        public void EarnHitsByAdsTags_RendersTheProvidersScript(string provider, string scriptId)
        {
            var cut = Render<EarnHitsByAdsTags>(p => p.Add(c => c.AdProvider, provider));

            // Each known provider renders one script with its own id plus the placeholder div; an
            // unknown provider renders neither.
            Assert.Equal(scriptId, cut.FindAll("script").SingleOrDefault()?.Id);
            Assert.Equal(scriptId != null, cut.FindAll("#v-jalritor-v1").Any());
        }

        [Theory]
        [InlineData(typeof(VDO_AI_jalritor_v1_In_Content), "v-jalritor-v1")]
        [InlineData(typeof(VDO_AI_jalritor_v1_In_Floating), "v-jalritor")]
        [InlineData(typeof(VDO_AI_jalritor_v2_InMobile_Floating), "v-jalritor-v2")]
        public void Vdo_AsksForItsScript_AndRendersItsPlaceholder(Type component, string tag)
        {
            var cut = RenderOf(component);

            // Each of these asks renderFileDynamically once for a script whose path holds its tag,
            // and renders an element with that tag as its id.
            Assert.Equal(new object[] { "https://a.vdo.ai/core/" + tag + "/vdo.ai.js" }, Calls("sharedController.renderFileDynamically").Single());
            Assert.Single(cut.FindAll("#" + tag));
        }

        [Fact]
        public void Orquidea_LoadsItsTagAfterTheFirstRender()
        {
            var cut = Render<Orquidea_AI_728_90>();
            // The second render checks that the tag loads after the first render only, not on
            // every render.
            cut.Render();

            Assert.Equal(new object[] { "https://tags.orquideassp.com/tag/YOUR_TAG_ID" }, Calls("loadExternalJS").Single());
        }

        [Theory]
        [InlineData(typeof(SlvPush_jalritor_v1_In_Floating_Tools), "script#AVYOUR_FLOATING_TOOLS_TAG_ID")]
        [InlineData(typeof(SlvPush_jalritor_v1_In_Float_Fixed_EarnTag), "script#AVYOUR_EARN_TAG_ID")]
        [InlineData(typeof(SlvPush_jalritor_v1_TempAd), "div#gpt-passback script")]
        public void ScriptTagSlots_RenderTheirTag(Type component, string selector)
        {
            // Each of these renders its tag exactly once, found by the given selector.
            Assert.Single(RenderOf(component).FindAll(selector));
        }

        [Fact]
        public void WriteFollow_ShowsBothCards()
        {
            // Headings are trimmed because the markup's whitespace stays in TextContent.
            var headings = Render<EarnHitsByWriteFollow>().FindAll("h3").Select(h => h.TextContent.Trim()).ToList();

            Assert.Contains("Write About Us & Earn", headings);
            Assert.Contains("Follow Us & Earn", headings);
        }
    }
}
