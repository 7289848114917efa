/*
 * Renders a demo page with one titled section per library component. The two type arrays hold the
 * components that take no parameters, and a loop renders them by type. The house-ad, provider-tag,
 * checkbox and write-and-follow components come after, each with its parameters set by name. The
 * checkbox writes its new state back into _notify, and the page's own paragraph shows that field,
 * so a click round-trips through App's state.
 */
using BlazorWebApp.Core.CustomComponent;
using CalreRio.GettHit.ResourceModel.Ads;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorWebApp.Example
{
    /// <summary>
    /// The example's root component: each of the library's components once, each under a heading.
    /// </summary>
    public class App : ComponentBase
    {
        /// <summary>
        /// Components that take no parameters and are rendered by type; ComponentTests lists the
        /// same seven as theory data.
        /// </summary>
        private static readonly Type[] AdSenseSlots =
        {
            typeof(DisplayNewInArticleAd), typeof(DisplayResponsiveAds), typeof(DisplayResponsiveAds1), typeof(DisplayResponsiveAds2),
            typeof(DisplayVerticalResponsiveAds), typeof(DisplayVerticalResponsiveAdsFixed), typeof(NewInFeedAds),
        };

        private static readonly Type[] ScriptTagSlots =
        {
            typeof(Adgebra_getthit_728x90_English), typeof(SlvPush_jalritor_v1_In_Floating_Tools), typeof(SlvPush_jalritor_v1_In_Float_Fixed_EarnTag),
            typeof(SlvPush_jalritor_v1_TempAd), typeof(VDO_AI_jalritor_v1_In_Content), typeof(VDO_AI_jalritor_v1_In_Floating),
            typeof(VDO_AI_jalritor_v2_InMobile_Floating), typeof(Orquidea_AI_728_90),
        };

        /// <summary>
        /// Passed whole to DisplayAppRespAds, which picks the image and page fields for the current
        /// size; CanShowAds must be true or the component draws no image.
        /// </summary>
        private readonly AdsURLsResourceModel _houseAd = new AdsURLsResourceModel
        {
            CanShowAds = true,
            ImageURLMobile = "img/ad-mobile.svg",
            ImageURLTablet = "img/ad-tablet.svg",
            ImageURLDesktop = "img/ad-desktop.svg",
            PageURLMobile = "https://ads.example/mobile",
            PageURLTablet = "https://ads.example/tablet",
            PageURLDesktop = "https://ads.example/desktop",
            PageURLMobileGUID = "mobile-guid",
            PageURLTabletGUID = "tablet-guid",
            PageURLDesktopGUID = "desktop-guid",
        };

        /// <summary>
        /// Checkbox state owned by App: the checkbox receives it as IsChecked and writes it back
        /// through OnEventTriggered.
        /// </summary>
        private bool _notify;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Concat keeps declaration order, so the AdSense slots come before the script-tag
            // slots. All the listed type names differ, so they also serve as section keys.
            foreach (var slot in AdSenseSlots.Concat(ScriptTagSlots))
            {
                Section(builder, slot.Name, inner =>
                {
                    inner.OpenComponent(0, slot);
                    inner.CloseComponent();
                });
            }

            Section(builder, nameof(DisplayAppRespAds), inner =>
            {
                inner.OpenComponent<DisplayAppRespAds>(0);
                // Parameter names come from nameof, so renaming a property on the component breaks
                // the build here instead of failing at render time.
                inner.AddComponentParameter(1, nameof(DisplayAppRespAds.AdsURLsResource), _houseAd);
                // With "lg" the component shows the desktop image and link; the tests map "xs" and
                // "sm" to the mobile fields and "md" to the tablet ones.
                inner.AddComponentParameter(2, nameof(DisplayAppRespAds.FormControlsSize), "lg");
                inner.AddComponentParameter(3, nameof(DisplayAppRespAds.PagesAppURL), "ads/click");
                inner.AddComponentParameter(4, nameof(DisplayAppRespAds.AppURL), "");
                inner.AddComponentParameter(5, nameof(DisplayAppRespAds.ScreenGUID), "example-screen");
                inner.CloseComponent();
            });

            Section(builder, nameof(EarnHitsByAdsTags), inner =>
            {
                inner.OpenComponent<EarnHitsByAdsTags>(0);
                inner.AddComponentParameter(1, nameof(EarnHitsByAdsTags.AdProvider), "VdoAi");
                inner.CloseComponent();
            });

            Section(builder, nameof(CheckboxComponent), inner =>
            {
                inner.OpenComponent<CheckboxComponent>(0);
                inner.AddComponentParameter(1, nameof(CheckboxComponent.Id), "notify");
                inner.AddComponentParameter(2, nameof(CheckboxComponent.Label), "Notify me");
                inner.AddComponentParameter(3, nameof(CheckboxComponent.IsChecked), _notify);
                // The callback is created with App as its receiver, so invoking it re-renders App,
                // and the paragraph below then shows the new value.
                inner.AddComponentParameter(4, nameof(CheckboxComponent.OnEventTriggered), EventCallback.Factory.Create<bool>(this, value => _notify = value));
                inner.CloseComponent();
                inner.OpenElement(5, "p");
                inner.AddAttribute(6, "id", "notify-state");
                inner.AddContent(7, _notify ? "Checkbox is on" : "Checkbox is off");
                inner.CloseElement();
            });

            Section(builder, nameof(EarnHitsByWriteFollow), inner =>
            {
                inner.OpenComponent<EarnHitsByWriteFollow>(0);
                inner.CloseComponent();
            });
        }

        /// <summary>
        /// Wraps a fragment in a section with an h2 title. SetKey must follow the OpenElement it
        /// keys. Keying by title lets the diff match each section to its own component, even though
        /// every call uses the same sequence numbers.
        /// </summary>
        private static void Section(RenderTreeBuilder builder, string title, RenderFragment content)
        {
            builder.OpenElement(0, "section");
            builder.SetKey(title);
            builder.OpenElement(1, "h2");
            builder.AddContent(2, title);
            builder.CloseElement();
            builder.AddContent(3, content);
            builder.CloseElement();
        }
    }
}
