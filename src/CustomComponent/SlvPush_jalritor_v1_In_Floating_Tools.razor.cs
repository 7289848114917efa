/*
 * Emits a single script element whose src is a fixed ad server tag URL, with no wrapper element
 * and no condition, so every render outputs the same tag.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class SlvPush_jalritor_v1_In_Floating_Tools : ComponentBase
    {
        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new RenderFragment delegate
        /// that writes the same script element.
        /// </summary>
        private RenderFragment Ads => new RenderFragment(builder =>
        {
            // Add your script element here
            builder.OpenElement(0, "script");
            builder.AddAttribute(0, "type", "text/javascript");
            builder.AddAttribute(0, "id", "AVYOUR_FLOATING_TOOLS_TAG_ID");
            builder.AddAttribute(0, "src", "https://tg1.aniview.com/api/adserver/spt?AV_TAGID=YOUR_FLOATING_TOOLS_TAG_ID&AV_PUBLISHERID=YOUR_ANIVIEW_PUBLISHER_ID");
            builder.CloseElement();
        });

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Ads);
        }
    }
}
