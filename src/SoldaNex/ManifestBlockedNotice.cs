namespace SoldaNex;

// Whether the blocked-manifest notice shows. Pure rules kept apart from the window so the
// session behavior is testable without a UI.
internal sealed class ManifestNotice
{
    private bool _dismissed;

    // blocked = the active marker is the exact block envelope (the core classifies). Recovery
    // clears dismissal: if the marker disappears and a different incident later appears while
    // the window stays open, it shows again.
    internal bool Update(bool blocked)
    {
        if (!blocked)
        {
            _dismissed = false;
        }
        return blocked && !_dismissed;
    }

    // The app bar's close button: hide until the marker recovers.
    internal void Dismiss() { _dismissed = true; }
}

// Trash-waiting notice rule: the notice shows only when entries are waiting and the current
// space's trash actually contains entries.
internal static class VaultNoticeRules
{
    internal static bool TrashWaitingShown(uint waiting, bool trashHasEntries) =>
        waiting != 0 && trashHasEntries;
}
