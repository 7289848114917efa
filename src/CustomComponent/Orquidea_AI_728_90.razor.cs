/*
 * Calls the JavaScript function loadExternalJS with a fixed tag URL only after the first render,
 * so later re-renders do not request it again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace BlazorWebApp.Core.CustomComponent
{
    public class Orquidea_AI_728_90 : ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("loadExternalJS", "https://tags.orquideassp.com/tag/YOUR_TAG_ID");
            }
        }
    }
}
