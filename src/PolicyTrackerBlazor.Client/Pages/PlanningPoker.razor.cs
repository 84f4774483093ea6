/*
 * Renders the planning-poker board for Employee-role users, reached either bare or with backlog
 * and question GUIDs in the route. All data and handlers come from PlanningPokerBase. This class
 * only lays out a Bootstrap grid, wires the inherited Backlog, sprint list and comment state into
 * child components, and passes the base's methods back as callbacks. Rendering has three exclusive
 * outcomes, chosen in order: a loading placeholder, a completion message when the backlog has no
 * GUID, or the full board.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Planning;

namespace PolicyTrackerBlazor.Client.Pages;

[Authorize(Roles = "Employee")]
[Route("/Poker")]
[Route("/Poker/{BacklogGuid:guid}/{BacklogQuestionGuid:guid}")]
public class PlanningPoker:PlanningPokerBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Checked first so that no Backlog member is read while loading; the early return makes
        // the placeholder the whole render.
        if (DataIsLoading)
        {
            builder.AddMarkupContent(64, "<div>Loading...</div>");
            return;
        }

        // An empty BacklogGuid means there is no backlog to show, so a heading and image replace
        // the board and none of the child components below are built.
        if (Backlog.BacklogGuid == Guid.Empty)
        {
            builder.AddMarkupContent(0, "<h1>We did it!</h1>\r\n        ");
            builder.AddMarkupContent(1, "<div class=\"row\"><div class=\"col-12\"><img class=\"rounded mx-auto d-block\" src=\"https://cdn.example/pokemon-cheer.gif\"></div></div>");
            return;
        }

        // Sequence numbers are fixed literals tied to source position so the renderer's diff can
        // match frames between renders. An EventCallback created with this as receiver re-renders
        // the page after NextBacklog completes.
        builder.OpenComponent<BacklogDetails>(2);
        builder.AddComponentParameter(3, "Backlog", Backlog);
        builder.AddComponentParameter(4, "NextBacklog", EventCallback.Factory.Create(this, NextBacklog));
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n        ");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-10");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-8");
        // The Scenario and Goal cards are each emitted only when their text is non-empty, so the
        // col-8 column can end up with no content.
        if (!string.IsNullOrEmpty(Backlog.Scenario))
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card mb-3");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "card-body");
            builder.AddMarkupContent(18, "<h5 class=\"card-title text-start\">Scenario</h5>\r\n                                    ");
            builder.OpenElement(19, "p");
            builder.AddAttribute(20, "class", "card-text");
            // Wrapping in MarkupString makes Scenario render as HTML rather than escaped text;
            // Goal below is handled the same way.
            builder.AddContent(21, new MarkupString(Backlog.Scenario));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        if (!string.IsNullOrEmpty(Backlog.Goal))
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "card mb-3");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "card-body");
            builder.AddMarkupContent(26, "<h5 class=\"card-title text-start\">Goal</h5>\r\n                                    ");
            builder.OpenElement(27, "p");
            builder.AddAttribute(28, "class", "card-text");
            builder.AddContent(29, new MarkupString(Backlog.Goal));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(30, "\r\n                    ");

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "col-4");
        builder.OpenComponent<TaskList>(33);
        builder.AddComponentParameter(34, "Tasks", Backlog.Tasks);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(35, "\r\n                ");

        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "row");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-6");
        builder.OpenComponent<EstimationCards>(40);
        builder.AddComponentParameter(41, "CardGuid", CurrentCardGuid);
        // The estimate form identifies the voter by the signed-in user's AccountGuid, read from
        // UserAuth on every render.
        builder.AddComponentParameter(42, "EmployeeGuid", UserAuth.CurrentUser.AccountGuid);
        builder.AddComponentParameter(43, "Estimates", Backlog.Estimates);
        builder.AddComponentParameter(44, "Scenario", Backlog.Scenario);
        builder.AddComponentParameter(45, "Goal", Backlog.Goal);
        builder.AddComponentParameter(46, "CurrentComments", CurrentComments);
        builder.AddComponentParameter(47, "Cards", Backlog.Cards);
        builder.AddComponentParameter(48, "SubmitEstimate", EventCallback.Factory.Create<BacklogEstimate>(this, SubmitEstimate));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n                    ");

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "col-6");
        builder.OpenComponent<QuestionsComponent>(52);
        builder.AddComponentParameter(53, "Questions", Backlog.Questions);
        // These two handlers are passed as plain Func delegates, not EventCallback, so invoking
        // them from the child does not by itself re-render this page.
        builder.AddComponentParameter(54, "ToggleAnswerForm", new Func<Guid, Task>(ToggleAnswerForm));
        builder.AddComponentParameter(55, "HandleAddAnswer", new Func<Guid, Task>(HandleAddAnswer));
        builder.AddComponentParameter(56, "HandleAddQuestion", EventCallback.Factory.Create<BacklogQuestion>(this, HandleAddQuestion));
        builder.AddComponentParameter(56, "NewAnswer", NewAnswer);
        builder.AddComponentParameter(56, "CurrentQuestionGuid", CurrentQuestionGuid);
        builder.AddComponentParameter(56, "ShowAnswerForm", ShowAnswerForm);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(57, "\r\n            ");

        // Closes the col-10 block above; the col-2 column beside it holds SprintNavigation, which
        // hands a chosen Backlog back through SwapBacklog.
        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "col-2");
        builder.OpenComponent<SprintNavigation>(60);
        builder.AddComponentParameter(61, "EmployeeGuid", UserAuth.CurrentUser.AccountGuid);
        builder.AddComponentParameter(62, "SprintList", SprintList);
        builder.AddComponentParameter(63, "SwapBacklog", EventCallback.Factory.Create<Backlog>(this, SwapBacklog));
        builder.CloseComponent();
        builder.CloseElement();

        // Closes the outer row opened before the col-10 column, balancing every OpenElement above.
        builder.CloseElement();
    }
}
