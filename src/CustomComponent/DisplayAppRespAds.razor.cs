/*
 * Picks one image ad for the current screen size from an AdsURLsResourceModel and renders it as a
 * link that opens in a new tab, followed by a contact link built from AppURL. FormControlsSize
 * "xs" or "sm" selects the mobile image and "md" the tablet image. Any other size falls to the
 * desktop image, and so does a size whose own image is empty. Every render recomputes url and
 * imageurl, so these fields hold only the latest choice. Nothing renders while AdsURLsResource is
 * null.
 */
using CalreRio.GettHit.ResourceModel.Ads;
using Microsoft.AspNetCore.Components;
using System.Net;

namespace BlazorWebApp.Core.CustomComponent
{
    public class DisplayAppRespAds : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (AdsURLsResource != null)
            {
                if (AdsURLsResource.CanShowAds && !string.IsNullOrEmpty(AdsURLsResource.ImageURLMobile) && (FormControlsSize == "xs" || FormControlsSize == "sm"))
                {
                    // The link goes through PagesAppURL with the screen and device GUIDs and the
                    // target URL, which is URL-encoded so that its own query stays in AdURL.
                    url = PagesAppURL + "?ScreenGUID=" + ScreenGUID + "&PageURLMobileGUID=" + AdsURLsResource.PageURLMobileGUID + "&AdURL=" + WebUtility.UrlEncode(AdsURLsResource.PageURLMobile);
                    imageurl = AdsURLsResource.ImageURLMobile;
                }
                else if (AdsURLsResource.CanShowAds && !string.IsNullOrEmpty(AdsURLsResource.ImageURLTablet) && FormControlsSize == "md")
                {
                    // Example: with FormControlsSize "md" and a tablet page of "p?a=1&b=2", AdURL
                    // becomes "p%3Fa%3D1%26b%3D2". If the tablet image is empty, control goes on
                    // to the desktop branch instead.
                    url = PagesAppURL + "?ScreenGUID=" + ScreenGUID + "&PageURLTabletGUID=" + AdsURLsResource.PageURLTabletGUID + "&AdURL=" + WebUtility.UrlEncode(AdsURLsResource.PageURLTablet);
                    imageurl = AdsURLsResource.ImageURLTablet;
                }
                else if (AdsURLsResource.CanShowAds && !string.IsNullOrEmpty(AdsURLsResource.ImageURLDesktop))
                {
                    url = PagesAppURL + "?ScreenGUID=" + ScreenGUID + "&PageURLDesktopGUID=" + AdsURLsResource.PageURLDesktopGUID + "&AdURL=" + WebUtility.UrlEncode(AdsURLsResource.PageURLDesktop);
                    imageurl = AdsURLsResource.ImageURLDesktop;
                }
                else
                {
                    // Both fields are cleared here because they persist between renders. Without
                    // this, an earlier ad would keep showing after CanShowAds becomes false.
                    url = string.Empty;
                    imageurl = string.Empty;
                }
                // The link renders only when a branch matched. The contact block renders always.
                if (!string.IsNullOrEmpty(imageurl))
                {
                    __builder.OpenElement(0, "a");
                    __builder.AddAttribute(1, "target", "_blank");
                    __builder.AddAttribute(2, "href", url);
                    __builder.OpenElement(3, "img");
                    __builder.AddAttribute(4, "src", imageurl);
                    __builder.AddAttribute(5, "class", "img-fluid");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "col-12 text-center");
                __builder.AddAttribute(8, "id", "ad-contact-support-2");
                __builder.OpenElement(9, "a");
                __builder.AddAttribute(10, "class", "anchor-hover font-size-9px");
                __builder.AddAttribute(11, "target", "_blank");
                // AppURL is joined directly to "contactus". For example, "/site/" gives
                // "/site/contactus", while "/site" gives "/sitecontactus".
                __builder.AddAttribute(12, "href", string.Format(AppURL + "contactus"));
                __builder.AddMarkupContent(13, "\r\n            Contact us to show your ads here\r\n        ");
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        #region Properties
        protected RenderFragment? Ad { get; set; }
        protected string url = string.Empty;
        protected string imageurl = string.Empty;
        [Parameter] public AdsURLsResourceModel AdsURLsResource { get; set; } = null!;
        [Parameter] public string AppURL { get; set; } = null!;
        [Parameter] public string ScreenGUID { get; set; } = null!;
        [Parameter] public string PagesAppURL { get; set; } = null!;
        /// <summary>
        /// This is compared with the literal strings "xs", "sm" and "md", and the comparison is
        /// case-sensitive.
        /// </summary>
        [Parameter] public string FormControlsSize { get; set; } = null!;
        #endregion Properties

        protected override void OnInitialized()
        {

        }
    }
}
