/*
 * Keeps an in-memory list of error logs for a single day and serves it to a paged data table. The
 * page first loads today's logs; a valid date in the search box replaces the list with that day's
 * logs. FetchItems filters, sorts and pages the list in memory, 20 rows at a time. A custom filter
 * text takes priority over a column filter, and a column filter takes priority over sorting.
 * CustomFilter stores the filter text and sends the table back to page 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared.Logging;
using PolicyTrackerBlazor.Client.Managers;
using ZenvotraApi.Shared;
using Blazored.Modal;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraComponentLibraryEx.Services;
using ZenvotraComponentLibraryEx.Components;
using PolicyTrackerBlazor.Client.Helpers;
using ZenvotraComponentLibraryEx.Helpers;
using BlazorStrap;
using BlazorStrap.V5;
using BlazorStrap.Shared.Components.Datatable;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class ErrorLogsReportBase : PolicyTrackerBlazorComponentBase
    {
        [Inject]
        public ErrorLogManager ErrorLogManager { get; set; }

        public List<ErrorLog> ErrorLogsData { get; set; } = new List<ErrorLog>();

        /// <summary>
        /// UtcNow.Date is midnight of the current UTC day, so the first load asks for today's logs
        /// at offset zero.
        /// </summary>
        public DateTimeOffset currentDate = DateTimeOffset.UtcNow.Date;
        public DateTimeOffset errorLogDate { get; private set; }
        public required bool Loading { get; set; }
        public string dateSearched { get; set; }
        public string ValidationMsg { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The day's logs are loaded before the base initialisation runs, so the first render
            // already shows them.
            ErrorLogsData = await ErrorLogManager.GetErrorLogs(currentDate);
            await base.OnInitializedAsync();
            StateHasChanged();
        }

        public async Task OnClickHandler(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
        {
            // A missing, empty (a cleared date box) or unreadable entry gets the validation message
            // below instead of a search.
            if (DateTimeOffset.TryParse(dateSearched, out var newDate))
            {
                ValidationMsg = null;
                Loading = true;
                ErrorLogsData = await ErrorLogManager.GetErrorLogs(newDate);
                // Only a successful search clears the box; a rejected entry stays visible next to
                // the message.
                dateSearched = null;
            }
            else
            {
                ValidationMsg = "Please enter a valid date!";
            }
            // Both branches reach this line, so the loading flag is always cleared.
            Loading = false;
            StateHasChanged();
        }

        // customFilter
        public string _customFilter;
        public BSDataTable<ErrorLog> _customFilterRef = new BSDataTable<ErrorLog>();
        public readonly int _startPage = 1;
        public string _dateSet;

        public void CustomFilter(string e)
        {

            // The text is kept as typed; FetchItems lowers it on each call.
            _customFilter = e;
            // The view goes back to the first page so a shorter filtered result is not shown from
            // a page past its end.
            _customFilterRef.Page = 1;
            _customFilterRef.Refresh();
        }

        public async Task<(IEnumerable<ErrorLog> items, int count)> FetchItems(DataRequest dataRequest)
        {
            return await Task.Run(() =>
            {
                // The count is the number of rows before paging, so the pager can size itself; the
                // filter branches replace it with their match count.
                int count = this.ErrorLogsData.Count();

                //Use the custom filter option
                if (!string.IsNullOrEmpty(_customFilter))
                {
                    // One text is matched against four fields, and any single hit keeps the row.
                    // For example, "api" matches an ErrorSource of "WebAPI". The numeric id is
                    // compared as digits.
                    var customFilterQuery = ErrorLogsData.Where(q =>

                        q.ErrorSource.ToLower().Contains(_customFilter.ToLower())
                        || q.TriggeredByUser.ToLower().Contains(_customFilter.ToLower())
                        || q.ErrorLogId.ToString().Contains(_customFilter.ToLower())
                        || q.UrlOrFormName.ToLower().Contains(_customFilter.ToLower()));

                    var customFilterData = customFilterQuery.ToList();
                    count = customFilterData.Count();

                    // The page index is multiplied by the page size of 20, so Page 2 skips 40 rows
                    // and returns rows 41 to 60.
                    return (customFilterData.Skip(dataRequest.Page * 20).Take(20), count);
                }
                else
                {
                    // A column filter needs both the column and the text; here the sort settings
                    // are not applied.
                    if (dataRequest.FilterColumnProperty != null && dataRequest.Filter != null)
                    {
                        // Data and filter text are both lowered; a single filter applies only to
                        // the column it names.
                        var filterData = ErrorLogsData.Where(q => (q.ErrorSource.ToLower().Contains(dataRequest.Filter.ToLower()) && "ErrorSource" == dataRequest.FilterColumn) || (q.TriggeredByUser.ToLower().Contains(dataRequest.Filter.ToLower()) && "TriggeredByUser" == dataRequest.FilterColumn)
                        || (q.UrlOrFormName.ToLower().Contains(dataRequest.Filter.ToLower()) && "UrlOrFormName" == dataRequest.FilterColumn)).ToList();

                        count = filterData.Count();

                        return (filterData.Skip(dataRequest.Page * 20).Take(20), count);
                    }

                    //perform sorting if column is sortable
                    if (dataRequest.SortColumnProperty != null)
                    {
                        // The sort key is read through the column property by reflection for each
                        // row. Sorting removes no rows, so the unfiltered count still holds.
                        if (dataRequest.Descending)
                        {
                            //descending order
                            return (this.ErrorLogsData.OrderByDescending(x => dataRequest.SortColumnProperty.GetValue(x)).Skip(dataRequest.Page * 20).Take(20), count);
                        }

                        //asc order
                        return (this.ErrorLogsData.OrderBy(x => dataRequest.SortColumnProperty.GetValue(x)).Skip(dataRequest.Page * 20).Take(20), count);
                    }

                    return (this.ErrorLogsData.Skip(dataRequest.Page * 20).Take(20), count);
                }
            });
        }
    }
}
