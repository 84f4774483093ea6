/*
 * Renders a security settings screen for one employee by building the Blazor render tree by hand.
 * The screen shows a photo, a name and four buttons, and each button passes a key to ShowModal.
 * One shared modal picks its body from buttonName, so only one of the set-password, debug
 * password, demo password or two-factor forms exists at a time. A second modal, with its own
 * visibility flag, reports success. Password texts, show/hide flags and the loaded employee and
 * account come from SecuritySettingsBase, and every button handler is wrapped by Click. The small
 * Add helpers emit repeated markup, and each one uses a fixed run of sequence numbers starting at
 * the one it is given.
 */
using BlazorStrap.V5;
using BlazorStrap;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ZenvotraTools;
using UtilityParsersStandard;
using Microsoft.AspNetCore.WebUtilities;

namespace PolicyTrackerBlazor.Client.Pages;

/// <summary>
/// Only authenticated users in the Employee role may open the page, and because of the :guid
/// constraint a URL whose last segment is not a GUID does not match this route.
/// </summary>
[Authorize(Roles = "Employee")]
[Route("/SecuritySettings/{employeeGuid:guid}")]
public class SecuritySettings : SecuritySettingsBase
{
    /// <summary>
    /// Sequence numbers are fixed for each source position rather than counted, so the diff can
    /// match frames between renders. Any new frame must get a number no other frame in the same
    /// block uses, which is why gaps are left after each helper call.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container");
        // When Loading is false the page content is built; otherwise only the spinner markup in
        // the else branch is rendered.
        if (!Loading)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex justify-content-center align-items-center");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-grid gap-2");
            builder.OpenElement(6, "img");
            // Null-conditional access lets the header render with an empty image source and name
            // if employee is not set.
            builder.AddAttribute(7, "src", employee?.WebPhotoUrl);
            builder.AddAttribute(8, "alt");
            builder.AddAttribute(9, "width", "135");
            builder.AddAttribute(10, "height", "150");
            builder.AddAttribute(11, "class", "mx-auto");
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n                 ");
            builder.OpenElement(13, "h5");
            builder.AddAttribute(14, "class", "mt-3 mx-auto");
            builder.AddContent(15, employee?.EmployeeName);
            builder.CloseElement();
            builder.AddMarkupContent(16, "\r\n\r\n                ");
            // AddPrimaryButton uses sequence numbers 17 through 21, so the next frame starts at
            // 22, and the later buttons keep the same six-number spacing (23, 29, 35). Each lambda
            // passes a key that the switch below compares with buttonName.
            AddPrimaryButton(builder, 17, Click(() => ShowModal("setPassword")), "\r\n                        Set Password\r\n                ");
            builder.AddMarkupContent(22, "\r\n                ");
            AddPrimaryButton(builder, 23, Click(() => ShowModal("passDebug")), "\r\n                        Admin Password for Debugging\r\n                ");
            builder.AddMarkupContent(28, "\r\n                ");
            AddPrimaryButton(builder, 29, Click(() => ShowModal("passDemo")), "\r\n                    \r\n                        Admin Password for Demoing\r\n                ");
            builder.AddMarkupContent(34, "\r\n                ");
            AddPrimaryButton(builder, 35, Click(() => ShowModal("TFA")), "\r\n                    \r\n                        Enable/Disable Two Factor Authentication\r\n                ");
            // This closes only the button grid. The modal and the success modal that follow sit
            // inside the flex wrapper opened as frame 2, which is closed at the end of this
            // branch.
            builder.CloseElement();
            builder.AddMarkupContent(40, "\r\n                ");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "modal");
            builder.AddAttribute(43, "tabindex", "-1");
            // The modal is shown or hidden by the IsVisible flag through an inline display style,
            // so it changes only when a re-render follows the flag change.
            builder.AddAttribute(44, "style", "display: " + (IsVisible ? "block" : "none") + ";");
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "modal-dialog");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "modal-content");
            // Only the form whose key equals buttonName is built; with any other value, including
            // null, the modal-content div stays empty.
            switch (buttonName)
            {
                case "setPassword":
                    BuildSetPasswordModal(builder);
                    break;
                case "passDebug":
                    BuildDebugPasswordModal(builder);
                    break;
                case "passDemo":
                    BuildDemoPasswordModal(builder);
                    break;
                case "TFA":
                    BuildTwoFactorModal(builder);
                    break;
            }
            // These three closes end modal-content, modal-dialog and the modal div, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(260, "\r\n            ");
            // The success modal reads its own modalIsVisible flag, so it can show independently of
            // the form modal above or at the same time as it.
            BuildSuccessModal(builder);
            builder.CloseElement();
        }
        else
        {
            // The whole spinner is one static markup frame, so it needs only one sequence number.
            builder.AddMarkupContent(287, "<div class=\"d-flex justify-content-center align-items-center\" style=\"height: 100vh;\"><div class=\"spinner-border\" role=\"status\"><span class=\"visually-hidden\">Loading...</span></div></div>");
        }
        // Closes the container div opened as frame 0, which both branches share.
        builder.CloseElement();
    }

    /// <summary>
    /// Builds the header, the new and confirm password inputs each with a show/hide toggle, and a
    /// footer whose Save button sends employee.EmployeeGuid and newPassword to
    /// UpdateEmployeePassword. Unlike the page header, this method dereferences employee directly,
    /// so employee must be non-null whenever buttonName is setPassword.
    /// </summary>
    private void BuildSetPasswordModal(RenderTreeBuilder builder)
    {
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "modal-header");
        builder.OpenElement(51, "h5");
        builder.AddAttribute(52, "class", "modal-title");
        builder.AddContent(53, "Set Password for ");
        builder.AddContent(54, employee.EmployeeName);
        builder.CloseElement();
        builder.AddMarkupContent(55, "\r\n                                    ");
        AddCloseButton(builder, 56, Hide);
        builder.CloseElement();
        builder.AddMarkupContent(62, "\r\n                                ");
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "modal-body");
        builder.OpenElement(65, "form");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "mb-3");
        builder.AddMarkupContent(68, "<label for=\"newPassword\" class=\"col-form-label\">New Password:</label>\r\n                                            ");
        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "input-group");
        // The input type follows the bool currentType, while the toggle icon below follows the
        // string currentState. The show and hide handlers must keep both in step, or the icon and
        // the masking will disagree.
        AddPasswordInput(builder, 71, currentType, "newSetPassword", newPassword, value => newPassword = value);
        // Example: with currentState "hidden" the eye icon shows, and clicking it calls
        // showSetPassword("shown"); once the state reads "shown", the slashed icon calls
        // hideSetPassword("hidden").
        if (currentState != "shown")
        {
            // The two toggle branches use sequence numbers 77 to 82 and 83 to 88. Only one of them
            // renders, but both ranges stay reserved so the numbers never clash.
            AddToggleButton(builder, 77, () => showSetPassword("shown"), "bi bi-eye-fill");
        }
        else
        {
            AddToggleButton(builder, 83, () => hideSetPassword("hidden"), "bi bi-eye-slash-fill");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(89, "\r\n                                        ");
        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "mb-3");
        builder.AddMarkupContent(92, "<label for=\"confirmPassword\" class=\"col-form-label\">Confirm Password:</label>\r\n                                            ");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "input-group");
        // The confirm input is bound to confirmPassword through the same helper; the Save handler
        // below receives only newPassword.
        AddPasswordInput(builder, 95, currentConfirmType, "confirmPassword", confirmPassword, value => confirmPassword = value);
        if (currentConfirmState != "shown")
        {
            AddToggleButton(builder, 101, () => showConfirmPassword("shown"), "bi bi-eye-fill");
        }
        else
        {
            AddToggleButton(builder, 107, () => hideConfirmPassword("hidden"), "bi bi-eye-slash-fill");
        }
        // These four closes end the confirm input-group, its mb-3 wrapper, the form and the
        // modal-body.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(113, "\r\n                                ");
        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "modal-footer");
        // Save uses sequence numbers 116 through 120, and the dismiss button that follows starts
        // at 122 and runs to 127.
        AddPrimaryButton(builder, 116, Click(() => UpdateEmployeePassword(employee.EmployeeGuid, newPassword)), "\r\n                                        Save\r\n                                    ");
        builder.AddMarkupContent(121, "\r\n                                    ");
        AddDismissButton(builder, 122, "Close");
        builder.CloseElement();
    }

    /// <summary>
    /// Uses the same layout as the set-password form but with a single input. Its submit button
    /// hands employee.EmployeeGuid and debugPassword to SaveAdminPassword, the same handler the
    /// demo modal calls with demoPassword.
    /// </summary>
    private void BuildDebugPasswordModal(RenderTreeBuilder builder)
    {
        builder.OpenElement(128, "div");
        builder.AddAttribute(129, "class", "modal-header");
        builder.AddMarkupContent(130, "<h5 class=\"modal-title\">Set Admin Password for Debugging</h5>\r\n                                    ");
        AddCloseButton(builder, 131, Hide);
        builder.CloseElement();
        builder.AddMarkupContent(137, "\r\n                                ");
        builder.OpenElement(138, "div");
        builder.AddAttribute(139, "class", "modal-body");
        builder.OpenElement(140, "form");
        builder.OpenElement(141, "div");
        builder.AddAttribute(142, "class", "mb-3");
        builder.AddMarkupContent(143, "<label for=\"debugPassword\" class=\"col-form-label\">Debug Password:</label>\r\n                                            ");
        builder.OpenElement(144, "div");
        builder.AddAttribute(145, "class", "input-group");
        AddPasswordInput(builder, 146, currentDebugType, "debugPassword", debugPassword, value => debugPassword = value);
        if (currentDebugState != "shown")
        {
            AddToggleButton(builder, 152, () => showDebugPassword("shown"), "bi bi-eye-fill");
        }
        else
        {
            AddToggleButton(builder, 158, () => hideDebugPassword("hidden"), "bi bi-eye-slash-fill");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(164, "\r\n                                ");
        builder.OpenElement(165, "div");
        builder.AddAttribute(166, "class", "modal-footer");
        AddSubmitButton(builder, 167, Click(() => SaveAdminPassword(employee.EmployeeGuid, debugPassword)), "Set Debug Password");
        builder.AddMarkupContent(173, "\r\n                                    ");
        AddDismissButton(builder, 174, "Cancel");
        builder.CloseElement();
    }

    /// <summary>
    /// Mirrors the debug modal, except that the input is not wrapped in a form element, so the body
    /// ends with three closes rather than four.
    /// </summary>
    private void BuildDemoPasswordModal(RenderTreeBuilder builder)
    {
        builder.OpenElement(180, "div");
        builder.AddAttribute(181, "class", "modal-header");
        builder.AddMarkupContent(182, "<h5 class=\"modal-title\">Set Admin Password for Demo</h5>\r\n                                    ");
        AddCloseButton(builder, 183, Hide);
        builder.CloseElement();
        builder.AddMarkupContent(189, "\r\n                                ");
        builder.OpenElement(190, "div");
        builder.AddAttribute(191, "class", "modal-body");
        builder.OpenElement(192, "div");
        builder.AddAttribute(193, "class", "mb-3");
        builder.AddMarkupContent(194, "<label for=\"demoPassword\" class=\"col-form-label\">Demo Password:</label>\r\n                                        ");
        builder.OpenElement(195, "div");
        builder.AddAttribute(196, "class", "input-group");
        AddPasswordInput(builder, 197, currentDemoType, "demoPassword", demoPassword, value => demoPassword = value);
        if (currentDemoState != "shown")
        {
            AddToggleButton(builder, 203, () => showDemoPassword("shown"), "bi bi-eye-fill");
        }
        else
        {
            AddToggleButton(builder, 209, () => hideDemoPassword("hidden"), "bi bi-eye-slash-fill");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(215, "\r\n                                ");
        builder.OpenElement(216, "div");
        builder.AddAttribute(217, "class", "modal-footer");
        AddSubmitButton(builder, 218, Click(() => SaveAdminPassword(employee.EmployeeGuid, demoPassword)), "Set Demo Password");
        builder.AddMarkupContent(224, "\r\n                                    ");
        AddDismissButton(builder, 225, "Close");
        builder.CloseElement();
    }

    /// <summary>
    /// Has no modal body. The footer holds a BlazorStrap label whose text depends on
    /// _account.UseTwoFactorAuthentication, plus a Yes button and a No dismiss button, so _account
    /// must be non-null when buttonName is TFA.
    /// </summary>
    private void BuildTwoFactorModal(RenderTreeBuilder builder)
    {
        builder.OpenElement(231, "div");
        builder.AddAttribute(232, "class", "modal-header");
        builder.AddMarkupContent(233, "<h5 class=\"modal-title\">Enable / Disable Two Factor Authenticator</h5>\r\n                                    ");
        AddCloseButton(builder, 234, Hide);
        builder.CloseElement();
        builder.OpenElement(240, "div");
        builder.AddAttribute(241, "class", "modal-footer");
        builder.OpenComponent<BlazorStrap.V5.BSLabel>(242);
        builder.AddComponentParameter(243, "class", "mx-auto");
        builder.AddAttribute(244, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(245, "This user has their two factor authentication ");
            // Example: when UseTwoFactorAuthentication is false the label ends with "turned off.
            // Turn it On?"; when it is true it offers to turn it off.
            content.AddContent(246, !_account.UseTwoFactorAuthentication ? "turned off. Turn it On?" : "turned on. Turn it Off?");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(247, "\r\n                                    ");
        builder.OpenElement(248, "button");
        builder.AddAttribute(249, "type", "button");
        builder.AddAttribute(250, "class", "btn btn-primary");
        // Yes passes the employeeGuid member, whereas the other modals pass employee.EmployeeGuid.
        builder.AddAttribute<MouseEventArgs>(251, "onclick", Click(() => UpdateTwoFactorAuthentication(employeeGuid)));
        builder.AddContent(252, "Yes");
        builder.CloseElement();
        builder.AddMarkupContent(253, "\r\n                                    ");
        AddDismissButton(builder, 254, "No");
        builder.CloseElement();
    }

    /// <summary>
    /// Builds the confirmation modal. Both its X button and its Okay button call modalClose, and it
    /// reads only modalIsVisible, never IsVisible.
    /// </summary>
    private void BuildSuccessModal(RenderTreeBuilder builder)
    {
        builder.OpenElement(261, "div");
        builder.AddAttribute(262, "class", "modal");
        builder.AddAttribute(263, "tabindex", "-1");
        builder.AddAttribute(264, "style", "display: " + (modalIsVisible ? "block" : "none") + ";");
        builder.OpenElement(265, "div");
        builder.AddAttribute(266, "class", "modal-dialog");
        builder.OpenElement(267, "div");
        builder.AddAttribute(268, "class", "modal-content");
        builder.OpenElement(269, "div");
        builder.AddAttribute(270, "class", "modal-header");
        builder.AddMarkupContent(271, "<h5 class=\"modal-title\"></h5>\r\n                            ");
        AddCloseButton(builder, 272, modalClose);
        builder.CloseElement();
        builder.AddMarkupContent(278, "\r\n                        ");
        builder.AddMarkupContent(279, "<div class=\"modal-body\"><span>Sucessfully Edited your details!</span></div>\r\n                        ");
        builder.OpenElement(280, "div");
        builder.AddAttribute(281, "class", "modal-footer");
        AddPrimaryButton(builder, 282, Click(modalClose), "\r\n                                Okay\r\n                            ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps a synchronous handler as an EventCallback whose receiver is this component, so Blazor
    /// re-renders the page after the handler runs.
    /// </summary>
    private EventCallback<MouseEventArgs> Click(Action onClick)
    {
        return EventCallback.Factory.Create<MouseEventArgs>(this, onClick);
    }

    /// <summary>
    /// This overload takes asynchronous handlers, and the framework awaits the returned task before
    /// re-rendering the component.
    /// </summary>
    private EventCallback<MouseEventArgs> Click(Func<Task> onClick)
    {
        return EventCallback.Factory.Create<MouseEventArgs>(this, onClick);
    }

    /// <summary>
    /// Emits a BlazorStrap button with primary styling and uses sequence through sequence + 4. The
    /// markup string is inserted unescaped as child content.
    /// </summary>
    private static void AddPrimaryButton(RenderTreeBuilder builder, int sequence, EventCallback<MouseEventArgs> onClick, string markup)
    {
        builder.OpenComponent<BlazorStrap.V5.BSButton>(sequence);
        builder.AddComponentParameter(sequence + 1, "class", "btn-primary d-flex justify-content-lg-center");
        builder.AddComponentParameter(sequence + 2, "OnClick", onClick);
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(sequence + 4, markup)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Works like AddPrimaryButton but also sets an explicit type and adds the text as escaped
    /// content. It uses sequence through sequence + 5.
    /// </summary>
    private static void AddSubmitButton(RenderTreeBuilder builder, int sequence, EventCallback<MouseEventArgs> onClick, string text)
    {
        builder.OpenComponent<BlazorStrap.V5.BSButton>(sequence);
        builder.AddComponentParameter(sequence + 1, "type", "button");
        builder.AddComponentParameter(sequence + 2, "class", "btn btn-primary");
        builder.AddComponentParameter(sequence + 3, "OnClick", onClick);
        builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(content => content.AddContent(sequence + 5, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits the eye toggle button and uses sequence through sequence + 5. iconClass is
    /// concatenated into raw markup as it stands, and the callers pass only fixed icon class names.
    /// Click takes the Action overload, so each toggle is followed by a re-render that swaps the
    /// icon and the input type.
    /// </summary>
    private void AddToggleButton(RenderTreeBuilder builder, int sequence, Action onClick, string iconClass)
    {
        builder.OpenComponent<BlazorStrap.V5.BSButton>(sequence);
        builder.AddComponentParameter(sequence + 1, "typeof", "button");
        builder.AddComponentParameter(sequence + 2, "class", "");
        builder.AddComponentParameter(sequence + 3, "OnClick", Click(onClick));
        builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(sequence + 5, "<i class=\"" + iconClass + "\"></i>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// A plain HTML close button that uses sequence through sequence + 5. Closing is done by the
    /// onclick handler passed in, which is Hide for the form modal and modalClose for the success
    /// modal.
    /// </summary>
    private void AddCloseButton(RenderTreeBuilder builder, int sequence, Action onClick)
    {
        builder.OpenElement(sequence, "button");
        builder.AddAttribute(sequence + 1, "type", "button");
        builder.AddAttribute(sequence + 2, "class", "btn-close");
        builder.AddAttribute(sequence + 3, "data-dismiss", "modal");
        builder.AddAttribute(sequence + 4, "aria-label", "Close");
        builder.AddAttribute<MouseEventArgs>(sequence + 5, "onclick", Click(onClick));
        builder.CloseElement();
    }

    /// <summary>
    /// Always wires Hide, and it is used only in the four form modals. It uses sequence through
    /// sequence + 5.
    /// </summary>
    private void AddDismissButton(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenElement(sequence, "button");
        builder.AddAttribute(sequence + 1, "type", "button");
        builder.AddAttribute(sequence + 2, "class", "btn btn-secondary");
        builder.AddAttribute(sequence + 3, "data-dismiss", "modal");
        builder.AddAttribute<MouseEventArgs>(sequence + 4, "onclick", Click(Hide));
        builder.AddContent(sequence + 5, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Renders a controlled input: visible true gives type text, false gives password. The value is
    /// formatted with BindConverter and written back through setValue on the change event, so the
    /// field updates when the input loses focus or Enter is pressed, not on each keystroke.
    /// </summary>
    private void AddPasswordInput(RenderTreeBuilder builder, int sequence, bool visible, string id, string value, Action<string> setValue)
    {
        builder.OpenElement(sequence, "input");
        builder.AddAttribute(sequence + 1, "type", visible ? "text" : "password");
        builder.AddAttribute(sequence + 2, "class", "form-control");
        builder.AddAttribute(sequence + 3, "id", id);
        builder.AddAttribute(sequence + 4, "value", BindConverter.FormatValue(value, null));
        builder.AddAttribute<ChangeEventArgs>(sequence + 5, "onchange", EventCallback.Factory.CreateBinder(this, setValue, value, null));
        // Marks the onchange handler as one that updates the value attribute, so the renderer
        // treats the browser's current value as already applied instead of overwriting what the
        // user typed.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }
}
