/*
 * Plain enumerations of shell states and choices with no behavior attached. Several names are
 * aliases that share the underlying value of another member, so they are interchangeable with it
 * wherever the enum is compared or stored.
 */
namespace SoldaNex;

internal enum FolderFields
{
    NoPassword,
    ReuseOwnerPassword,
    ExistingVaultPassword,
    Blocked,
}

internal enum FolderPreviewKind
{
    None,
    Folder,
    Note,
    File,
}

public enum PanelLayout
{
    Single,
    DualHorizontal,
    DualVertical,
    Quad,
}

internal enum PanelPage
{
    Editor,
    Graph,
    Database,
    Dashboard,
}

internal enum RemovedStep
{
    Nothing,
    Notice,
    RetireCopy,
    CleanUp,
}

public enum RowKind
{
    Folder,
    Note,
    Section,
    Trash,
    Inbox,
    Graph,
    Calendar,
    Favorites,
    Favorite,
    Hint,
    Tags,
    TagChips,
    Todo,
    Attachments,
    Dashboard,
}

internal enum SearchDateMode
{
    Any,
    On,
    Between,
}

internal enum SearchField
{
    TitleAndBody,
    TitleOnly,
    /// <summary>
    /// Title, All and Fts reuse the values of TitleOnly and TitleAndBody, so each compares equal to
    /// its target and none can appear as a separate case in the same switch.
    /// </summary>
    Title = TitleOnly,
    All = TitleAndBody,
    Fts = TitleAndBody,
}

internal enum SecuritySheetKind
{
    Review,
    SpacePassword,
    PendingDevices,
}

internal enum SpaceRemovalKind
{
    Disconnect,
    OrgRemoved,
    OrgShareRevoked,
}

internal enum SyncLamp
{
    Syncing,
    Idle,
    Preparing,
    OffOrError,
}

internal enum TabKind
{
    Doc,
    Browse,
    Trash,
    Graph,
    Calendar,
    Tags,
    Todo,
    Attachments,
    VaultInfo,
    HtmlFile,
    Dashboard,
    /// <summary>
    /// Note has the same value as Doc, so a tab created as Note cannot be told apart from a Doc
    /// tab.
    /// </summary>
    Note = Doc,
}

internal enum ThemeError
{
    InvalidName,
    DefaultReadOnly,
    AlreadyExists,
}

internal enum TrustBanner
{
    None,
    OwnerConflict,
    ParticipantConflict,
    OwnerSecretMissing,
    DeviceKeyLost,
}

internal enum UnsharedAnswer
{
    Delete,
    Keep,
    CancelAll,
}
