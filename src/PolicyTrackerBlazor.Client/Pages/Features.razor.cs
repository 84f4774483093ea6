/*
 * Renders the employee-only feature management page as a hand-built render tree. While Loading is
 * false it shows an Add button and two tabs: an Active table over Features and a Retired table
 * over RetiredFeatures. While Loading is true it shows a spinner instead. Two modal dialogs, one
 * for adding and one for editing, are emitted on every render and are shown or hidden only by
 * their inline display style, driven by AddFeatureModalIsVisible and EditFeatureModalIsVisible.
 * Modal fields bind two-way into NewFeatureDetails and EditFeatureDetails, while row inputs and
 * buttons pass the row's FeatureId or Feature to handlers such as UpdateLiveDate, OpenEditModal
 * and UpdateRetiredStatus. Every handler is registered with this component as receiver, so each
 * event re-renders the page and re-reads those flags and collections.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using BlazorStrap;
using BlazorStrap.V5;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Client.Pages;

/// <summary>
/// Maps the page to /Features and marks it as requiring the Employee role. FeaturePage declares no
/// state or handlers of its own, so every flag, list, search term and handler the render tree uses
/// is reached through FeatureBase.
/// </summary>
[Route("/Features")]
[Authorize(Roles = "Employee")]
public class FeaturePage : FeatureBase
{
    /// <summary>
    /// Overrides the ComponentBase render method directly instead of using Razor markup. The
    /// integer given to each Open or Add call is a sequence number that Blazor's diff uses to match
    /// frames between renders. Each number must be a fixed literal tied to its place in the source,
    /// not computed at run time. Frames inside a loop reuse the same numbers on every iteration,
    /// which the diff expects. When inserting frames, give them new literal numbers that keep the
    /// source order increasing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The header, tabs and tables appear only once loading has finished, so Features and
        // RetiredFeatures are enumerated only in this branch. The two modals after the if/else are
        // built in both branches.
        if (!Loading)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "topnav");
            builder.AddMarkupContent(2, "<h1>Features</h1>\r\n        ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "w-100 d-flex justify-content-end");
            // This button only opens the add dialog through OpenNewFeatureModal. The feature is
            // created later, by the Save button in that dialog's footer.
            builder.OpenComponent<BSButton>(5);
            builder.AddComponentParameter(6, "Class", "btn btn-info mb-3");
            builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenNewFeatureModal()));
            // AddMarkupContent inserts its string as raw HTML, so the icon element is parsed as
            // markup. The data values in the rows below go through AddContent instead.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                content.AddMarkupContent(9, "<i class=\"fa fa-add\">Add New Feature</i>")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n");

            // With IsTabs set, BSNav renders a tab strip. Each BSNavItem below supplies its header
            // through TabLabel and its panel body through TabContent, so the Active and Retired
            // tables sit in separate panels.
            builder.OpenComponent<BSNav>(11);
            builder.AddComponentParameter(12, "IsTabs", true);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(nav =>
            {
                nav.OpenComponent<BSNavItem>(14);
                nav.AddAttribute(15, "TabLabel", (RenderFragment)(label => label.AddContent(16, "Active")));
                nav.AddAttribute(17, "TabContent", (RenderFragment)(tab =>
                {
                    tab.AddMarkupContent(18, "<br>\r\n            ");
                    tab.OpenElement(19, "div");
                    tab.AddAttribute(20, "class", "col-4");
                    // The search box is one-way: its value attribute shows SearchTerm. The oninput
                    // handler sends the current text to OnSearch on every keystroke, rather than
                    // waiting for the box to lose focus.
                    tab.OpenElement(21, "input");
                    tab.AddAttribute(22, "class", "form-control searchBar mb-3");
                    tab.AddAttribute(23, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearch));
                    tab.AddAttribute(24, "type", "text");
                    tab.AddAttribute(25, "value", SearchTerm);
                    tab.AddAttribute(26, "placeholder", "Search Features");
                    tab.CloseElement();
                    tab.CloseElement();
                    tab.AddMarkupContent(27, "\r\n            ");
                    tab.OpenElement(28, "table");
                    tab.AddAttribute(29, "class", "table table-striped table-bordered");
                    tab.AddMarkupContent(30, "<thead><tr><th scope=\"col\">Feature Group</th>\r\n                        <th scope=\"col\">Feature Name</th>\r\n                        <th scope=\"col\">Live Date</th>\r\n                        <th scope=\"col\">Sunset Date</th>\r\n                        <th scope=\"col\">Last Edit</th>\r\n                        <th scope=\"col\">Advanced</th></tr></thead>\r\n                ");
                    tab.OpenElement(31, "tbody");
                    // Each table row is built from one Feature. A C# foreach variable is fresh on
                    // every iteration, so each lambda below captures its own row's feature. That
                    // keeps the date, edit and other handlers tied to the correct FeatureId even
                    // after later rows are built.
                    foreach (Feature feature in Features)
                    {
                        tab.OpenElement(32, "tr");
                        tab.AddAttribute(33, "class", "align-middle");
                        tab.OpenElement(34, "td");
                        // AddContent writes FeatureGroup and the other row values as text nodes.
                        // Any angle brackets in them appear literally instead of being parsed as
                        // HTML.
                        tab.AddContent(35, feature.FeatureGroup);
                        tab.CloseElement();
                        tab.AddMarkupContent(36, "\r\n                            ");
                        tab.OpenElement(37, "td");
                        tab.AddContent(38, feature.FeatureName);
                        tab.AddMarkupContent(39, " <br>\r\n                                ");
                        tab.OpenElement(40, "small");
                        tab.AddAttribute(41, "class", "text-muted");
                        tab.AddContent(42, "Desc: ");
                        tab.AddContent(43, feature.FeatureDescription);
                        tab.AddContent(44, " | Created: ");
                        // The custom pattern MM-dd-yyyy gives a two-digit month, a two-digit day
                        // and a four-digit year, with the dashes kept literally. For example,
                        // month 3 and day 7 render as 03-07- followed by the year.
                        tab.AddContent(45, feature.DateCreatedZoned.ToString("MM-dd-yyyy"));
                        tab.CloseElement();
                        tab.CloseElement();
                        tab.AddMarkupContent(46, "\r\n                            ");
                        tab.OpenElement(47, "td");
                        // Unlike the date fields in the add dialog, this live-date cell is a plain
                        // text input with no two-way binding. It displays the formatted date, and
                        // on change it passes the raw ChangeEventArgs plus the row's FeatureId to
                        // UpdateLiveDate. Any reading of the typed text into a date therefore
                        // happens in that handler. onchange fires when the box loses focus or
                        // Enter is pressed, not on each keystroke.
                        tab.OpenElement(48, "input");
                        tab.AddAttribute(49, "type", "text");
                        tab.AddAttribute(50, "class", "form-control");
                        tab.AddAttribute(51, "value", feature.FeatureLiveDateZoned.ToString("MM-dd-yyyy"));
                        tab.AddAttribute(52, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => UpdateLiveDate(e, feature.FeatureId)));
                        tab.CloseElement();
                        tab.CloseElement();
                        tab.AddMarkupContent(53, "\r\n                            ");
                        tab.OpenElement(54, "td");
                        // Uses the same pattern as the live-date column, but sends the row's
                        // FeatureId and raw change event to UpdateSunsetDate.
                        tab.OpenElement(55, "input");
                        tab.AddAttribute(56, "type", "text");
                        tab.AddAttribute(57, "class", "form-control");
                        tab.AddAttribute(58, "value", feature.FeatureSunsetDateZoned.ToString("MM-dd-yyyy"));
                        tab.AddAttribute(59, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => UpdateSunsetDate(e, feature.FeatureId)));
                        tab.CloseElement();
                        tab.CloseElement();
                        tab.AddMarkupContent(60, "\r\n                            ");
                        tab.OpenElement(61, "td");
                        // EmployeeName fills the column headed Last Edit.
                        tab.AddContent(62, feature.EmployeeName);
                        tab.CloseElement();
                        tab.AddMarkupContent(63, "\r\n                            ");
                        tab.OpenElement(64, "td");
                        // The Advanced button passes the whole Feature object to OpenEditModal,
                        // not just its id.
                        tab.OpenComponent<BSButton>(65);
                        tab.AddComponentParameter(66, "Class", "btn btn-primary mx-5");
                        tab.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditModal(feature)));
                        tab.AddAttribute(68, "ChildContent", (RenderFragment)(content =>
                            content.AddMarkupContent(69, "<i class=\"fa fa-edit\">Advanced</i>")));
                        tab.CloseComponent();
                        tab.CloseElement();
                        tab.CloseElement();
                    }
                    tab.CloseElement();
                    tab.CloseElement();
                }));
                nav.CloseComponent();
                nav.AddMarkupContent(70, "\r\n    ");

                // The Retired tab mirrors the Active tab but has its own search box, bound to
                // RetiredSearchTerm and sent to OnSearchRetired. The two tabs therefore keep
                // separate filters.
                nav.OpenComponent<BSNavItem>(71);
                nav.AddAttribute(72, "TabLabel", (RenderFragment)(label => label.AddContent(73, "Retired")));
                nav.AddAttribute(74, "TabContent", (RenderFragment)(tab =>
                {
                    tab.AddMarkupContent(75, "<br>\r\n            ");
                    tab.OpenElement(76, "div");
                    tab.AddAttribute(77, "class", "col-4");
                    tab.OpenElement(78, "input");
                    tab.AddAttribute(79, "class", "form-control searchBar mb-3");
                    tab.AddAttribute(80, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearchRetired));
                    tab.AddAttribute(81, "type", "text");
                    tab.AddAttribute(82, "value", RetiredSearchTerm);
                    tab.AddAttribute(83, "placeholder", "Search Features");
                    tab.CloseElement();
                    tab.CloseElement();
                    tab.AddMarkupContent(84, "\r\n            ");
                    tab.OpenElement(85, "table");
                    tab.AddAttribute(86, "class", "table table-striped table-bordered");
                    tab.AddMarkupContent(87, "<thead><tr><th scope=\"col\">Feature Group</th>\r\n                        <th scope=\"col\">Feature Name</th>\r\n                        <th scope=\"col\">Live Date to Sunset Date</th>\r\n                        <th scope=\"col\">Retire(d)?</th>\r\n                        <th scope=\"col\">Last Edit</th></tr></thead>\r\n                ");
                    tab.OpenElement(88, "tbody");
                    // Retired rows are read-only. Their dates are plain text, and the button
                    // calling UpdateRetiredStatus is the only action in the row.
                    foreach (Feature feature in RetiredFeatures)
                    {
                        tab.OpenElement(89, "tr");
                        tab.AddAttribute(90, "class", "align-middle");
                        tab.OpenElement(91, "td");
                        tab.AddContent(92, feature.FeatureGroup);
                        tab.CloseElement();
                        tab.AddMarkupContent(93, "\r\n                            ");
                        tab.OpenElement(94, "td");
                        tab.AddContent(95, feature.FeatureName);
                        tab.AddMarkupContent(96, "<br>\r\n                                ");
                        tab.OpenElement(97, "small");
                        // In this tab the description is shown without the Desc: label or the
                        // creation date that the Active tab adds.
                        tab.AddContent(98, feature.FeatureDescription);
                        tab.CloseElement();
                        tab.CloseElement();
                        tab.AddMarkupContent(99, "\r\n                            ");
                        tab.OpenElement(100, "td");
                        // Both dates share one cell as a range. For example, live month 1 day 2
                        // and sunset month 6 day 30 give 01-02-year to 06-30-year.
                        tab.AddContent(101, feature.FeatureLiveDateZoned.ToString("MM-dd-yyyy"));
                        tab.AddContent(102, " to ");
                        tab.AddContent(103, feature.FeatureSunsetDateZoned.ToString("MM-dd-yyyy"));
                        tab.CloseElement();
                        tab.AddMarkupContent(104, "\r\n                            ");
                        tab.OpenElement(105, "td");
                        tab.OpenComponent<BSButton>(106);
                        tab.AddComponentParameter(107, "Class", "btn btn-warning mx-5");
                        // A single click calls UpdateRetiredStatus with only this row's FeatureId.
                        // There is no confirmation step.
                        tab.AddComponentParameter(108, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateRetiredStatus(feature.FeatureId)));
                        tab.AddAttribute(109, "ChildContent", (RenderFragment)(content =>
                            content.AddMarkupContent(110, "\r\n                                    Tag me back in coach\r\n                                ")));
                        tab.CloseComponent();
                        tab.CloseElement();
                        tab.AddMarkupContent(111, "\r\n                            ");
                        tab.OpenElement(112, "td");
                        tab.AddContent(113, feature.EmployeeName);
                        tab.CloseElement();
                        tab.CloseElement();
                    }
                    tab.CloseElement();
                    tab.CloseElement();
                }));
                nav.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else
        {
            // Only this Bootstrap spinner replaces the tabs while Loading is true. The
            // visually-hidden span keeps the Loading text available to screen readers without
            // showing it.
            builder.AddMarkupContent(114, "<div class=\"text-center\"><div class=\"spinner-border\" role=\"status\"><span class=\"visually-hidden\">Loading...</span></div></div>");
        }

        // The add dialog is always in the DOM and is shown purely through its inline display
        // style, not by a script toggling it. Because it is built even during loading,
        // NewFeatureDetails and FeatureGroups are read on every render and must be non-null before
        // the first render.
        builder.OpenElement(115, "div");
        builder.AddAttribute(116, "class", "modal");
        builder.AddAttribute(117, "tabindex", "-1");
        // A true AddFeatureModalIsVisible yields the style "display: block;" and a false one
        // yields "display: none;". Opening or closing the dialog therefore only takes effect once
        // a handler changes the flag and the page re-renders.
        builder.AddAttribute(118, "style", "display: " + (AddFeatureModalIsVisible ? "block" : "none") + ";");
        builder.OpenElement(119, "div");
        builder.AddAttribute(120, "class", "modal-dialog");
        builder.OpenElement(121, "div");
        builder.AddAttribute(122, "class", "modal-content");
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "modal-header");
        builder.AddMarkupContent(125, "<h5 class=\"modal-title\">Add New Feature</h5>\r\n                ");
        // The header X button and the footer Cancel button both call ModalClose with the same key,
        // so they close the add dialog in exactly the same way.
        builder.OpenComponent<BSButton>(126);
        builder.AddComponentParameter(127, "type", "button");
        builder.AddComponentParameter(128, "class", "btn-close");
        builder.AddComponentParameter(129, "data-dismiss", "modal");
        builder.AddComponentParameter(130, "aria-label", "Close");
        builder.AddComponentParameter(131, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalClose("addFeatureModal")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(132, "\r\n            ");
        builder.OpenElement(133, "div");
        builder.AddAttribute(134, "class", "modal-body");

        builder.OpenElement(135, "div");
        builder.AddAttribute(136, "class", "mb-3");
        builder.AddMarkupContent(137, "<label for=\"featureName\">Name:</label>\r\n                    ");
        builder.OpenElement(138, "input");
        builder.AddAttribute(139, "type", "text");
        builder.AddAttribute(140, "id", "featureName");
        builder.AddAttribute(141, "class", "form-control");
        // FormatValue and CreateBinder together are what @bind expands to. The value attribute
        // shows the current NewFeatureDetails.FeatureName, and the onchange binder writes the
        // edited string back into that property when the field loses focus.
        builder.AddAttribute(142, "value", BindConverter.FormatValue(NewFeatureDetails.FeatureName));
        builder.AddAttribute(143, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => NewFeatureDetails.FeatureName = value, NewFeatureDetails.FeatureName));
        // SetUpdatesAttributeName marks the onchange handler above as the one that updates the
        // value attribute. This lets the renderer keep the element's value in step with what the
        // user typed across re-renders.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(144, "\r\n                ");

        builder.OpenElement(145, "div");
        builder.AddAttribute(146, "class", "mb-3");
        builder.AddMarkupContent(147, "<label for=\"featureDesc\">Feature Description:</label>\r\n                    ");
        builder.OpenElement(148, "input");
        builder.AddAttribute(149, "type", "text");
        builder.AddAttribute(150, "id", "featureDesc");
        builder.AddAttribute(151, "class", "form-control");
        builder.AddAttribute(152, "value", BindConverter.FormatValue(NewFeatureDetails.FeatureDescription));
        builder.AddAttribute(153, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => NewFeatureDetails.FeatureDescription = value, NewFeatureDetails.FeatureDescription));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(154, "\r\n                ");

        builder.OpenElement(155, "div");
        builder.AddAttribute(156, "class", "mb-3");
        builder.AddMarkupContent(157, "<label for=\"liveDate\">Live Date:</label>\r\n                    ");
        builder.OpenElement(158, "input");
        // A date input exchanges its value as yyyy-MM-dd no matter how the browser displays it.
        // Formatting and parsing therefore both use that pattern with the invariant culture,
        // converting to and from the DateTimeOffset property.
        builder.AddAttribute(159, "type", "date");
        builder.AddAttribute(160, "id", "liveDate");
        builder.AddAttribute(161, "class", "form-control");
        builder.AddAttribute(162, "value", BindConverter.FormatValue(NewFeatureDetails.FeatureLiveDateZoned, "yyyy-MM-dd", CultureInfo.InvariantCulture));
        builder.AddAttribute(163, "onchange", EventCallback.Factory.CreateBinder(this, (DateTimeOffset value) => NewFeatureDetails.FeatureLiveDateZoned = value, NewFeatureDetails.FeatureLiveDateZoned, "yyyy-MM-dd", CultureInfo.InvariantCulture));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(164, "\r\n                ");

        builder.OpenElement(165, "div");
        builder.AddAttribute(166, "class", "mb-3");
        builder.AddMarkupContent(167, "<label for=\"sunsetDate\">Sunset Date:</label>\r\n                    ");
        builder.OpenElement(168, "input");
        builder.AddAttribute(169, "type", "date");
        builder.AddAttribute(170, "id", "sunsetDate");
        builder.AddAttribute(171, "class", "form-control");
        // Uses the same yyyy-MM-dd round trip as the live date, stored into
        // FeatureSunsetDateZoned.
        builder.AddAttribute(172, "value", BindConverter.FormatValue(NewFeatureDetails.FeatureSunsetDateZoned, "yyyy-MM-dd", CultureInfo.InvariantCulture));
        builder.AddAttribute(173, "onchange", EventCallback.Factory.CreateBinder(this, (DateTimeOffset value) => NewFeatureDetails.FeatureSunsetDateZoned = value, NewFeatureDetails.FeatureSunsetDateZoned, "yyyy-MM-dd", CultureInfo.InvariantCulture));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(174, "\r\n                ");

        builder.OpenElement(175, "div");
        builder.AddAttribute(176, "class", "mb-3");
        builder.AddMarkupContent(177, "<label for=\"featureGroup\">Feature Group:</label>\r\n                    ");
        // BSInput<int> with InputType.Select renders a dropdown whose chosen option value becomes
        // an int. Value, ValueChanged and ValueExpression together form two-way component binding,
        // and the expression names NewFeatureDetails.FeatureGroupId as the bound field.
        builder.OpenComponent<BSInput<int>>(178);
        builder.AddComponentParameter(179, "InputType", InputType.Select);
        builder.AddComponentParameter(180, "id", "featureGroup");
        builder.AddComponentParameter(181, "Value", NewFeatureDetails.FeatureGroupId);
        builder.AddComponentParameter(182, "ValueChanged", EventCallback.Factory.Create<int>(this, (int value) => NewFeatureDetails.FeatureGroupId = value));
        builder.AddComponentParameter(183, "ValueExpression", (Expression<Func<int>>)(() => NewFeatureDetails.FeatureGroupId));
        builder.AddComponentParameter(184, "ChildContent", (RenderFragment)(options =>
        {
            options.AddMarkupContent(185, "<option value>-- Select --</option>");
            // Adds one option per FeatureGroup, with FeatureGroupId as the value and
            // FeatureGroupName as the label. An empty FeatureGroups leaves only the placeholder
            // option.
            foreach (FeatureGroup group in FeatureGroups)
            {
                options.OpenElement(186, "option");
                options.AddAttribute(187, "value", group.FeatureGroupId);
                options.AddContent(188, group.FeatureGroupName);
                options.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(189, "\r\n                ");

        builder.OpenElement(190, "div");
        builder.AddAttribute(191, "class", "mb-3");
        // InputCheckbox receives the Value, ValueChanged and ValueExpression trio written out by
        // hand, which is what @bind-Value expands to for a component. ValueChanged writes the
        // ticked state straight into NewFeatureDetails.IsAvailableToWholesaler.
        builder.OpenComponent<InputCheckbox>(192);
        builder.AddComponentParameter(193, "id", "IsAvailableToWholesaler");
        builder.AddComponentParameter(194, "class", "form-check-input");
        builder.AddComponentParameter(195, "Value", NewFeatureDetails.IsAvailableToWholesaler);
        builder.AddComponentParameter(196, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => NewFeatureDetails.IsAvailableToWholesaler = value));
        builder.AddComponentParameter(197, "ValueExpression", (Expression<Func<bool>>)(() => NewFeatureDetails.IsAvailableToWholesaler));
        builder.CloseComponent();
        builder.AddMarkupContent(198, "\r\n                    ");
        builder.AddMarkupContent(199, "<label class=\"form-check-label\" for=\"IsAvailableToWholesaler\">Available to Wholesaler</label>");
        builder.CloseElement();
        builder.AddMarkupContent(200, "\r\n                ");

        builder.OpenElement(201, "div");
        builder.AddAttribute(202, "class", "mb-3");
        // Uses the same checkbox binding pattern, targeting NewFeatureDetails.VisibleOnHomeScreen.
        builder.OpenComponent<InputCheckbox>(203);
        builder.AddComponentParameter(204, "id", "VisibleOnHomeScreen");
        builder.AddComponentParameter(205, "class", "form-check-input");
        builder.AddComponentParameter(206, "Value", NewFeatureDetails.VisibleOnHomeScreen);
        builder.AddComponentParameter(207, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => NewFeatureDetails.VisibleOnHomeScreen = value));
        builder.AddComponentParameter(208, "ValueExpression", (Expression<Func<bool>>)(() => NewFeatureDetails.VisibleOnHomeScreen));
        builder.CloseComponent();
        builder.AddMarkupContent(209, "\r\n                    ");
        builder.AddMarkupContent(210, "<label class=\"form-check-label\" for=\"VisibleOnHomeScreen\">Visible On Home Screen</label>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(211, "\r\n            ");

        builder.OpenElement(212, "div");
        builder.AddAttribute(213, "class", "modal-footer");
        // Cancel uses the same ModalClose key as the header X button. Nothing in this markup
        // clears NewFeatureDetails, so any values already typed stay in it.
        builder.OpenComponent<BSButton>(214);
        builder.AddComponentParameter(215, "class", "btn-secondary d-flex justify-content-lg-center");
        builder.AddComponentParameter(216, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalClose("addFeatureModal")));
        builder.AddAttribute(217, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(218, "\r\n                    Cancel\r\n                ")));
        builder.CloseComponent();
        builder.AddMarkupContent(219, "\r\n                ");
        builder.OpenComponent<BSButton>(220);
        builder.AddComponentParameter(221, "class", "btn-primary d-flex justify-content-lg-center");
        // Save calls AddNewFeature with whatever NewFeatureDetails holds. No form-level validation
        // runs before this call.
        builder.AddComponentParameter(222, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewFeature()));
        builder.AddAttribute(223, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(224, "\r\n                    Save\r\n                ")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(225, "\r\n\r\n");

        // The edit dialog uses the same show and hide mechanism, keyed on
        // EditFeatureModalIsVisible, with its fields bound into EditFeatureDetails. It is also
        // built during loading, so EditFeatureDetails must be non-null from the first render.
        builder.OpenElement(226, "div");
        builder.AddAttribute(227, "class", "modal");
        builder.AddAttribute(228, "tabindex", "-1");
        builder.AddAttribute(229, "style", "display: " + (EditFeatureModalIsVisible ? "block" : "none") + ";");
        builder.OpenElement(230, "div");
        builder.AddAttribute(231, "class", "modal-dialog");
        builder.OpenElement(232, "div");
        builder.AddAttribute(233, "class", "modal-content");
        builder.OpenElement(234, "div");
        builder.AddAttribute(235, "class", "modal-header");
        builder.AddMarkupContent(236, "<h5 class=\"modal-title\">Edit Feature Name</h5>\r\n                ");
        builder.OpenComponent<BSButton>(237);
        builder.AddComponentParameter(238, "type", "button");
        builder.AddComponentParameter(239, "class", "btn-close");
        builder.AddComponentParameter(240, "data-dismiss", "modal");
        builder.AddComponentParameter(241, "aria-label", "Close");
        builder.AddComponentParameter(242, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalClose("editFeatureModal")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(243, "\r\n            ");
        builder.OpenElement(244, "div");
        builder.AddAttribute(245, "class", "modal-body");

        builder.OpenElement(246, "div");
        builder.AddAttribute(247, "class", "mb-3");
        builder.AddMarkupContent(248, "<label for=\"imageUrl\">Image Url:</label>\r\n                    ");
        builder.OpenElement(249, "input");
        builder.AddAttribute(250, "type", "text");
        builder.AddAttribute(251, "id", "imageUrl");
        builder.AddAttribute(252, "class", "form-control");
        // Each field writes straight into EditFeatureDetails when it loses focus, before Save is
        // pressed. Cancel calls only ModalClose, so any undoing of those edits depends on
        // ModalClose or on how OpenEditModal fills EditFeatureDetails.
        builder.AddAttribute(253, "value", BindConverter.FormatValue(EditFeatureDetails.ImageUrl));
        builder.AddAttribute(254, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => EditFeatureDetails.ImageUrl = value, EditFeatureDetails.ImageUrl));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(255, "\r\n                ");

        builder.OpenElement(256, "div");
        builder.AddAttribute(257, "class", "mb-3");
        builder.AddMarkupContent(258, "<label for=\"featureDescription\">Feature Description:</label>\r\n                    ");
        builder.OpenElement(259, "input");
        builder.AddAttribute(260, "type", "text");
        builder.AddAttribute(261, "id", "featureDescription");
        builder.AddAttribute(262, "class", "form-control");
        builder.AddAttribute(263, "value", BindConverter.FormatValue(EditFeatureDetails.FeatureDescription));
        builder.AddAttribute(264, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => EditFeatureDetails.FeatureDescription = value, EditFeatureDetails.FeatureDescription));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(265, "\r\n                ");

        builder.OpenElement(266, "div");
        builder.AddAttribute(267, "class", "mb-3");
        builder.AddMarkupContent(268, "<label for=\"featureMenuText\">Feature Menu Text:</label>\r\n                    ");
        builder.OpenElement(269, "input");
        builder.AddAttribute(270, "type", "text");
        builder.AddAttribute(271, "id", "featureMenuText");
        builder.AddAttribute(272, "class", "form-control");
        builder.AddAttribute(273, "value", BindConverter.FormatValue(EditFeatureDetails.MenuText));
        builder.AddAttribute(274, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => EditFeatureDetails.MenuText = value, EditFeatureDetails.MenuText));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(275, "\r\n                ");

        builder.OpenElement(276, "div");
        builder.AddAttribute(277, "class", "mb-3");
        builder.OpenComponent<InputCheckbox>(278);
        // The 2 suffix keeps these ids distinct from the add dialog's checkboxes. Both dialogs are
        // on the page at once, and each label's for attribute must point at its own input.
        builder.AddComponentParameter(279, "id", "IsAvailableToWholesaler2");
        builder.AddComponentParameter(280, "class", "form-check-input");
        builder.AddComponentParameter(281, "Value", EditFeatureDetails.IsAvailableToWholesaler);
        builder.AddComponentParameter(282, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => EditFeatureDetails.IsAvailableToWholesaler = value));
        builder.AddComponentParameter(283, "ValueExpression", (Expression<Func<bool>>)(() => EditFeatureDetails.IsAvailableToWholesaler));
        builder.CloseComponent();
        builder.AddMarkupContent(284, "\r\n                    ");
        builder.AddMarkupContent(285, "<label class=\"form-check-label\" for=\"IsAvailableToWholesaler2\">Available to Wholesaler</label>");
        builder.CloseElement();
        builder.AddMarkupContent(286, "\r\n                ");

        builder.OpenElement(287, "div");
        builder.AddAttribute(288, "class", "mb-3");
        builder.OpenComponent<InputCheckbox>(289);
        builder.AddComponentParameter(290, "id", "VisibleOnHomeScreen2");
        builder.AddComponentParameter(291, "class", "form-check-input");
        builder.AddComponentParameter(292, "Value", EditFeatureDetails.VisibleOnHomeScreen);
        builder.AddComponentParameter(293, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => EditFeatureDetails.VisibleOnHomeScreen = value));
        builder.AddComponentParameter(294, "ValueExpression", (Expression<Func<bool>>)(() => EditFeatureDetails.VisibleOnHomeScreen));
        builder.CloseComponent();
        builder.AddMarkupContent(295, "\r\n                    ");
        builder.AddMarkupContent(296, "<label class=\"form-check-label\" for=\"VisibleOnHomeScreen2\">Visible On Home Screen</label>");
        builder.CloseElement();

        // The group, controller and action fields exist only when IsProgrammer is true. Otherwise
        // this form neither shows nor changes those EditFeatureDetails values, and they reach
        // UpdateFeatureDetails unchanged.
        if (IsProgrammer)
        {
            // These frames sit inside a conditional block, so toggling IsProgrammer inserts or
            // removes the whole row. Their fixed sequence numbers let the diff line up the frames
            // that follow in either case.
            builder.OpenElement(297, "div");
            builder.AddAttribute(298, "class", "row");

            builder.OpenElement(299, "div");
            builder.AddAttribute(300, "class", "col mb-3");
            builder.AddMarkupContent(301, "<label for=\"featureGroup2\">Feature Group:</label>\r\n                        ");
            builder.OpenComponent<BSInput<int>>(302);
            builder.AddComponentParameter(303, "InputType", InputType.Select);
            builder.AddComponentParameter(303, "id", "featureGroup2");
            builder.AddComponentParameter(304, "Value", EditFeatureDetails.FeatureGroupId);
            builder.AddComponentParameter(305, "ValueChanged", EventCallback.Factory.Create<int>(this, (int value) => EditFeatureDetails.FeatureGroupId = value));
            builder.AddComponentParameter(306, "ValueExpression", (Expression<Func<int>>)(() => EditFeatureDetails.FeatureGroupId));
            // Builds the same option list as the add dialog, but the chosen id goes into
            // EditFeatureDetails.FeatureGroupId.
            builder.AddComponentParameter(307, "ChildContent", (RenderFragment)(options =>
            {
                options.AddMarkupContent(308, "<option value=\"null\">-- Select --</option>");
                foreach (FeatureGroup group in FeatureGroups)
                {
                    options.OpenElement(309, "option");
                    options.AddAttribute(310, "value", group.FeatureGroupId);
                    options.AddContent(311, group.FeatureGroupName);
                    options.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(312, "\r\n                    ");

            builder.OpenElement(313, "div");
            builder.AddAttribute(314, "class", "col mb-3");
            builder.AddMarkupContent(315, "<label for=\"targetController\">Target Controller:</label>\r\n                        ");
            builder.OpenElement(316, "input");
            builder.AddAttribute(317, "type", "text");
            builder.AddAttribute(318, "id", "targetController");
            builder.AddAttribute(319, "class", "form-control");
            // ControllerName and, in the next field, ActionName are bound as plain strings with no
            // checking in this markup.
            builder.AddAttribute(320, "value", BindConverter.FormatValue(EditFeatureDetails.ControllerName));
            builder.AddAttribute(321, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => EditFeatureDetails.ControllerName = value, EditFeatureDetails.ControllerName));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(322, "\r\n                    ");

            builder.OpenElement(323, "div");
            builder.AddAttribute(324, "class", "col mb-3");
            builder.AddMarkupContent(325, "<label for=\"targetAction\">Target Action:</label>\r\n                        ");
            builder.OpenElement(326, "input");
            builder.AddAttribute(327, "type", "text");
            builder.AddAttribute(328, "id", "targetAction");
            builder.AddAttribute(329, "class", "form-control");
            builder.AddAttribute(330, "value", BindConverter.FormatValue(EditFeatureDetails.ActionName));
            builder.AddAttribute(331, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => EditFeatureDetails.ActionName = value, EditFeatureDetails.ActionName));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // This field sits outside the IsProgrammer block, so every user of the page can see and
        // change OffsiteFeatureUrl.
        builder.OpenElement(332, "div");
        builder.AddAttribute(333, "class", "mb-3");
        builder.AddMarkupContent(334, "<label for=\"externalFeatureUrl\">External Feature Url:</label>\r\n                    ");
        builder.OpenElement(335, "input");
        builder.AddAttribute(336, "type", "text");
        builder.AddAttribute(337, "id", "externalFeatureUrl");
        builder.AddAttribute(338, "class", "form-control");
        builder.AddAttribute(339, "value", BindConverter.FormatValue(EditFeatureDetails.OffsiteFeatureUrl));
        builder.AddAttribute(340, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => EditFeatureDetails.OffsiteFeatureUrl = value, EditFeatureDetails.OffsiteFeatureUrl));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        // Closes modal-body. Every OpenElement and OpenComponent needs exactly one matching close
        // call, because an unbalanced render tree fails when it is rendered.
        builder.CloseElement();
        builder.AddMarkupContent(341, "\r\n            ");

        builder.OpenElement(342, "div");
        builder.AddAttribute(343, "class", "modal-footer");
        builder.OpenComponent<BSButton>(344);
        builder.AddComponentParameter(345, "class", "btn-secondary d-flex justify-content-lg-center");
        builder.AddComponentParameter(346, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalClose("editFeatureModal")));
        builder.AddAttribute(347, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(348, "\r\n                    Cancel\r\n                ")));
        builder.CloseComponent();
        builder.AddMarkupContent(349, "\r\n                ");
        builder.OpenComponent<BSButton>(350);
        builder.AddComponentParameter(351, "class", "btn-primary d-flex justify-content-lg-center");
        // Save hands off to UpdateFeatureDetails, which works from whatever EditFeatureDetails
        // holds after the bindings above. This markup only reacts to EditFeatureModalIsVisible, so
        // hiding the dialog after saving depends on the handler changing that flag.
        builder.AddComponentParameter(352, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateFeatureDetails()));
        builder.AddAttribute(353, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(354, "\r\n                    Save\r\n                ")));
        builder.CloseComponent();
        // These four closes end, in order, the footer, modal-content, modal-dialog and the outer
        // modal div.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
