/*
 * Places the v2 tag of the same external ad unit. OnInitializedAsync assigns the inline script
 * fragment, then passes the v2 script URL to sharedController.renderFileDynamically.
 * BuildRenderTree wraps the placeholder div and that fragment in a div with a fresh key.
 */
using BlazorWebApp.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class VDO_AI_jalritor_v2_InMobile_Floating : ComponentBase
    {
        protected RenderFragment? Ad { get; set; }
        protected string? CanShowGoogleAds { get; set; }

        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Ad is set before the await, so the render that runs while the interop call is
            // pending already includes the placeholder.
            Ad = builder =>
                {
                    builder.OpenElement(1, "script");
                    builder.AddContent(1, @"(function(v,d,o,ai){ai=d.createElement('script');ai.defer=true;ai.async=true;ai.src=v.location.protocol+o;d.head.appendChild(ai);});");
                    builder.CloseElement();
                };

            await _jsRuntime.InvokeVoidAsync("sharedController.renderFileDynamically", "https://a.vdo.ai/core/v-jalritor-v2/vdo.ai.js");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // A new key on each render makes the diff rebuild the wrapper and its content instead
            // of updating them.
            builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                // The div id "v-jalritor-v2" must equal the path segment in the script URL above.
                builder.AddMarkupContent(1, "<div id=\"v-jalritor-v2\"></div>");
                builder.AddContent(2, Ad);
            }
            builder.CloseElement();
        }
    }
}
