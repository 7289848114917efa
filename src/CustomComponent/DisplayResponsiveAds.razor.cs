/*
 * Shows a responsive AdSense unit with auto format and full-width responsiveness when the ad
 * service answers "Y". The fragment built in OnInitializedAsync holds the ins element and a script
 * that pushes onto window.adsbygoogle. BuildRenderTree places the fragment in a div and leaves the
 * div empty until it is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BlazorWebApp.Core.CustomComponent
{
    public class DisplayResponsiveAds : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // The key is a fresh GUID on every render, so the renderer replaces the div and the ad
            // markup inside it each time instead of updating them in place.
            __builder.SetKey(Guid.NewGuid());
            if (Ad != null)
            {
                __builder.AddContent(1, Ad);
            }
            __builder.CloseElement();
        }

        #region Properties

        protected RenderFragment? Ad { get; set; }
        protected string? CanShowGoogleAds { get; set; }
        #endregion Properties

        #region Life-Cycle Methods

        protected async override Task OnInitializedAsync()
        {

            CanShowGoogleAds = await _ads_API_Client.CanShowGoogleAdsAsync();
            // The answer must equal "Y" exactly. Null or any other text keeps Ad null, so no ins
            // element or script is produced.
            if (CanShowGoogleAds == "Y")
            {

                Ad = builder =>
                {

                    builder.OpenElement(0, "ins");
                    builder.AddMultipleAttributes(1, new List<KeyValuePair<string, object>>
                    {
                        new KeyValuePair<string, object>("class","adsbygoogle"),
                        new KeyValuePair<string, object>("style","display:block"),
                        new KeyValuePair<string, object>("data-ad-client","ca-pub-XXXXXXXXXXXXXXXX"),
                        new KeyValuePair<string, object>("data-ad-slot","RESPONSIVE_AD_SLOT_ID"),
                        new KeyValuePair<string, object>("data-ad-format","auto"),
                        new KeyValuePair<string, object>("data-full-width-responsive","true"),
                    });
                    builder.CloseElement();

                    builder.OpenElement(2, "script");
                    // The script creates window.adsbygoogle as an array if it is missing, and
                    // otherwise reuses the existing one before pushing an empty object.
                    builder.AddContent(3, "(adsbygoogle = window.adsbygoogle || []).push({});");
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
