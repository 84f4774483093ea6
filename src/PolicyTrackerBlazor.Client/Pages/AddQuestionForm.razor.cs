/*
 * Renders a one-field form for a question's text. On a valid submit it hands the filled
 * BacklogQuestion to the parent through OnAddQuestion, then swaps in a blank object for the next
 * entry. The render tree is built by hand: an EditForm bound to NewQuestion wraps an InputText
 * with two-way binding and a submit button.
 */
using System;
using System.Threading.Tasks;
using System.Linq.Expressions;
using PolicyTrackerBlazor.Client.Shared;
using Microsoft.AspNetCore.Authorization;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ZenvotraApi.Shared.Planning;
using ZenvotraApi.Shared;

using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{

    [Authorize(Roles = "Employee")]
    public class AddQuestionForm : ComponentBase
    {
        [Parameter] public EventCallback<BacklogQuestion> OnAddQuestion { get; set; }

        private BacklogQuestion NewQuestion { get; set; } = new BacklogQuestion();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", NewQuestion);
            // OnValidSubmit fires only after the EditForm's validation passes, so SubmitQuestion
            // runs only for a form the EditContext accepts.
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitQuestion));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenElement(4, "div");
                formBuilder.AddAttribute(5, "class", "input-group");

                formBuilder.OpenComponent<InputText>(6);
                formBuilder.AddAttribute(7, "id", "questionText");
                formBuilder.AddAttribute(8, "class", "form-control");
                formBuilder.AddAttribute(9, "Value", NewQuestion.QuestionText);
                // Value, ValueChanged and ValueExpression together make the two-way binding: each
                // change is written back into NewQuestion, and InputText needs ValueExpression to
                // know which field it edits.
                formBuilder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => NewQuestion.QuestionText = value));
                formBuilder.AddAttribute(11, "ValueExpression", (Expression<Func<string>>)(() => NewQuestion.QuestionText));
                formBuilder.CloseComponent();

                formBuilder.AddMarkupContent(12, "<button type=\"submit\" class=\"btn btn-outline-primary\">Submit Question</button>");
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        private async Task SubmitQuestion()
        {
            await OnAddQuestion.InvokeAsync(NewQuestion);
            // A new object is assigned rather than the old one being cleared, so the instance
            // already handed to the parent keeps the submitted text.
            NewQuestion = new BacklogQuestion(); // Reset the form
        }

    }
}
