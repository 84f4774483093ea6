using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace PolicyTracker.Tests;

/// <summary>
/// Finds an element and fires its event inside the renderer's dispatcher, so that no render (the tail of
/// a page's load, say) falls between finding and firing, and waits until the handler has finished.
/// </summary>
public static class PageEvents
{
    public static Task On<T>(this IRenderedComponent<T> page, Func<IElement> find, Func<IElement, Task> fire) where T : IComponent =>
        page.InvokeAsync(() => fire(find()));

    public static Task ClickOn<T>(this IRenderedComponent<T> page, string css) where T : IComponent =>
        page.On(() => page.Find(css), e => e.ClickAsync(new MouseEventArgs()));

    public static Task ChangeOn<T>(this IRenderedComponent<T> page, string css, object value) where T : IComponent =>
        page.On(() => page.Find(css), e => e.ChangeAsync(value));

    public static Task InputOn<T>(this IRenderedComponent<T> page, string css, object value) where T : IComponent =>
        page.On(() => page.Find(css), e => e.InputAsync(value));

    public static Task SubmitOn<T>(this IRenderedComponent<T> page, string css) where T : IComponent =>
        page.On(() => page.Find(css), e => e.SubmitAsync());

    public static Task ClickOn<T>(this IRenderedComponent<T> page, Func<IElement> find) where T : IComponent =>
        page.On(find, e => e.ClickAsync(new MouseEventArgs()));

    public static Task ChangeOn<T>(this IRenderedComponent<T> page, Func<IElement> find, object value) where T : IComponent =>
        page.On(find, e => e.ChangeAsync(value));
}
