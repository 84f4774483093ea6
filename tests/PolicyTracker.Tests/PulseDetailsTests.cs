/*
 * Covers the Pulse account details page, opened for a seeded account as the default signed-in
 * account by passing its CarrierSubmissionGuid. The tests complete subjectivities and requested
 * changes, remove the account from Pulse, edit a pending email and send a message with an
 * attachment. They also add, edit and delete notes and rename and delete documents. Each action
 * goes through the page and is then read back from Store by GUID; the open modal is found by
 * .modal.d-block, a class that no element carries once a save has closed it.
 */
using AngleSharp.Dom;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using PolicyTracker.Service;
using PolicyTrackerBlazor.Client.Pages.Pulse;
using ZenvotraComponentLibraryEx.Shared;

namespace PolicyTracker.Tests;

public class PulseDetailsTests : PageTest
{
    static readonly Guid HarborBakery = Guid.Parse("c5000000-0000-0000-0000-000000000001");
    static readonly Guid LakesideAuto = Guid.Parse("c5000000-0000-0000-0000-000000000007");
    /// <summary>
    /// GUID of the account that the no-argument SignIn uses; completed changes and new notes must
    /// record it.
    /// </summary>
    static readonly Guid Admin = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000001");

    async Task<IRenderedComponent<Details>> OpenDetails(Guid account)
    {
        await SignIn();
        var page = Render<Details>(p => p.Add(x => x.CarrierSubmissionGuid, account));
        // A non-empty heading shows that the account has loaded.
        page.WaitForAssertion(() => Assert.NotEmpty(page.Find("h3").TextContent));
        return page;
    }

    /// <summary>
    /// Reads straight from Store; Single throws if the GUID is unknown.
    /// </summary>
    PulseRec Account(Guid account) => Store.PulseAccounts.Single(a => a.CarrierSubmissionGuid == account);

    /// <summary>
    /// Compares trimmed text, so padded labels still match; First takes the earliest match in
    /// document order, which matters where several elements share a label such as Complete or Save.
    /// </summary>
    static IElement Clickable(IRenderedComponent<Details> page, string css, string text) =>
        page.FindAll(css).First(e => e.TextContent.Trim() == text);

    [Fact]
    public async Task Completing_a_subjectivity_marks_it_received()
    {
        var page = await OpenDetails(HarborBakery);

        await page.ClickOn(() => Clickable(page, "a", "Complete"));

        // Only the first subjectivity is checked, the one that the first Complete link acts on.
        page.WaitForAssertion(() => Assert.Equal("Received", Account(HarborBakery).SubjectivityList.First().Status));
        // That row must then read name, Received and N/A across its cells.
        page.WaitForAssertion(() => Assert.Equal("Signed application|Received|N/A", string.Join("|",
            page.FindAll("tr").First(r => r.TextContent.Contains("Signed application")).Children.Select(c => c.TextContent))));
    }

    [Fact]
    public async Task Completing_a_change_moves_it_to_the_completed_changes()
    {
        // This account has an open change request, whose Complete link is an a.link.
        var page = await OpenDetails(LakesideAuto);

        await page.ClickOn(() => Clickable(page, "a.link", "Complete"));

        // The change moves between lists instead of being flagged: it joins the completed ones
        // with the completer's GUID, the requested list empties, and its heading disappears.
        page.WaitForAssertion(() => Assert.Contains(Account(LakesideAuto).CompletedChangesRequested,
            c => c.Request == "Add a tow truck to the schedule" && c.CompletedByEmployeeGuid == Admin));
        Assert.Empty(Account(LakesideAuto).ChangesRequested);
        page.WaitForAssertion(() => Assert.DoesNotContain("Changes Requested", page.Markup));
        Assert.Contains("Add a tow truck to the schedule", page.FindAll(".card").First(c => c.TextContent.Contains("Completed Changes")).TextContent);
    }

