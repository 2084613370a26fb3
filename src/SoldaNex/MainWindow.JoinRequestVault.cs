/*
 * The space a join-request prompt answers for: its security state is refreshed once the answer
 * is in. Null when the prompt was opened without one.
 */
using System.Windows;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private sealed partial class bbz
    {
        public string? vaultId;
    }

    private sealed partial class JoinRequestPrompt
    {
        public string? vaultId;
    }
}
