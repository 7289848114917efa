/*
 * Renders a fluid in-feed ad unit when the ads API client allows it. OnInitializedAsync awaits the
 * client's answer and assigns Ad only for the exact string "Y". Any other answer, null included,
 * leaves Ad null, so BuildRenderTree emits just an empty keyed div. It does the same on the first
 * render, while the API call is still pending.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class NewInFeedAds : ComponentBase
    {
        protected RenderFragment? Ad { get; set; }
        protected string? CanShowGoogleAds { get; set; }

        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            CanShowGoogleAds = await _ads_API_Client.CanShowGoogleAdsAsync();

            // create the ads render section if the ads is allowed
            if (CanShowGoogleAds == "Y")
            {
                Ad = builder =>
                {
                    builder.OpenElement(0, "ins");
                    // Unlike the fixed-size unit, the style only sets display:block, with no width
                    // or height. The fluid format and the layout key string are passed through as
                    // given.
                    builder.AddMultipleAttributes(1, new List<KeyValuePair<string, object>>
                    {
                      new KeyValuePair<string, object>("class", "adsbygoogle"),
                      new KeyValuePair<string, object>("style", "display:block"),
                      new KeyValuePair<string, object>("data-ad-format", "fluid"),
                      new KeyValuePair<string, object>("data-ad-layout-key", "-gw-3+1f-3d+2z"),
                      new KeyValuePair<string, object>("data-ad-client", "ca-pub-YOUR_PUBLISHER_ID"),
                      new KeyValuePair<string, object>("data-ad-slot", "YOUR_IN_FEED_AD_SLOT_ID")
                    });
                    builder.CloseElement();

                    builder.OpenElement(2, "script");
                    builder.AddContent(3, @"(adsbygoogle = window.adsbygoogle || []).push({});");
                    builder.CloseElement();
                };
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // A new key on each render forces the div and the ad markup to be rebuilt rather than
            // patched.
            builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                builder.AddContent(1, Ad);
            }
            builder.CloseElement();
        }
    }
}
