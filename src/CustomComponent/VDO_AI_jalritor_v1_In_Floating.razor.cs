using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    /// <summary>
    /// Floating vdo.ai unit. It uses the "v-jalritor" tag and works the same way as the in-content
    /// variant.
    /// </summary>
    public class VDO_AI_jalritor_v1_In_Floating : ComponentBase
    {
        protected RenderFragment? Ad { get; set; }
        protected string? CanShowGoogleAds { get; set; }

        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Ad = builder =>
                {
                    builder.OpenElement(1, "script");
                    // This IIFE is declared but never called. The script is loaded by the interop
                    // call that follows.
                    builder.AddContent(1, @"(function(v,d,o,ai){ai=d.createElement('script');ai.defer=true;ai.async=true;ai.src=v.location.protocol+o;d.head.appendChild(ai);});");
                    builder.CloseElement();
                };
            // The URL segment "v-jalritor" must match the placeholder div id rendered below.
            await _jsRuntime.InvokeVoidAsync("sharedController.renderFileDynamically", "https://a.vdo.ai/core/v-jalritor/vdo.ai.js");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                // The script locates its mount point by this id, so changing it detaches the ad.
                builder.AddMarkupContent(1, "<div id=\"v-jalritor\"></div>");
                builder.AddContent(2, Ad);
            }
            builder.CloseElement();
        }
    }
}