    [Fact]
    public async Task Removing_from_Pulse_takes_the_account_out_and_says_so()
    {
        // The toast host is rendered before the page so that it is there to show the removal
        // message.
        var toasts = Render<Toast>();
        var page = await OpenDetails(HarborBakery);

        await page.ClickOn(() => Clickable(page, "a.btn-danger", "Remove from Pulse"));

        // The account record stays in the store with InPulse cleared.
        page.WaitForAssertion(() => Assert.False(Account(HarborBakery).InPulse));
        toasts.WaitForAssertion(() => Assert.Contains("Account successfully removed from pulse", toasts.Markup));
    }

    [Fact]
    public async Task An_edited_pending_email_is_saved()
    {
        var page = await OpenDetails(HarborBakery);

        await page.ClickOn(() => Clickable(page, "a.link", "Edit"));
        // The edit modal opens prefilled with the stored subject.
        page.WaitForAssertion(() => Assert.Equal("Renewal reminder: Harbor Bakery LLC", page.Find(".modal.d-block input").GetAttribute("value")));
        await page.ChangeOn(".modal.d-block input", "Renewal due: Harbor Bakery LLC");
        await page.ClickOn(() => Clickable(page, ".modal.d-block button", "Save"));

        // Saving closes the modal, and only then is the stored subject checked.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal.d-block")));
        Assert.Equal("Renewal due: Harbor Bakery LLC", Account(HarborBakery).PendingEmails.Single(m => m.PendingEmailGuid == Guid.Parse("e3a10000-0000-0000-0000-000000000001")).CustomizedSubject);
    }

    [Fact]
    public async Task A_message_is_sent_with_its_attachment_stored()
    {
        var page = await OpenDetails(HarborBakery);

        await page.ChangeOn("form input.form-control", "Signed application");
        await page.ChangeOn("form textarea", "Please sign the attached form.");
        // bUnit's InputFile double supplies a text file as if the user had picked it.
        page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Sign here.", "Application form.txt"));
        await page.ClickOn(() => Clickable(page, "form button", "Send"));

        page.WaitForAssertion(() => Assert.Contains("Signed application", page.Find("#docTable").TextContent));
        var log = Account(HarborBakery).Logs.Single(l => l.Subject == "Signed application");
        // The log records the typed body, with the account's contact address as the recipient.
        Assert.Equal(("Please sign the attached form.", "dana@harborins.test"), (log.Body, log.To));
        var doc = Store.Docs.Single(d => d.FileName == "Application form.txt");
        // The attachment is stored as a document filed under the account's GUID, with the uploaded
        // bytes unchanged.
        Assert.Equal(HarborBakery, doc.FolderGuid);
        Assert.Equal("Sign here.", System.Text.Encoding.UTF8.GetString(doc.Bytes));
        Assert.Contains("Application form.txt", page.Markup);
    }

    [Fact]
    public async Task A_sent_email_opens_to_its_body()
    {
        var page = await OpenDetails(HarborBakery);

        // Sent emails appear in the document table as links, labelled by their subject.
        await page.ClickOn(() => Clickable(page, "#docTable a", "Renewal questionnaire"));

        page.WaitForAssertion(() => Assert.Equal("Renewal questionnaire", page.Find(".modal.d-block .modal-title").TextContent));
        Assert.Equal("Please fill in the attached questionnaire.", page.Find(".modal.d-block .modal-body").TextContent.Trim());
    }

