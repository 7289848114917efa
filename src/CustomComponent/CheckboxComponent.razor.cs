/*
 * Renders a switch-styled checkbox: a wrapping div, an input that carries the checked attribute
 * only while IsChecked is true, and an optional label tied to the input through Id. Each input
 * event reads the new state from the event args, stores it in IsChecked and passes it to the
 * parent through OnEventTriggered.
 */
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace BlazorWebApp.Core.CustomComponent
{
    public class CheckboxComponent : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "form-check form-switch " + DivClass);
            // The two branches differ only in the checked attribute. Because they use distinct
            // sequence numbers, the renderer replaces the input element instead of patching it
            // when IsChecked flips.
            if (IsChecked)
            {
                __builder.OpenElement(2, "input");
                __builder.AddAttribute(3, "class", "form-check-input");
                __builder.AddAttribute(4, "id", Id);
                __builder.AddAttribute(5, "type", "checkbox");
                __builder.AddAttribute(6, "checked");
                __builder.AddAttribute(7, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleCheckbox));
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(8, "input");
                __builder.AddAttribute(9, "class", "form-check-input");
                __builder.AddAttribute(10, "id", Id);
                __builder.AddAttribute(11, "type", "checkbox");
                __builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleCheckbox));
                __builder.CloseElement();
            }
            // The label is left out when Label is null or empty, so the input renders on its own.
            if (!string.IsNullOrEmpty(Label))
            {
                __builder.OpenElement(13, "label");
                __builder.AddAttribute(14, "class", "form-check-label");
                __builder.AddAttribute(15, "for", Id);
                __builder.AddContent(16, Label);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        [Parameter] public EventCallback<bool> OnEventTriggered { get; set; }
        [Parameter] public bool IsChecked { get; set; }
        [Parameter] public string Label { get; set; } = null!;
        /// <summary>
        /// Id is both the input's id and the label's for attribute. It needs to be unique on the
        /// page for the label to target this input.
        /// </summary>
        [Parameter] public string Id { get; set; } = null!;
        private async Task ToggleCheckbox(ChangeEventArgs e)
        {
            // IsChecked is set before the callback runs, so this component's next render shows the
            // new state. A value the parent passes in again replaces it.
            IsChecked = (bool)e.Value;
            await OnEventTriggered.InvokeAsync(IsChecked);
        }

        /// <summary>
        /// DivClass is appended after the fixed classes with a space. The empty default leaves a
        /// trailing space in the class list.
        /// </summary>
        [Parameter] public string DivClass { get; set; } = "";
    }
}
