/*
 * Defines a component whose render tree is empty, so rendering it outputs nothing.
 */
namespace BlazorWebApp.Core
{
    public class _Imports : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
    }
}
