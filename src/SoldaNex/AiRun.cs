using System.Diagnostics;

namespace SoldaNex;

/// <summary>One prompt handed to an assistant that runs in the background: its process and what it answered.</summary>
internal sealed class AiRun
{
    public AiRun(string tool, string command, string? vaultId)
    {
        Tool = tool;
        Command = command;
        this.vaultId = vaultId;
    }

    public string Tool { get; }
    public string Command { get; }
    public string? vaultId { get; }
    public MainWindow.AiRunState State { get; set; } = MainWindow.AiRunState.Running;
    public string Text { get; set; } = "";
    public bool NeedsSignIn { get; set; }
    public bool Cancelled { get; set; }
    public Process? Process { get; set; }
}
