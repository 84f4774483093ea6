// Stand-in for BlazorStrap's BlazorStrap.Shared namespaces (package not served here): the modal base the
// pages hold modals by, the toaster behind IBlazorStrap.Toaster, and the data table's fetch request.
using System.ComponentModel;
using Microsoft.AspNetCore.Components;

namespace BlazorStrap.Shared.Components.Modal
{
    public abstract class BSModalBase : ComponentBase
    {
        public abstract Task ShowAsync();

        public abstract Task HideAsync();

        public abstract Task CloseAsync();
    }
}

namespace BlazorStrap.Shared.Components.Toaster
{
    /// <summary>
    /// Keeps the toasts that Add queued until each one's CloseAfter has passed; a BSToaster shows them.
    /// </summary>
    public class Toaster
    {
        private readonly List<ToastItem> _toasts = new();

        public event Action Changed;

        public IReadOnlyList<ToastItem> Toasts
        {
            get
            {
                lock (_toasts)
                {
                    return _toasts.ToList();
                }
            }
        }

        public void Add(string content, Action<ToastOptions> options)
        {
            Add(null, content, options);
        }

        public void Add(string title, string content, Action<ToastOptions> options)
        {
            var toast = new ToastItem(title, content, new ToastOptions());
            options?.Invoke(toast.Options);
            lock (_toasts)
            {
                _toasts.Add(toast);
            }
            Changed?.Invoke();
            if (toast.Options.CloseAfter > 0)
            {
                _ = RemoveLaterAsync(toast);
            }
        }

        private async Task RemoveLaterAsync(ToastItem toast)
        {
            await Task.Delay(toast.Options.CloseAfter);
            lock (_toasts)
            {
                _toasts.Remove(toast);
            }
            Changed?.Invoke();
        }
    }

    public class ToastOptions
    {
        public BSColor Color { get; set; }

        /// <summary>Milliseconds until the toast closes; 0 keeps it.</summary>
        public int CloseAfter { get; set; }

        public Toast Toast { get; set; }

        public bool HasIcon { get; set; }
    }

    public class ToastItem
    {
        public ToastItem(string title, string content, ToastOptions options)
        {
            Title = title;
            Content = content;
            Options = options;
        }

        public string Title { get; }

        public string Content { get; }

        public ToastOptions Options { get; }
    }
}

namespace BlazorStrap.Shared.Components.Datatable
{
    /// <summary>What a BSDataTable asks its FetchItems for.</summary>
    public class DataRequest
    {
        /// <summary>Zero-based page.</summary>
        public int Page { get; set; }

        public string Filter { get; set; }

        public string FilterColumn { get; set; }

        public PropertyDescriptor FilterColumnProperty { get; set; }

        public PropertyDescriptor SortColumnProperty { get; set; }

        public bool Descending { get; set; }
    }
}
