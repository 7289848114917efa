/*
 * Places an external ad unit in two steps. BuildRenderTree renders a keyed wrapper holding a
 * placeholder div and an inline script fragment. OnInitializedAsync hands the unit's script URL to
 * the JavaScript function sharedController.renderFileDynamically.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class VDO_AI_jalritor_v1_In_Content : ComponentBase
    {
        protected RenderFragment? Ad { get; set; }
        protected string? CanShowGoogleAds { get; set; }

        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Ad is assigned before the await, so the render that runs while the interop call is
            // pending already contains the placeholder div and the script.
            Ad = builder =>
                {
                    builder.OpenElement(1, "script");
                    builder.AddContent(1, @"(function(v,d,o,ai){ai=d.createElement('script');ai.defer=true;ai.async=true;ai.src=v.location.protocol+o;d.head.appendChild(ai);});");
                    builder.CloseElement();
                };
            await _jsRuntime.InvokeVoidAsync("sharedController.renderFileDynamically", "https://a.vdo.ai/core/v-jalritor-v1/vdo.ai.js");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // A new key on each render forces the placeholder and the script to be rebuilt rather
            // than patched.
            builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                // The id "v-jalritor-v1" must match the tag name in the script URL path.
                builder.AddMarkupContent(1, "<div id=\"v-jalritor-v1\"></div>");
                builder.AddContent(2, Ad);
            }
            builder.CloseElement();
        }
    }
}
