/*
 * Shows an in-article AdSense unit when the ad service answers "Y". OnInitializedAsync stores a
 * fragment holding an adsbygoogle ins element with in-article fluid layout, followed by a script
 * that pushes an empty object onto window.adsbygoogle. BuildRenderTree wraps the fragment in a div
 * and renders the div empty until the fragment is set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BlazorWebApp.Core.CustomComponent
{
    public class DisplayNewInArticleAd : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // A new GUID key on every render makes the renderer treat the div as a new element
            // each time. It discards and recreates the div and its ad markup rather than patching
            // the old one.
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
            // Any answer other than exactly "Y", including null, leaves Ad null and renders only
            // the empty div.
            if (CanShowGoogleAds == "Y")
            {

                Ad = builder =>
                {

                    builder.OpenElement(0, "ins");
                    builder.AddMultipleAttributes(1, new List<KeyValuePair<string, object>>
                    {
                        new KeyValuePair<string, object>("class","adsbygoogle"),
                        new KeyValuePair<string, object>("style","display:block; text-align:center;"),
                        new KeyValuePair<string, object>("data-ad-layout","in-article"),
                        new KeyValuePair<string, object>("data-ad-format","fluid"),
                        new KeyValuePair<string, object>("data-ad-client","ca-pub-XXXXXXXXXXXXXXXX"),
                        new KeyValuePair<string, object>("data-ad-slot","IN_ARTICLE_AD_SLOT_ID"),
                    });
                    builder.CloseElement();

                    builder.OpenElement(2, "script");
                    // The || keeps a queue the ad library has already created and starts a plain
                    // array otherwise, so the push works whichever script loads first.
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
