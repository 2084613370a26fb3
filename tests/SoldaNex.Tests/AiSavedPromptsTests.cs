using SoldaNex;
using Xunit;

namespace SoldaNex.Tests;

public class AiSavedPromptsTests : VaultFixture
{
    // Job 67: saved prompts come back from their file in the order the user dragged them to,
    // each with the shortcut that fires it.
    [Fact]
    public void SavedPromptsKeepOrderAndShortcutsAcrossLoads()
    {
        var path = Path.Combine(Root, "prompts.json");
        var prompts = new AiSavedPrompts(path);
        prompts.Add("summarize");
        prompts.Add("translate");
        prompts.Add("summarize");
        prompts.SetShortcut(prompts.Prompts[1].Id, new AiPromptShortcut("J", true, true, false));
        prompts.Move(prompts.Prompts[1].Id, prompts.Prompts[0].Id);

        var loaded = new AiSavedPrompts(path);
        Assert.Equal(["translate", "summarize"], loaded.Prompts.Select(p => p.Text));
        Assert.Equal("translate", loaded.Fired(new AiPromptShortcut("J", true, true, false))?.Text);
        Assert.Null(loaded.Fired(new AiPromptShortcut("J", true, false, false)));
    }

    // A shortcut must be Ctrl+Alt with a key of the set, and not one the editor or another prompt owns.
    [Fact]
    public void ShortcutRefusals()
    {
        var prompts = new AiSavedPrompts(null);
        prompts.Add("a");
        prompts.Add("b");
        var (a, b) = (prompts.Prompts[0].Id, prompts.Prompts[1].Id);
        var taken = new HashSet<string>(AiSavedPrompts.EditorKeys);
        prompts.SetShortcut(a, new AiPromptShortcut("K", true, true, false));

        Assert.Equal(AiSavedPrompts.RuleKey, prompts.Refusal(new AiPromptShortcut("K", true, false, false), b, taken));
        Assert.Equal(AiSavedPrompts.RuleKey, prompts.Refusal(new AiPromptShortcut("Enter", true, true, false), b, taken));
        Assert.Equal(AiSavedPrompts.TakenKey, prompts.Refusal(new AiPromptShortcut("1", true, true, false), b, taken));
        Assert.Equal(AiSavedPrompts.TakenKey, prompts.Refusal(new AiPromptShortcut("K", true, true, false), b, taken));
        Assert.Null(prompts.Refusal(new AiPromptShortcut("K", true, true, false), a, taken));
        Assert.Null(prompts.Refusal(new AiPromptShortcut("K", true, true, true), b, taken));
    }
}
