/*
 * Shows a fixed 250 by 600 pixel ad slot only when the ads API client allows it.
 * OnInitializedAsync asks the client once, and only the exact answer "Y" assigns Ad.
 * BuildRenderTree wraps Ad in a div, or renders the div empty while Ad is null, including the
 * first render while the call is pending.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class DisplayVerticalResponsiveAdsFixed : ComponentBase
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
                // The ins element holds the slot attributes, and the script after it pushes an
                // empty object onto window.adsbygoogle, creating that array if it does not exist
                // yet.
                Ad = builder =>
                {
                    builder.OpenElement(0, "ins");
                    builder.AddMultipleAttributes(1, new List<KeyValuePair<string, object>>
                    {
                      new KeyValuePair<string, object>("class", "adsbygoogle"),
                      new KeyValuePair<string, object>("style", "display:inline-block;width:250px;height:600px"),
                      new KeyValuePair<string, object>("data-ad-client", "ca-pub-YOUR_PUBLISHER_ID"),
                      new KeyValuePair<string, object>("data-ad-slot", "YOUR_VERTICAL_AD_SLOT_ID")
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
            // A new key on every render makes the diff treat the div as a new element, so it and
            // the ad markup are rebuilt instead of patched in place.
            builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                builder.AddContent(1, Ad);
            }
            builder.CloseElement();
        }
    }
}
