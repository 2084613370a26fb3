using System.Windows;

namespace SoldaNex;

/// <summary>The plain modal window the owner-key and identity dialogs build their content into.</summary>
internal sealed class AdoptChoiceWindow : Window
{
    public AdoptChoiceWindow()
    {
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        ShowInTaskbar = false;
    }
}
