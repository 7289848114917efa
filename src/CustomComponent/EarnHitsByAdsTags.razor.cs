/*
 * Renders an external ad script chosen by the AdProvider parameter. The Ads getter builds a script
 * fragment for each known provider and returns the one that matches AdProvider. OnInitializedAsync
 * copies that result into Ad once. BuildRenderTree then renders a placeholder div plus the script
 * inside a keyed wrapper div when Ad is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Web;

namespace BlazorWebApp.Core.CustomComponent
{
    public class EarnHitsByAdsTags : ComponentBase
    {
        [Parameter]
        public string AdProvider { get; set; }

        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        protected RenderFragment Ads
        {
            get
            {
                RenderFragment vidgyorAdsTag = builder =>
                {
                    // Add your script element here
                    builder.OpenElement(0, "script");
                    builder.AddAttribute(0, "type", "text/javascript");
                    builder.AddAttribute(0, "id", "VidgyorAdScript");
                    builder.AddAttribute(0, "src", "Vidgyor ad script source");
                    builder.CloseElement();
                 };

                RenderFragment vdoAiAdsTag = builder =>
                {
                    // Add your script element here
                    builder.OpenElement(0, "script");
                    builder.AddAttribute(0, "type", "text/javascript");
                    builder.AddAttribute(0, "id", "VdoAiAdScript");
                    builder.AddAttribute(0, "src", "VdoAi ad script source");
                    builder.CloseElement();
                };

                // Matching is exact and case-sensitive: "Vidgyor" and "VdoAi" pick their fragment,
                // while any other value, null included, falls to the discard arm and gives null.
                return AdProvider switch
                {
                    "Vidgyor" => vidgyorAdsTag,
                    "VdoAi" => vdoAiAdsTag,
                    _ => null
                };
            }
        }

        /// <summary>
        /// Set from Ads when the component initializes. While it is null, as for an unknown
        /// provider, only the empty keyed div is rendered.
        /// </summary>
        protected RenderFragment? Ad { get; set; }


        protected override async Task OnInitializedAsync()
        {
            // This runs once per component instance, so a later change to AdProvider does not
            // change which script is rendered.
            Ad = Ads;
            await Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // A new key on each render makes the diff replace the wrapper and its script instead
            // of updating them in place.
            builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                builder.AddMarkupContent(1, "<div id=\"v-jalritor-v1\"></div>");
                builder.AddContent(2, Ad);
            }
            builder.CloseElement();
        }
    }
}
