/*
 * A new AI app asks to use the app's tools: the MCP listener's ApprovalRequested lands here. The
 * first client waiting for approval is offered in the ClientApproval window; its answer goes to
 * the core (McpDecideClient) when the window closes, and a real answer offers the next one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>True while a ClientApproval window is open, so a second request adds no window.</summary>
    private bool _aiApproving;

    /// <summary>Offers the first AI client waiting for approval; nothing when none waits.</summary>
    private void AiShowApprovals()
    {
        if (_aiApproving || TearingDown) return;
        var client = AiClients().FirstOrDefault(c => c.status == "pending");
        if (client == null) return;
        var s = Strings;
        var d = new ClientApproval
        {
            owner = this,
            client = client,
            win = NewModal(s["ai.approve_title", "AI 앱 연결 요청"], 440),
            row = new DockPanel { LastChildFill = false, Margin = new Thickness(0, 6, 0, 0) },
        };
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(Body(s["ai.approve_body", "{name} 앱이 Quanotro의 도구를 쓰려고 합니다. 허용하면 AI 사용을 허락한 스페이스를 이 앱이 읽고 쓸 수 있습니다.", ("name", client.name)]));
        stack.Children.Add(new TextBlock
        {
            Text = client.signer is { Length: > 0 } signer ? client.exe + "\n" + signer : client.exe,
            FontSize = 11,
            Foreground = InfoMuted,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 10),
        });
        // Closing the window any other way leaves the client waiting: nothing is sent.
        d.AddButton(s["ai.approve_block", "차단"], "blocked", Dock.Left, Brushes.Firebrick);
        d.AddButton(s["ai.approve_allow", "허용"], "allowed", Dock.Right);
        stack.Children.Add(d.row);
        d.win.Content = stack;
        d.win.Closed += d.OnClosed;
        _aiApproving = true;
        d.win.Show();
    }
}
