/*
 * Renders a page that lists permissions and lets the user search them, edit one and add a new one,
 * with all data and handlers coming from PermissionsBase. Permissions alone decides whether the
 * table or a loading spinner shows, while the table rows come from SearchResults. Each row is a
 * PermissionItem that shares SelectedPermission two-way with this page. The edit modal's form
 * binds straight to that SelectedPermission and submits through OnUpdatePermission. The
 * new-permission modal calls OnNewPermission with a fresh PermissionModel each time it is shown,
 * binds its form to NewPermission and submits through OnSavePermission.
 */
using System.Linq;

using BlazorStrap;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

using PolicyTrackerBlazor.Shared.Models.Tools;

namespace PolicyTrackerBlazor.Client.Pages.Tools;

/// <summary>
/// Only users in the Employee role may open this page, and the route attribute below serves it at
/// /roles/permissions.
/// </summary>
[Authorize(Roles = "Employee")]
[Route("/roles/permissions")]
public class Permissions : PermissionsBase
{
	/// <summary>
	/// Builds the page in a single pass on every render. The integer on each builder call is a
	/// sequence number that the renderer's diff uses to match output between renders, so each one
	/// must stay unique and fixed for its place in the code. Every Open call needs a matching Close
	/// in the same nesting order, or later frames end up under the wrong parent.
	/// </summary>
	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// Sets the browser tab title through the PageTitle component rather than through markup in
		// the page body.
		__builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
		__builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
			__builder2.AddContent(2, "Permissions");
		}
		));
		__builder.CloseComponent();
		__builder.AddMarkupContent(3, "\r\n");
		// The back link and heading hold no bound values, so they are emitted as one static markup
		// block.
		__builder.AddMarkupContent(4, "<div><a href=\"/roles\"><i class=\"bi bi-arrow-return-left\"></i>  Back\r\n    </a>\r\n    <h3>Permission List</h3></div>\r\n");
		__builder.OpenElement(5, "nav");
		__builder.AddAttribute(6, "class", "navbar navbar-expand-lg navbar-light");
		__builder.OpenElement(7, "div");
		__builder.AddAttribute(8, "class", "container-fluid");
		__builder.OpenElement(9, "div");
		__builder.AddAttribute(10, "class", "navbar-brand");
		// Target names the new-permission modal's DataId, so clicking this button opens that
		// modal, which in turn fires its OnShow handler.
		__builder.OpenComponent<BlazorStrap.V5.BSButton>(11);
		__builder.AddComponentParameter(12, "Color", global::BlazorStrap.BSColor.Success);
		__builder.AddComponentParameter(13, "Class", "btn-sm");
		__builder.AddComponentParameter(14, "Target", "new-permission-modal");
		__builder.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
			__builder2.AddMarkupContent(16, "<i class=\"bi bi-plus-lg\"></i> New Permission\r\n            ");
		}
		));
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.AddMarkupContent(17, "\r\n        ");
		__builder.OpenElement(18, "form");
		__builder.AddAttribute(19, "class", "d-flex");
		__builder.OpenElement(20, "input");
		// OnSearch receives the raw ChangeEventArgs on every keystroke. The onchange binder below
		// writes SearchText only when the field commits, on blur or Enter. Any per-keystroke
		// filtering therefore depends on OnSearch and not on the SearchText binding.
		__builder.AddAttribute(21, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnSearch));
		__builder.AddAttribute(22, "class", "form-control me-2");
		__builder.AddAttribute(23, "type", "search");
		__builder.AddAttribute(24, "placeholder", "🔍 Search Permission(s)");
		__builder.AddAttribute(25, "aria-label", "Search");
		// The box's displayed value is formatted from SearchText on each render.
		__builder.AddAttribute(26, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(SearchText));
		__builder.AddAttribute(27, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => SearchText = __value, SearchText));
		// Marks value as kept up to date by the binder, so diffing does not overwrite what the
		// user is typing with an older value.
		__builder.SetUpdatesAttributeName("value");
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.AddMarkupContent(28, "\r\n");
		__builder.OpenElement(29, "div");
		__builder.AddAttribute(30, "class", "container-fluid");
		__builder.OpenElement(31, "div");
		__builder.AddAttribute(32, "class", "table-responsive");
		// This check only chooses between the table and the spinner. While Permissions has no
		// items, the loading indicator shows no matter what SearchResults holds. Once it has any,
		// the table renders even if the search matches nothing.
		if (Permissions.Any())
		{
			__builder.OpenElement(33, "table");
			__builder.AddAttribute(34, "class", "table table-striped table-hover shadow-sm table-sm");
			// The header row is static and defines five columns: ID, Name, Description, Account
			// Type and Actions.
			__builder.AddMarkupContent(35, "<thead class=\"permission-header table-dark\"><tr><th scope=\"col\">ID</th>\r\n                        <th scope=\"col\">Name</th>\r\n                        <th scope=\"col\">Description</th>\r\n                        <th scope=\"col\">Account Type</th>\r\n                        <th scope=\"col\">Actions</th></tr></thead>\r\n                ");
			__builder.OpenElement(36, "tbody");
			// Rows come from SearchResults, not Permissions. For example, a search that matches
			// none of 12 loaded permissions still renders the table, but with the fallback row
			// instead of items.
			if (SearchResults.Any())
			{
				foreach (var item in SearchResults)
				{
					// No key is set on the rows, so after the results change, rows are matched to
					// earlier ones by position. When a row raises SelectedPermissionChanged, the
					// callback assigns the value here and re-renders this page, so the edit form
					// below picks up the newly selected model.
					__builder.OpenComponent<PermissionItem>(37);
					__builder.AddComponentParameter(38, "Permission", item);
					__builder.AddComponentParameter(39, "SelectedPermission", SelectedPermission);
					__builder.AddComponentParameter(40, "SelectedPermissionChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PolicyTrackerBlazor.Shared.Models.Tools.PermissionModel>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedPermission = __value, SelectedPermission)));
					__builder.CloseComponent();
				}
			}
			else
			{
				// Fallback row, shown only when Permissions has items but SearchResults has none.
				__builder.AddMarkupContent(41, "<tr class=\"role-item fs-6\"><td scope=\"row\" class=\"text-center fs-5\" colspan=\"4\">\r\n                                😒 No Roles found!\r\n                            </td></tr>");
			}
			__builder.CloseElement();
			__builder.CloseElement();
		}
		else
		{
			// Shown whenever Permissions has no items.
			__builder.AddMarkupContent(42, "<div class=\"container text-center m-5\"><div class=\"spinner-border text-secondary\"></div>\r\n                <br>\r\n                <span class=\"text-center\">Loading...</span></div>");
		}
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.AddMarkupContent(43, "\r\n\r\n");
		// The DataId lets any button targeting edit-permission-modal toggle this modal.
		// HideOnValidSubmit closes it after a submit that passes validation. IsStaticBackdrop
		// keeps clicks on the backdrop from closing it.
		__builder.OpenComponent<global::BlazorStrap.V5.BSModal>(44);
		__builder.AddComponentParameter(45, "DataId", "edit-permission-modal");
		__builder.AddComponentParameter(46, "HideOnValidSubmit", true);
		__builder.AddComponentParameter(47, "IsStaticBackdrop", true);
		__builder.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
			// DataAnnotationsValidator checks the model's attributes, and OnUpdatePermission runs
			// only when they pass. The inputs write into SelectedPermission as the user edits, so
			// the object already holds the changes before the handler runs. Nothing in this markup
			// restores the old values on Cancel. The content reads SelectedPermission's members,
			// so SelectedPermission must be set whenever it renders.
			__builder2.OpenComponent<global::BlazorStrap.V5.BSForm<PermissionModel>>(49);
			__builder2.AddComponentParameter(50, "DataId", "edit-permission-form");
			__builder2.AddComponentParameter(51, "Model", SelectedPermission);
			__builder2.AddComponentParameter(52, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnUpdatePermission));
			__builder2.AddAttribute(53, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
				__builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(54);
				__builder3.CloseComponent();
				__builder3.AddMarkupContent(55, "\r\n        ");
				__builder3.OpenComponent<global::BlazorStrap.V5.BSModalHeader>(56);
				__builder3.AddAttribute(57, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
					__builder4.AddContent(58, "Edit Permission");
				}
				));
				__builder3.CloseComponent();
				__builder3.AddMarkupContent(59, "\r\n        ");
				__builder3.OpenComponent<global::BlazorStrap.V5.BSModalContent>(60);
				__builder3.AddAttribute(61, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
					__builder4.OpenElement(62, "div");
					__builder4.AddAttribute(63, "class", "mb-3");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSLabel>(64);
					__builder4.AddAttribute(65, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddContent(66, "Permission Name");
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(67, "\r\n                ");
					// ValueExpression names the Name field for the form's EditContext, which lets
					// BSFeedback below show that field's validation messages.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSInput<string>>(68);
					__builder4.AddComponentParameter(69, "InputType", global::BlazorStrap.InputType.Text);
					__builder4.AddComponentParameter(70, "Value", SelectedPermission.Name);
					__builder4.AddComponentParameter(71, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedPermission.Name = __value, SelectedPermission.Name)));
					__builder4.AddComponentParameter(72, "ValueExpression", (global::System.Linq.Expressions.Expression<System.Func<string>>)(() => SelectedPermission.Name));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(73, "\r\n                ");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSFeedback<string>>(74);
					__builder4.AddComponentParameter(75, "For", (global::System.Linq.Expressions.Expression<System.Func<string>>)(() => SelectedPermission.Name));
					__builder4.CloseComponent();
					__builder4.CloseElement();
					__builder4.AddMarkupContent(76, "\r\n            ");
					__builder4.OpenElement(77, "div");
					__builder4.AddAttribute(78, "class", "mb-3");
					// The hidden attribute keeps this block out of view, so the account type
					// cannot be edited here. Its label and the AccountTypeId feedback still stay
					// in the markup.
					__builder4.AddAttribute(79, "hidden");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSLabel>(80);
					__builder4.AddAttribute(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddContent(82, SelectedPermission.AccountTypeId);
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(83, "\r\n                ");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSFeedback<int>>(84);
					__builder4.AddComponentParameter(85, "For", (global::System.Linq.Expressions.Expression<System.Func<int>>)(() => SelectedPermission.AccountTypeId));
					__builder4.CloseComponent();
					__builder4.CloseElement();
					__builder4.AddMarkupContent(86, "\r\n            ");
					__builder4.OpenElement(87, "div");
					__builder4.AddAttribute(88, "class", "mb-3");
					__builder4.AddMarkupContent(89, "<label for=\"editDescriptionTextArea\" class=\"form-label\">Description</label>\r\n                ");
					// The binder is attached to oninput, so every keystroke writes
					// SelectedPermission.Description. The search box, by contrast, commits only on
					// change.
					__builder4.OpenElement(90, "textarea");
					__builder4.AddAttribute(91, "class", "form-control mb-3 mt-1");
					__builder4.AddAttribute(92, "id", "editDescriptionTextArea");
					__builder4.AddAttribute(93, "rows", "3");
					__builder4.AddAttribute(94, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(SelectedPermission.Description));
					__builder4.AddAttribute(95, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => SelectedPermission.Description = __value, SelectedPermission.Description));
					__builder4.SetUpdatesAttributeName("value");
					__builder4.CloseElement();
					__builder4.CloseElement();
					__builder4.AddMarkupContent(96, "\r\n            ");
					__builder4.OpenElement(97, "div");
					__builder4.AddAttribute(98, "class", "mb-3");
					// The checkbox's checked state is formatted from IsDeny, and its onchange
					// binder writes the new boolean back. SetUpdatesAttributeName then tells the
					// renderer that checked is driven by that binder.
					__builder4.OpenElement(99, "input");
					__builder4.AddAttribute(100, "class", "form-check-input");
					__builder4.AddAttribute(101, "type", "checkbox");
					__builder4.AddAttribute(102, "id", "editPermissionRestriction");
					__builder4.AddAttribute(103, "checked", Microsoft.AspNetCore.Components.BindConverter.FormatValue(SelectedPermission.IsDeny));
					__builder4.AddAttribute(104, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => SelectedPermission.IsDeny = __value, SelectedPermission.IsDeny));
					__builder4.SetUpdatesAttributeName("checked");
					__builder4.CloseElement();
					__builder4.AddMarkupContent(105, "\r\n                ");
					__builder4.AddMarkupContent(106, "<label class=\"form-check-label\" for=\"editPermissionRestriction\">\r\n                    Permission is a restriction\r\n                </label>");
					__builder4.CloseElement();
				}
				));
				__builder3.CloseComponent();
				__builder3.AddMarkupContent(107, "\r\n        ");
				__builder3.OpenComponent<global::BlazorStrap.V5.BSModalFooter>(108);
				__builder3.AddAttribute(109, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
					// Cancel only toggles the modal through its Target, so it neither runs
					// OnUpdatePermission nor resets any field.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSButton>(110);
					__builder4.AddComponentParameter(111, "Target", "edit-permission-modal");
					__builder4.AddAttribute(112, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddContent(113, "Cancel");
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(114, "\r\n            ");
					// Target points at the form's DataId, so clicking submits edit-permission-form
					// and triggers validation. The label comes from SaveLabel, which the
					// new-permission modal's button also uses.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSButton>(115);
					__builder4.AddComponentParameter(116, "Target", "edit-permission-form");
					__builder4.AddComponentParameter(117, "IsSubmit", true);
					__builder4.AddComponentParameter(118, "Color", global::BlazorStrap.BSColor.Primary);
					__builder4.AddAttribute(119, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddMarkupContent(120, "<i class=\"bi bi-floppy\"></i> ");
						__builder5.AddContent(121, SaveLabel);
					}
					));
					__builder4.CloseComponent();
				}
				));
				__builder3.CloseComponent();
			}
			));
			__builder2.CloseComponent();
		}
		));
		__builder.CloseComponent();
		__builder.AddMarkupContent(122, "\r\n\r\n");
		// Same modal setup as the edit modal: closes on valid submit, and backdrop clicks are
		// ignored.
		__builder.OpenComponent<global::BlazorStrap.V5.BSModal>(123);
		__builder.AddComponentParameter(124, "DataId", "new-permission-modal");
		// OnShow runs each time the modal opens, and every time it passes a newly constructed
		// PermissionModel carrying that type's default values.
		__builder.AddComponentParameter(125, "OnShow", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::BlazorStrap.Shared.Components.Modal.BSModalBase>(this, () => OnNewPermission(new PermissionModel())));
		__builder.AddComponentParameter(126, "HideOnValidSubmit", true);
		__builder.AddComponentParameter(127, "IsStaticBackdrop", true);
		__builder.AddAttribute(128, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
			// This form is bound to NewPermission, and OnSavePermission runs only after
			// DataAnnotationsValidator finds the model valid. Its fields read NewPermission's
			// members during render, including AccountTypes, so NewPermission and that collection
			// must be set before this renders.
			__builder2.OpenComponent<global::BlazorStrap.V5.BSForm<PermissionModel>>(129);
			__builder2.AddComponentParameter(130, "DataId", "new-permission-form");
			__builder2.AddComponentParameter(131, "Model", NewPermission);
			__builder2.AddComponentParameter(132, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnSavePermission));
			__builder2.AddAttribute(133, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
				__builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(134);
				__builder3.CloseComponent();
				__builder3.AddMarkupContent(135, "\r\n        ");
				__builder3.OpenComponent<global::BlazorStrap.V5.BSModalHeader>(136);
				__builder3.AddAttribute(137, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
					__builder4.AddContent(138, "New Permission");
				}
				));
				__builder3.CloseComponent();
				__builder3.AddMarkupContent(139, "\r\n        ");
				__builder3.OpenComponent<global::BlazorStrap.V5.BSModalContent>(140);
				__builder3.AddAttribute(141, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
					__builder4.OpenElement(142, "div");
					__builder4.AddAttribute(143, "class", "mb-3");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSLabel>(144);
					__builder4.AddAttribute(145, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddContent(146, "Permission Name");
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(147, "\r\n                ");
					// ValueExpression names the Name field of NewPermission so the feedback
					// component below can report its validation errors.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSInput<string>>(148);
					__builder4.AddComponentParameter(149, "InputType", global::BlazorStrap.InputType.Text);
					__builder4.AddComponentParameter(150, "Value", NewPermission.Name);
					__builder4.AddComponentParameter(151, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => NewPermission.Name = __value, NewPermission.Name)));
					__builder4.AddComponentParameter(152, "ValueExpression", (global::System.Linq.Expressions.Expression<System.Func<string>>)(() => NewPermission.Name));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(153, "\r\n                ");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSFeedback<string>>(154);
					__builder4.AddComponentParameter(155, "For", (global::System.Linq.Expressions.Expression<System.Func<string>>)(() => NewPermission.Name));
					__builder4.CloseComponent();
					__builder4.CloseElement();
					__builder4.AddMarkupContent(156, "\r\n            ");
					__builder4.OpenElement(157, "div");
					__builder4.AddAttribute(158, "class", "mb-3");
					__builder4.OpenComponent<global::BlazorStrap.V5.BSLabel>(159);
					__builder4.AddAttribute(160, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddContent(161, "Account Type");
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(162, "\r\n                ");
					// A select bound to the int AccountTypeId. The first option has value 0 as a
					// placeholder, so 0 means nothing chosen. For example, picking the option
					// whose AccountTypeId is 3 sets NewPermission.AccountTypeId to 3, and choosing
					// the placeholder again sets it back to 0.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSInput<int>>(163);
					__builder4.AddComponentParameter(164, "InputType", global::BlazorStrap.InputType.Select);
					__builder4.AddAttribute(165, "placeholder", "Select Account");
					__builder4.AddComponentParameter(166, "Size", global::BlazorStrap.V5.Size.Medium);
					__builder4.AddComponentParameter(167, "Value", NewPermission.AccountTypeId);
					__builder4.AddComponentParameter(168, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => NewPermission.AccountTypeId = __value, NewPermission.AccountTypeId)));
					__builder4.AddComponentParameter(169, "ValueExpression", (global::System.Linq.Expressions.Expression<System.Func<int>>)(() => NewPermission.AccountTypeId));
					__builder4.AddAttribute(170, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddMarkupContent(171, "<option value=\"0\">select account</option>");
						// Options are rebuilt from NewPermission.AccountTypes on each render, so
						// the list follows whatever collection NewPermission holds at that moment.
						// Each option's value is the AccountTypeId, and its text is the
						// AccountType name.
						foreach (var accountType in NewPermission.AccountTypes)
						{
							__builder5.OpenElement(172, "option");
							__builder5.AddAttribute(173, "value", accountType.AccountTypeId);
							__builder5.AddContent(174, accountType.AccountType);
							__builder5.CloseElement();
						}
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(175, "\r\n                ");
					// Shows validation messages for AccountTypeId, for example when a rule on the
					// model rejects the placeholder's 0.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSFeedback<int>>(176);
					__builder4.AddComponentParameter(177, "For", (global::System.Linq.Expressions.Expression<System.Func<int>>)(() => NewPermission.AccountTypeId));
					__builder4.CloseComponent();
					__builder4.CloseElement();
					__builder4.AddMarkupContent(178, "\r\n            ");
					__builder4.OpenElement(179, "div");
					__builder4.AddAttribute(180, "class", "mb-3");
					__builder4.AddMarkupContent(181, "<label for=\"newDescriptionTextArea\" class=\"form-label\">Description</label>\r\n                ");
					__builder4.OpenElement(182, "textarea");
					__builder4.AddAttribute(183, "class", "form-control mb-3 mt-1");
					__builder4.AddAttribute(184, "id", "newDescriptionTextArea");
					__builder4.AddAttribute(185, "rows", "3");
					__builder4.AddAttribute(186, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(NewPermission.Description));
					// Writes NewPermission.Description on every keystroke, just like the edit
					// form's description box.
					__builder4.AddAttribute(187, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => NewPermission.Description = __value, NewPermission.Description));
					__builder4.SetUpdatesAttributeName("value");
					__builder4.CloseElement();
					__builder4.CloseElement();
					__builder4.AddMarkupContent(188, "\r\n            ");
					__builder4.OpenElement(189, "div");
					__builder4.AddAttribute(190, "class", "mb-3");
					__builder4.OpenElement(191, "input");
					__builder4.AddAttribute(192, "class", "form-check-input");
					__builder4.AddAttribute(193, "type", "checkbox");
					__builder4.AddAttribute(194, "id", "newPermissionRestriction");
					// Two-way binding between the checkbox's checked state and
					// NewPermission.IsDeny, committed on change.
					__builder4.AddAttribute(195, "checked", Microsoft.AspNetCore.Components.BindConverter.FormatValue(NewPermission.IsDeny));
					__builder4.AddAttribute(196, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => NewPermission.IsDeny = __value, NewPermission.IsDeny));
					__builder4.SetUpdatesAttributeName("checked");
					__builder4.CloseElement();
					__builder4.AddMarkupContent(197, "\r\n                ");
					__builder4.AddMarkupContent(198, "<label class=\"form-check-label\" for=\"newPermissionRestriction\">\r\n                    Permission is a restriction\r\n                </label>");
					__builder4.CloseElement();
				}
				));
				__builder3.CloseComponent();
				__builder3.AddMarkupContent(199, "\r\n        ");
				__builder3.OpenComponent<global::BlazorStrap.V5.BSModalFooter>(200);
				__builder3.AddAttribute(201, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
					// Cancel closes the modal through its Target. Because OnShow supplies a fresh
					// model on the next opening, leftover input is not carried into the following
					// attempt through that handler.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSButton>(202);
					__builder4.AddComponentParameter(203, "Target", "new-permission-modal");
					__builder4.AddAttribute(204, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddContent(205, "Cancel");
					}
					));
					__builder4.CloseComponent();
					__builder4.AddMarkupContent(206, "\r\n            ");
					// Submits new-permission-form by its DataId. The label text comes from the
					// same SaveLabel shown on the edit modal's button.
					__builder4.OpenComponent<global::BlazorStrap.V5.BSButton>(207);
					__builder4.AddComponentParameter(208, "Target", "new-permission-form");
					__builder4.AddComponentParameter(209, "IsSubmit", true);
					__builder4.AddComponentParameter(210, "Color", global::BlazorStrap.BSColor.Primary);
					__builder4.AddAttribute(211, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder5) => {
						__builder5.AddMarkupContent(212, "<i class=\"bi bi-floppy\"></i> ");
						__builder5.AddContent(213, SaveLabel);
					}
					));
					__builder4.CloseComponent();
				}
				));
				__builder3.CloseComponent();
			}
			));
			__builder2.CloseComponent();
		}
		));
		__builder.CloseComponent();
		__builder.AddMarkupContent(214, "\r\n\r\n");
		// Page-local style that shrinks the text of the table header carrying the
		// permission-header class.
		__builder.AddMarkupContent(215, "<style>\r\n    .permission-header {\r\n        font-size: 0.9em !important;\r\n    }\r\n</style>");
	}
}