    [Fact]
    public async Task A_new_note_is_saved_for_the_account()
    {
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        // The current URI is set to the details page first, so the check after saving shows that
        // the page did not navigate elsewhere.
        navigation.NavigateTo($"/Pulse/Details/{HarborBakery}");
        var page = await OpenDetails(HarborBakery);

        // New Note opens an empty Add Note modal, while a clicked note opens as Edit Note.
        await page.ClickOn(() => Clickable(page, "button", "New Note"));
        page.WaitForAssertion(() => Assert.Equal("Add Note", page.Find(".modal.d-block .modal-title").TextContent));
        await page.ChangeOn(".modal.d-block textarea", "Agent confirmed the second location.");
        await page.ClickOn(() => Clickable(page, ".modal.d-block button", "Save"));

        page.WaitForAssertion(() => Assert.Contains(Account(HarborBakery).Notes,
            n => n.Regarding == "Agent confirmed the second location." && n.ActionByGuid == Admin));
        Assert.EndsWith($"/Pulse/Details/{HarborBakery}", navigation.Uri);
    }

    [Fact]
    public async Task An_edited_note_is_saved()
    {
        var page = await OpenDetails(HarborBakery);

        // Clicking a note's list item opens it in the Edit Note modal.
        await page.ClickOn(() => page.FindAll("li.list-group-item").First(li => li.TextContent.Contains("Called the agent")));
        page.WaitForAssertion(() => Assert.Equal("Edit Note", page.Find(".modal.d-block .modal-title").TextContent));
        await page.ChangeOn(".modal.d-block textarea", "Called the agent; application arrived.");
        await page.ClickOn(() => Clickable(page, ".modal.d-block button", "Save"));

        page.WaitForAssertion(() => Assert.Equal("Called the agent; application arrived.",
            Account(HarborBakery).Notes.Single(n => n.ActivityHistoryGuid == Guid.Parse("a0700000-0000-0000-0000-000000000001")).Regarding));
    }

    [Fact]
    public async Task A_deleted_note_is_gone()
    {
        var page = await OpenDetails(HarborBakery);

        await page.ClickOn(() => page.FindAll("li.list-group-item").First(li => li.TextContent.Contains("Account added to Pulse.")));
        page.WaitForAssertion(() => Assert.Equal("Edit Note", page.Find(".modal.d-block .modal-title").TextContent));
        await page.ClickOn(() => Clickable(page, ".modal.d-block button", "Delete"));

        // Of the two seeded notes, one remains after the delete.
        page.WaitForAssertion(() => Assert.DoesNotContain(Account(HarborBakery).Notes, n => n.Regarding == "Account added to Pulse."));
        Assert.Single(Account(HarborBakery).Notes);
    }

    [Fact]
    public async Task A_renamed_document_keeps_its_new_name()
    {
        var page = await OpenDetails(HarborBakery);

        // Each document list item has its own Rename and Delete buttons, found by their title
        // attribute.
        await page.ClickOn(() => page.FindAll("li.list-group-item").First(li => li.TextContent.Contains("Renewal application.txt")).QuerySelector("button[title=Rename]")!);
        page.WaitForAssertion(() => Assert.Equal("Renewal application.txt", page.Find(".modal.d-block input").GetAttribute("value")));
        await page.ChangeOn(".modal.d-block input", "Signed renewal application.txt");
        await page.ClickOn(() => Clickable(page, ".modal.d-block button", "Save"));

        page.WaitForAssertion(() => Assert.Equal("Signed renewal application.txt",
            Store.Docs.Single(d => d.DocGuid == Guid.Parse("d0c00000-0000-0000-0000-000000000001")).FileName));
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal.d-block")));
    }

    [Fact]
    public async Task A_deleted_document_is_archived_and_leaves_the_list()
    {
        var page = await OpenDetails(HarborBakery);

        await page.ClickOn(() => page.FindAll("li.list-group-item").First(li => li.TextContent.Contains("Loss runs.txt")).QuerySelector("button[title=Delete]")!);

        // Deleting archives the stored document instead of removing it; the list then drops it
        // while the other document stays.
        page.WaitForAssertion(() => Assert.True(Store.Docs.Single(d => d.FileName == "Loss runs.txt").Archived));
        page.WaitForAssertion(() => Assert.DoesNotContain("Loss runs.txt", page.Markup));
        Assert.Contains("Renewal application.txt", page.Markup);
    }
}
