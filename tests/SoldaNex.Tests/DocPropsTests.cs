/*
 * Checks DocProps, which turns a note's stored property JSON into the rows of the Info and
 * Appearance panels, builds patches that add, edit and remove custom rows, computes size and
 * counts from a note body, and clamps zoom and cover values. The same stored object is reused
 * across several calls, so each patch method must leave it unchanged; otherwise later asserts,
 * such as the removal result, would see keys an earlier patch added.
 */
using System.Text.Json.Nodes;
using SoldaNex;
using Xunit;

public class DocPropsTests
{
    [Fact]
    public void InfoAndAppearanceSplitTheKeysAndCustomRowsFollowInfoInStoredOrder()
    {
        // The order array mixes a built-in key, two custom keys and two non-string entries. The
        // expected rows show the non-strings dropped and the custom keys appended after the fixed
        // Info keys as b then a, in stored order rather than sorted.
        var stored = JsonNode.Parse("""{"order":["custom:b","icon","custom:a",7,{"x":1}]}""")!.AsObject();

        var info = DocProps.Rows(DocProps.Panel.Info, stored);
        var appearance = DocProps.Rows(DocProps.Panel.Appearance, stored);

        Assert.Equal(["type", "description", "locked", "author", "created", "modified", "accessed", "size",
            "char_count", "word_count", "color_tags", "word_tags", "custom:b", "custom:a"], info);
        Assert.Equal(["icon", "width", "title_align", "align", "bg_color", "note_bg_color", "text_color",
            "background_image", "cover_image", "cover_spacing"], appearance);
    }

    [Fact]
    public void CustomRowsAreAddedEditedAndRemovedAsPatchesWithTheirVisibility()
    {
        var stored = JsonNode.Parse("""
            {"order":["custom:a"],"custom":{"custom:a":{"title":"Due","value":"May"}},"visible":{"icon":false,"custom:a":true}}
            """)!.AsObject();

        // The new key is not fixed by the test, so it is read back from the result and only its
        // prefix is checked.
        var (added, key) = DocProps.AddCustomPropPatch(stored);
        Assert.StartsWith("custom:", key);
        Assert.Equal(["custom:a", key], added["order"]!.AsArray().Select(n => (string)n!));
        Assert.Equal("May", (string)added["custom"]!["custom:a"]!["value"]!);
        Assert.Equal("", (string)added["custom"]![key]!["value"]!);
        Assert.True((bool)added["visible"]![key]!);
        Assert.False((bool)added["visible"]!["icon"]!);

        // Passing null for the title keeps "Due" while the value changes.
        var edited = DocProps.UpdatingCustom(stored, "custom:a", null, "June");
        Assert.Equal(("Due", "June"), DocProps.CustomEntry(edited, "custom:a"));

        var removed = DocProps.RemoveCustomPropPatch(stored, "custom:a");
        // Removal drops the key from all three maps; comparing the exact string also fixes their
        // order as custom, visible, order.
        Assert.Equal("""{"custom":{},"visible":{"icon":false},"order":[]}""", removed.ToJsonString());

        Assert.False(DocProps.IsVisible("icon", stored));
        // Neither cover_image nor author has a visible entry, so these two asserts show that the
        // default visibility differs by key.
        Assert.True(DocProps.IsVisible("cover_image", stored));
        Assert.False(DocProps.IsVisible("author", stored));
        // Only a JSON true locks; a string such as "yes" does not.
        Assert.True(DocProps.IsLocked(JsonNode.Parse("""{"locked":true}""")!.AsObject()));
        Assert.False(DocProps.IsLocked(JsonNode.Parse("""{"locked":"yes"}""")!.AsObject()));
    }

    [Fact]
    public void ComputedRowsCountTheNotesTextAndFallBackOnABadBody()
    {
        var body = """
            {"type":"doc","content":[{"type":"paragraph","content":[{"type":"text","text":"안녕 world"}]},
             {"type":"paragraph","content":[{"type":"text","text":"👍🏽"}]}]}
            """;

        // The body mixes Korean, ASCII and an emoji with a modifier, so byte size, character count
        // and word count all come out different. A created value that is not a date, and a missing
        // modified value, both give an empty string.
        var computed = DocProps.ComputedStrings(new JsonObject { ["created"] = "not a date" }, body);

        Assert.Equal("21 B", computed["size"]);
        Assert.Equal("11", computed["char_count"]);
        Assert.Equal("3", computed["word_count"]);
        Assert.Equal("", computed["created"]);
        Assert.Equal("", computed["modified"]);

        // An unparseable body falls back to zero size and counts instead of throwing.
        var bad = DocProps.ComputedStrings(new JsonObject(), "{not json");
        Assert.Equal(("0 B", "0", "0"), (bad["size"], bad["char_count"], bad["word_count"]));
    }

    [Fact]
    public void ZoomAndCoverValuesAreClampedAndNonNumbersTakeTheDefault()
    {
        // Zoom clamps to 50 to 300, and NaN takes the default 100.
        Assert.Equal((50, 300, 100), (DocProps.ClampZoom(10), DocProps.ClampZoom(1e9), DocProps.ClampZoom(double.NaN)));
        // Spacing rounds 30.4 to 30, floors -1 at 0, and infinity takes the default 0.
        Assert.Equal((0, 30, 0), (DocProps.ClampCoverSpacing(-1), DocProps.ClampCoverSpacing(30.4), DocProps.ClampCoverSpacing(double.PositiveInfinity)));
        // Height clamps to 60 to 1000, rounds 240.6 up to 241, and NaN gives 180.
        Assert.Equal((60, 1000, 180, 241), (DocProps.ClampCoverHeight(0), DocProps.ClampCoverHeight(5000),
            DocProps.ClampCoverHeight(double.NaN), DocProps.ClampCoverHeight(240.6)));
    }
}
