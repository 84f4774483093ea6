/*
 * A routed Blazor page for the "Employee" role renders a year number input, a split button whose
 * menu lists fixed period years, and then a static table and buttons. The year input writes
 * selectedYear through a two-way binder. Clicks inside the button group toggle the menu through
 * isDropdownOpen and dropdownDisplay. Choosing a year only rewrites the button caption through
 * SetPeriod. recentYears is built from selectedYear in OnInitialized and rebuilt by
 * SetSelectedYear.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PolicyTrackerBlazor.Client.Pages
{
    /// <summary>
    /// Only users in the "Employee" role can reach this page, and it is served at "/divisions".
    /// </summary>
    [Authorize(Roles = "Employee")]
    [Microsoft.AspNetCore.Components.RouteAttribute("/divisions")]
    public class Divisions : ComponentBase
    {
        /// <summary>
        /// selectedYear is bound two-way to the number input. recentYears holds that year and the two
        /// years before it.
        /// </summary>
        private int selectedYear;
        /// <summary>
        /// The array is ordered newest first, so a selectedYear of 2025 gives {2025, 2024, 2023}.
        /// </summary>
        private int[] recentYears;
        /// <summary>
        /// This is the caption of the main button. It starts as a prompt, and SetPeriod replaces it
        /// once a year is picked.
        /// </summary>
        private string selectedYearText;
        /// <summary>
        /// isDropdownOpen and dropdownDisplay must change together, and only ToggleDropdown does
        /// this. The bool feeds aria-expanded and the string feeds the menu's CSS display.
        /// </summary>
        private bool isDropdownOpen;
        private string dropdownDisplay;
        /// <summary>
        /// The dropdown shows one item for each entry, in list order.
        /// </summary>
        private List<int> periodYears;

        //  2020 - 2025
        public Divisions()
        {
            // The page starts on the current local year. recentYears is derived from it in
            // OnInitialized.
            selectedYear = DateTime.Now.Year;
            selectedYearText = "Select Period:";
            // The menu starts hidden, which matches isDropdownOpen starting as false.
            dropdownDisplay = "none";
            periodYears = new List<int>
            {
            2020,
            2021,
            2022,
            2023,
            2024,
            2025
            };
        }

        /// <summary>
        /// recentYears is derived here, after the constructor has set selectedYear, so both start
        /// from the same year.
        /// </summary>
        protected override void OnInitialized()
        {
            recentYears = new int[] { selectedYear, selectedYear - 1, selectedYear - 2 };
        }

        /// <summary>
        /// This rebuilds the three-year window. Typing in the number input only writes selectedYear
        /// and leaves recentYears as it was.
        /// </summary>
        private void SetSelectedYear(int year)
        {
            selectedYear = year;
            // This uses the same three-year shape as OnInitialized. For example, year 2010 gives
            // {2010, 2009, 2008}.
            recentYears = new int[] { selectedYear, selectedYear - 1, selectedYear - 2 };
        }

        private void ToggleDropdown()
        {
            isDropdownOpen = !isDropdownOpen;
            // The value goes straight into the menu's style attribute, so only "block" or "none"
            // should be stored.
            dropdownDisplay = isDropdownOpen ? "block" : "none";
        }

        /// <summary>
        /// This only changes the button caption. selectedYear and recentYears are left untouched.
        /// </summary>
        private void SetPeriod(int year)
        {
            // For example, picking 2023 sets the caption to "Selected Period: 2023".
            selectedYearText = $"Selected Period: {year}";
        }

        /// <summary>
        /// Sequence numbers are fixed constants that the diff uses to match frames between renders.
        /// The loop body reuses 33 to 37 for every year, which is allowed inside a loop. New frames
        /// need their own static numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!--Jordan Sample - 54717 - Employee Settings ->\r\n    ");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "d-flex justify-content-center bd-highlight");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "mr-3");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "form-floating");
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "type", "number");
            builder.AddAttribute(9, "class", "form-control");
            // The value is formatted with the invariant culture, and the binder below parses it
            // back with the same culture. This keeps the two conversions symmetric.
            builder.AddAttribute(10, "value", BindConverter.FormatValue(selectedYear, CultureInfo.InvariantCulture));
            builder.AddAttribute(11, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => selectedYear = value, selectedYear, CultureInfo.InvariantCulture));
            // Marks "value" as the attribute the onchange binder updates, so the renderer keeps
            // the DOM value in step with selectedYear.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n            ");
            builder.AddMarkupContent(13, "<label for=\"floatingInput\">Select Period Year</label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(14, "\r\n\r\n    ");

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "btn-group");
            // This handler sits on the wrapper around both buttons and the menu. Clicking a menu
            // item runs SetPeriod and then bubbles up here, so the menu closes after each choice.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleDropdown));
            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "type", "button");
            builder.AddAttribute(20, "class", "btn btn-info");
            builder.AddContent(21, selectedYearText);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n        ");
            builder.OpenElement(23, "button");
            builder.AddAttribute(24, "type", "button");
            builder.AddAttribute(25, "class", "btn btn-info dropdown-toggle dropdown-toggle-split");
            builder.AddAttribute(26, "data-bs-toggle", "dropdown");
            // bool.ToString gives "True" or "False", so it is lowercased to the "true" or "false"
            // that aria-expanded expects.
            builder.AddAttribute(27, "aria-expanded", isDropdownOpen.ToString().ToLower());
            builder.AddMarkupContent(28, "<span class=\"visually-hidden\">Toggle Dropdown</span>");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n        ");
            builder.OpenElement(30, "ul");
            builder.AddAttribute(31, "class", "dropdown-menu");
            builder.AddAttribute(32, "style", $"display: {dropdownDisplay}");
            // The foreach variable is fresh on each iteration, so each item's lambda passes its
            // own year to SetPeriod.
            foreach (var year in periodYears)
            {
                builder.OpenElement(33, "li");
                builder.OpenElement(34, "a");
                builder.AddAttribute(35, "class", "dropdown-item");
                builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetPeriod(year)));
                builder.AddContent(37, year);
                builder.CloseElement();
                builder.CloseElement();
            }
            // The divider and the "Custom" entry are plain markup with no callback, so clicking
            // them only triggers the wrapper's toggle.
            builder.AddMarkupContent(38, "<li><hr class=\"dropdown-divider\"></li>\r\n            ");
            builder.AddMarkupContent(39, "<li><a class=\"dropdown-item\" href=\"#\">Custom</a></li>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(40, "\r\n\r\n\r\n\r\n\r\n\r\n");
            // This table is fixed markup and reads none of the component's fields.
            builder.AddMarkupContent(41, "<table class=\"table table-borderless\"><thead><tr><th scope=\"col\">Division Name</th>\r\n      <th scope=\"col\">Division Percentage</th>\r\n      <th scope=\"col\">Period End</th></tr></thead>\r\n  <tbody><tr><th scope=\"row\">Strawhat</th>\r\n      <td>3,500,000,000</td>\r\n      <td>Egg Head</td></tr>\r\n    <tr><th scope=\"row\">Kuja Pirates</th>\r\n      <td>1,659,000,000</td>\r\n      <td>Amazon Lily</td></tr>\r\n    <tr><th scope=\"row\">Marine Headquarters</th>\r\n      <td>Kobe The Hero</td>\r\n      <td>Amazon Lily</td></tr></tbody></table>\r\n\r\n\r\n    ");
            builder.AddMarkupContent(42, "<div class=\"d-flex justify-content-center bd-highlight\"><div class=\"mr-3\"><div class=\"form-floating\"><button type=\"submit\" class=\"btn btn-primary\">Add Period Employee Division</button>\r\n                    <button type=\"submit\" class=\"btn btn-primary\">Save</button></div></div></div>");
        }
    }
}
