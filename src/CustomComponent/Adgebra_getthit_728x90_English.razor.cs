/*
 * Renders a div whose id is a new GUID. Once the ad service answers "Y", it places an inline
 * script inside that div. The script builds a second script element that points at an external ad
 * loader, gives it a randomized id and fixed data attributes, and appends it to the same div.
 * BuildRenderTree renders an empty div until OnInitializedAsync has set Ad, and the render that
 * follows that task adds the script.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace BlazorWebApp.Core.CustomComponent
{
    public class Adgebra_getthit_728x90_English : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", Id);
            if (Ad != null)
            {
                __builder.AddContent(2, Ad);
            }
            __builder.CloseElement();
        }

        /// <summary>
        /// One GUID is created per component instance. It is used as the div id, as the data-divId
        /// attribute and in the script's getElementById call, so all three refer to the same
        /// element.
        /// </summary>
        protected string Id { get; set; } = Guid.NewGuid().ToString();
        protected RenderFragment? Ad { get; set; }
        protected string? CanShowGoogleAds { get; set; }

        #region Life-Cycle Methods
        protected async override Task OnInitializedAsync()
        {
            // Only the exact string "Y" enables the ad. Any other answer, including null, leaves
            // Ad null and the div empty.
            CanShowGoogleAds = await _ads_API_Client.CanShowGoogleAdsAsync();
            if (CanShowGoogleAds == "Y")
            {
                Ad = builder =>
                {
                    builder.OpenElement(0, "script");
                    builder.AddAttribute(0, "data-cfasync", "false");
                    // Inside a frame, the script takes the page address from the referrer. If the
                    // referrer is empty, it uses the parent's location instead. The id suffix
                    // joins a random whole number from 1 to 500 with the current time in
                    // milliseconds.
                    builder.AddContent(1, "var domain = (window.location != window.parent.location) ? document.referrer: document.location.href;" +
        "if(domain==''){domain = (window.location != window.parent.location) ? window.parent.location: document.location.href;}" +
        "var scpt=document.createElement('script');" +
        "var GetAttribute = 'afpftpPixel_'+(Math.floor((Math.random() * 500) + 1))+'_'+Date.now() ;" +
        "scpt.src='//adgebra.co.in/afpf/GetAfpftpJs?parentAttribute='+GetAttribute;" +
        "scpt.id=GetAttribute;" +
        "scpt.setAttribute('data-pubid','PUBLISHER_ID');" +
        "scpt.setAttribute('data-slotId','1');" +
        "scpt.setAttribute('data-templateId','6422');" +
        "scpt.setAttribute('data-accessMode','0');" +
        "scpt.setAttribute('data-domain','portal.example');" +
        "scpt.setAttribute('data-divId','" + Id + "');" +
        "document.getElementById('" + Id + "').appendChild(scpt);");
                    builder.CloseElement();
                };
            }
        }

        #endregion Life-Cycle Methods
        #region Dependency Injection
        [Inject]
        private Ads_API_Client _ads_API_Client { get; set; }

        [Inject] private IJSRuntime _jsRuntime { get; set; }
        #endregion Dependency Injection
    }
}
