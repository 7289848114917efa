/*
 * Renders a raw HTML block made of a div and an inline script. The script queues a googletag setup
 * that defines a slot with several sizes in that div, enables services, sets a page_url value and
 * displays the slot.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class SlvPush_jalritor_v1_TempAd : ComponentBase
    {
        protected RenderFragment Ad { get; set; }

        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }


        protected override async Task OnInitializedAsync()
        {
            // OnInitializedAsync contains no await, so Ad is assigned synchronously and is already
            // set when the first render runs.
            Ad = builder =>
            {
                // The element id passed to defineSlot and to display must match this div's id,
                // gpt-passback, or the slot has no element to fill.
                builder.AddMarkupContent(0, @"<div id=""gpt-passback"">
                <script>
                    window.googletag = window.googletag || {cmd: []};
                    googletag.cmd.push(function() {
                        googletag.defineSlot('/YOUR_NETWORK_CODE/YOUR_AD_UNIT', [[728, 90], [300, 250], [300, 600], [320, 50], [970, 250], [120, 600], [320, 100], [320, 480]], 'gpt-passback').addService(googletag.pubads());
                        googletag.enableServices();
                        googletag.pubads().set('page_url', 'https://www.jalritor.com/');
                        googletag.display('gpt-passback');
                    });
                </script>
            </div>");
            };
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Ad);
        }
    }
}
