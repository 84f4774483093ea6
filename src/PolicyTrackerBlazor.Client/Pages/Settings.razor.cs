/*
 * Renders the push-notification subscription page: a heading, two initially hidden status blocks,
 * and an EditForm bound to SubscriptionModelToSave, which comes from SettingsBase. The form runs
 * data-annotation validation over three hidden text inputs holding the subscription's Endpoint,
 * P256dh and auth values, and calls HandleValidSubmit only when validation passes. Each hidden
 * input writes its value back into the model through a ValueChanged callback.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using PolicyTrackerBlazor.Shared;

namespace PolicyTrackerBlazor.Client.Pages;
[Authorize(Roles = "Employee")]
[Route("/Settings")]
public class Settings : SettingsBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h1>Subscribe to Push Notifications</h1>\r\n");
        builder.AddMarkupContent(1, "<div id=\"GiveAccess\" style=\"display:none;\">\r\n    Give access to making notifications:\r\n    <button class=\"btn btn-primary\" id=\"PromptForAccessBtn\">Prompt</button></div>\r\n");
        builder.AddMarkupContent(2, "<div id=\"NoSupport\" style=\"display:none;\">\r\n    Your browser does not support Push Notifications or you have blocked notifications\r\n</div>\r\n");

        builder.OpenComponent<EditForm>(3);
        builder.AddComponentParameter(4, "id", "form");
        builder.AddComponentParameter(5, "Model", SubscriptionModelToSave);
        builder.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // The ChildContent lambda ignores the EditContext and returns BuildFormContent as the
        // form's body, so the fields read the model directly rather than going through the
        // context.
        builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(8);
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n\r\n    ");

        // Each AddHiddenInput call uses six sequence numbers, from its start to start plus five.
        // This call takes 10 to 15, which is why the next markup uses 16, and the following calls
        // start at 17 and 24.
        AddHiddenInput(builder, 10, "Endpoint", SubscriptionModelToSave.Endpoint,
            value => SubscriptionModelToSave.Endpoint = value,
            () => SubscriptionModelToSave.Endpoint);
        builder.AddMarkupContent(16, "\r\n    ");

        AddHiddenInput(builder, 17, "P256dh", SubscriptionModelToSave.P256dh,
            value => SubscriptionModelToSave.P256dh = value,
            () => SubscriptionModelToSave.P256dh);
        builder.AddMarkupContent(23, "\r\n    ");

        AddHiddenInput(builder, 24, "auth", SubscriptionModelToSave.Auth,
            value => SubscriptionModelToSave.Auth = value,
            () => SubscriptionModelToSave.Auth);
        builder.AddMarkupContent(30, "\r\n\r\n    ");

        builder.AddMarkupContent(31, "<button class=\"btn btn-primary\" type=\"submit\">Subscribe</button>");
    }

    /// <summary>
    /// The id and type entries are passed to InputText as extra attributes and end up on the
    /// rendered input element. ValueExpression tells the form which model field the input belongs
    /// to, so validation messages can be matched to it.
    /// </summary>
    private void AddHiddenInput(RenderTreeBuilder builder, int sequence, string id, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenComponent<InputText>(sequence);
        builder.AddComponentParameter(sequence + 1, "id", id);
        builder.AddComponentParameter(sequence + 2, "type", "hidden");
        builder.AddComponentParameter(sequence + 3, "Value", value);
        builder.AddComponentParameter(sequence + 4, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddComponentParameter(sequence + 5, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }
}
