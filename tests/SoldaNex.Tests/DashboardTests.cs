/*
 * Runs DashboardQuery and DashboardQueryBucket against a real vault, passing a JSON spec, day
 * edges in milliseconds and one label per bucket. The facts check totals, per-day counts and one
 * bucket's list of notes.
 */
using System.Text.Json.Nodes;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The dashboard's widget queries (the README's dashboard paragraph) as PanelHost's dashboardQuery
/// and dashboardBucket call them: a spec, the page's day edges and day labels.
/// </summary>
public sealed class DashboardTests : VaultFixture
{
    private const long Day = 86_400_000;

    [Fact]
    public void WidgetCountsTheTaggedNotesTasksPerDayAndListsOneDaysNotes()
    {
        using var app = CreateVault();
        var today = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        var a = app.CreateDocument(null);
        Save(app, a, "Plan", Doc(Para("#work"), Task("call", false), Task("mail", true), Task("post", true)));
        var b = app.CreateDocument(null);
        Save(app, b, "Trip", Doc(Para("#Work"), Task("pack", false)));
        var c = app.CreateDocument(null);
        Save(app, c, "Other", Doc(Task("read", false)));
        // Three edges make two buckets, yesterday and today, and notes saved now fall in the
        // second.
        long[] edges = [today - Day, today, today + Day];
        string[] days = ["yesterday", "today"];

        var data = JsonNode.Parse(app.DashboardQuery("{\"count\":\"open_tasks\",\"tag\":\"work\"}", edges, days))!;
        // Tags match without regard to case, so #work and #Work both count, with open tasks call
        // and pack making 2; the untagged note is left out.
        Assert.Equal(2, (int)data["total"]!);
        Assert.Equal([0, 2], data["buckets"]!.AsArray().Select(x => (int)x!["count"]!));
        Assert.Equal("today", (string)data["buckets"]![1]!["day"]!);
        // Counting notes by updated date includes all three, whatever their tags.
        Assert.Equal(3, (int)JsonNode.Parse(app.DashboardQuery("{\"count\":\"notes\",\"date\":\"updated\"}", edges, days))!["total"]!);

        // A tag given with its # still matches, and only Plan has done work tasks, two of them.
        var items = JsonNode.Parse(app.DashboardQueryBucket("{\"count\":\"done_tasks\",\"tag\":\"#work\"}", [today, today + Day], ["today"]))!["items"]!.AsArray();
        var item = Assert.Single(items);
        Assert.Equal(a.id, (string)item!["id"]!);
        Assert.Equal(2, (int)item["count"]!);
        // An empty spec over a bucket where nothing was saved gives no items.
        Assert.Empty(JsonNode.Parse(app.DashboardQueryBucket("{}", [today - Day, today], ["yesterday"]))!["items"]!.AsArray());
    }
}
