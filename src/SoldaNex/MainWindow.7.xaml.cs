/*
 * Holds every control of the window as a field created in code. InitializeComponent makes RootGrid
 * the window content and subscribes each control's events to its handler method. The fields are
 * grouped by screen: the title bar, the lock screen with its create, open and join forms, the
 * loading spinner, the workspace sidebar and tree, the file panel with its preview, the trash with
 * kept items, and the remaining views and banners. InitializeComponent sets no sizes, text or
 * children, so a control reaches the screen only once some code places it inside RootGrid's tree.
 * Several controls share one handler, so such a handler may need to tell its sender apart.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // 标题栏
    internal Grid RootGrid = new();
    /// <summary>
    /// Every field is built by its initializer when the window object is constructed, before any
    /// constructor body runs. The controls therefore already exist and are non-null when
    /// InitializeComponent subscribes to them. Because the fields are not readonly, assigning a new
    /// control to one later would leave the new control without those handlers.
    /// </summary>
    internal Grid TitleBar = new();
    internal ColumnDefinition TitleSidebarCol = new();
    internal Border TitleSidebarBg = new();
    internal Border TitleDocBg = new();
    internal Button CaptionCloseBtn = new();
    internal Button CaptionMaxBtn = new();
    internal Button CaptionMinBtn = new();
    internal Button ReadingExitBtn = new();
    internal StackPanel WorkspaceToolbar = new();
    internal Button AiCommandBtn = new();
    internal Ellipse AiRunDot = new();
    internal Button RecordBtn = new();
    internal Ellipse RecordDot = new();
    internal Button AppearanceBtn = new();
    internal Button InfoBtn = new();
    internal Button LayoutBtn = new();
    internal Button ReadingBtn = new();
    internal Button SearchBtn = new();
    internal Button MenuBtn = new();
    internal TextBlock AppNameLabel = new();
    internal Button SidebarToggleBtn = new();

    // 锁屏
    internal Grid LockPanel = new();
    internal TextBlock LockWordmark = new();
    internal TextBlock LockTagline1 = new();
    internal TextBlock LockTagline2 = new();
    internal DockPanel AddVaultHeader = new();
    internal Button AddVaultCancelBtn = new();
    internal TextBlock AddVaultTitle = new();
    internal Border LockRailHost = new();
    internal StackPanel StartWelcome = new();
    internal TextBlock WelcomeTitle = new();
    internal StackPanel WelcomeCards = new();
    internal StackPanel StartLocal = new();
    internal StackPanel StartRestore = new();

    // 新建库
    internal StackPanel StartCreate = new();
    internal Button CreateBackBtn = new();
    internal TextBlock CreateTitle = new();
    internal ContentControl CreateBaseHostTop = new();
    internal StackPanel CreateBasePanel = new();
    internal TextBlock CreateBaseLabel = new();
    internal Button CreateBrowseBtn = new();
    /// <summary>
    /// CreateBaseBox and CreateVaultNameBox both report to CreateTarget_Changed, so an edit to
    /// either the base folder or the vault name reruns the same target handling. CreateNameBox and
    /// CreateEmailBox likewise share CreateFields_Changed.
    /// </summary>
    internal TextBox CreateBaseBox = new();
    internal TextBlock CreateBaseHint = new();
    internal TextBlock CreateVaultNameLabel = new();
    internal TextBox CreateVaultNameBox = new();
    internal TextBlock CreateNameInvalidMsg = new();
    internal TextBox CreatePathMsg = new();
    internal TextBlock CreateTargetMsg = new();
    internal TextBlock CreateCloudMsg = new();
    internal StackPanel CreateOwnerPanel = new();
    internal TextBlock CreateOwnerLabel = new();
    internal TextBlock CreateNameLabel = new();
    internal TextBox CreateNameBox = new();
    internal StackPanel CreateEmailPanel = new();
    internal TextBlock CreateEmailLabel = new();
    internal TextBox CreateEmailBox = new();
    internal TextBlock CreateAccountOwnerMsg = new();
    internal StackPanel CreateAccountPanel = new();
    internal TextBlock CreateAccountLabel = new();
    internal ComboBox CreateAccountCombo = new();
    internal TextBlock CreateAccountHint = new();
    internal TextBlock CreatePwLabel = new();
    /// <summary>
    /// PasswordBox raises PasswordChanged rather than TextChanged, so the password boxes in these
    /// forms are wired through that event.
    /// </summary>
    internal PasswordBox CreatePwBox = new();
    internal TextBlock CreatePwConfirmLabel = new();
    internal PasswordBox CreatePwConfirmBox = new();
    internal TextBlock CreatePwWarning = new();
    internal StackPanel CreateBackupPanel = new();
    internal CheckBox CreateBackupBox = new();
    internal TextBlock CreateBackupDesc = new();
    internal Expander CreateLocationExpander = new();
    internal Button CreateGoBtn = new();
    internal Border CreatedPhrasePanel = new();
    internal TextBlock CreatedPhraseTitle = new();
    internal TextBox CreatedPhraseBox = new();
    internal TextBlock CreatedPhraseGuidance = new();
    internal Button CopyPhraseBtn = new();
    internal Button ContinuePhraseBtn = new();

    // 打开库
    internal StackPanel StartOpen = new();
    /// <summary>
    /// OpenBackBtn goes to StartBack_Click, whereas the create and join back buttons each have a
    /// handler of their own.
    /// </summary>
    internal Button OpenBackBtn = new();
    internal TextBlock OpenTitle = new();
    internal TextBlock OpenFolderLabel = new();
    internal Button OpenBrowseBtn = new();
    /// <summary>
    /// TextChanged fires on every keystroke and on every programmatic assignment. OpenPath_Changed
    /// therefore runs for each partial path while the user types, not only once the path is
    /// complete.
    /// </summary>
    internal TextBox OpenPathBox = new();
    internal TextBlock OpenProbeMsg = new();
    internal Border OpenPhrasePanel = new();
    internal TextBlock OpenPhraseLabel = new();
    internal TextBox OpenPhraseBox = new();
    internal Button OpenCopyPhraseBtn = new();
    internal TextBlock OpenPhraseNote = new();
    internal StackPanel OpenPasswordPanel = new();
    internal TextBlock OpenPwLabel = new();
    internal PasswordBox OpenPwBox = new();
    internal CheckBox OpenRememberBox = new();
    internal Button OpenGoBtn = new();
    internal StackPanel OpenDevicePanel = new();
    internal TextBlock OpenDeviceHint = new();
    internal Button OpenDeviceBtn = new();

    // 加入库
    internal StackPanel StartJoin = new();
    internal Button JoinBackBtn = new();
    internal TextBlock JoinTitle = new();
    internal StackPanel JoinFormPanel = new();
    internal TextBlock JoinRoleLabel = new();
    /// <summary>
    /// Both role buttons are wired to JoinRole_Changed through Checked only. Checked fires when a
    /// button becomes checked, not when it is cleared, so the handler is raised for the newly
    /// chosen role rather than the one being left.
    /// </summary>
    internal RadioButton JoinRoleParticipant = new();
    internal RadioButton JoinRoleOwner = new();
    internal TextBlock JoinRoleHint = new();
    internal TextBlock JoinPhraseLabel = new();
    internal TextBox JoinPhraseBox = new();
    internal StackPanel JoinOwnerPwPanel = new();
    internal TextBlock JoinOwnerPwLabel = new();
    internal PasswordBox JoinOwnerPwBox = new();
    internal TextBlock JoinParticipantLabel = new();
    internal TextBlock JoinNameLabel = new();
    internal TextBox JoinNameBox = new();
    internal TextBlock JoinNameOwnerHint = new();
    internal TextBlock JoinEmailLabel = new();
    internal TextBox JoinEmailBox = new();
    internal StackPanel JoinAccountPanel = new();
    internal TextBlock JoinAccountLabel = new();
    internal ComboBox JoinAccountCombo = new();
    internal TextBlock JoinAccountHint = new();
    internal TextBlock JoinGuidance = new();
    internal Button JoinSendBtn = new();
    internal StackPanel JoinWaitPanel = new();
    internal Button JoinCancelBtn = new();
    internal StackPanel JoinFolderPanel = new();
    internal TextBlock JoinChooseFolder = new();
    internal TextBlock JoinBaseLabel = new();
    internal Button JoinChangeBaseBtn = new();
    internal TextBox JoinBaseText = new();
    internal TextBlock JoinVaultNameLabel = new();
    internal TextBlock JoinFixedNameText = new();
    internal TextBox JoinFallbackNameBox = new();
    internal TextBlock JoinNameInvalidMsg = new();
    internal TextBlock JoinVaultNameHint = new();
    internal TextBox JoinPathMsg = new();
    internal TextBlock JoinTargetMsg = new();
    internal TextBlock JoinCloudMsg = new();
    internal StackPanel JoinNeedNamePanel = new();
    internal TextBlock JoinFolderNameLabel = new();
    internal TextBox JoinFolderNameBox = new();
    internal TextBlock JoinNameNeededHint = new();
    internal StackPanel JoinNoPwPanel = new();
    internal TextBlock JoinDeviceUnlockHint = new();
    internal StackPanel JoinExistingPwPanel = new();
    internal TextBlock JoinExistingPwLabel = new();
    internal PasswordBox JoinExistingPwBox = new();
    internal TextBlock JoinExistingPwHint = new();
    internal Button JoinFinishBtn = new();
    internal TextBlock JoinStatusText = new();
    internal TextBlock LockBusy = new();
    internal TextBlock LockError = new();

    // 加载中
    internal Grid LoadingPanel = new();
    internal RotateTransform SpinnerRotate = new();
    internal TextBlock LoadingLabel = new();

    // 工作区
    internal Grid WorkspacePanel = new();
    internal ColumnDefinition SidebarCol = new();
    internal DockPanel SideBar = new();
    internal Border VaultRailHost = new();
    internal Button NewNoteBtn = new();
    internal Button NewFolderBtn = new();
    internal Button LockBtn = new();
    internal Button SettingsBtn = new();
    internal Border ManifestNoticeBar = new();
    /// <summary>
    /// Unlike the other controls, the two notice close buttons are private and readonly, so no
    /// other type can reach or replace them. Their Click handlers are attached in
    /// InitializeComponent.
    /// </summary>
    private readonly Button _manifestNoticeCloseBtn = new();
    internal TextBlock ManifestNoticeText = new();
    internal Border BackupNoticeBar = new();
    private readonly Button _backupNoticeCloseBtn = new();
    internal TextBlock BackupNoticeText = new();
    internal Button BackupNoticeOpen = new();
    /// <summary>
    /// Tree handles the Preview mouse events, which tunnel down from the window. Tree therefore
    /// receives the press and the move before its item containers handle them, and the right-button
    /// press arrives before ContextMenuOpening is raised.
    /// </summary>
    internal ListBox Tree = new();
    internal GridSplitter SidebarSplitter = new();
    internal Grid ContentArea = new();
    internal Grid PanelsRoot = new();

    // 文件面板
    internal DockPanel FilesPanel = new();
    internal TextBlock FilesTitle = new();
    internal Button AddFileBtn = new();
    internal Button PreviewToggleBtn = new();
    internal ColumnDefinition PreviewCol = new();
    internal Button ColCreated = new();
    internal Button ColModified = new();
    internal Button ColName = new();
    internal TextBlock FolderEmpty = new();
    internal Border FileListBorder = new();
    internal ListBox FileList = new();
    /// <summary>
    /// DragCompleted fires once, when the user releases the splitter, not on every move. Its
    /// handler sees only the splitter's final position.
    /// </summary>
    internal GridSplitter PreviewSplitter = new();
    internal Border PreviewPanel = new();
    internal StackPanel PreviewInfo = new();
    internal Grid PreviewContent = new();

    // 回收站
    internal DockPanel TrashPanel = new();
    internal TextBlock TrashTitle = new();
    internal Button EmptyTrashBtn = new();
    internal Border TrashManifestNotice = new();
    internal TextBlock TrashManifestNoticeText = new();
    internal Border TrashWaitingNotice = new();
    internal TextBlock TrashWaitingNoticeText = new();
    internal Border KeptPanel = new();
    internal TextBlock KeptTitle = new();
    internal Button KeptPurgeAllBtn = new();
    internal Button KeptRestoreAllBtn = new();
    internal TextBlock KeptMore = new();
    internal ListBox KeptList = new();
    internal TextBlock TrashEmpty = new();
    internal ListBox TrashList = new();

    // 其他视图与横幅
    internal Grid GraphPanel = new();
    internal Grid DashboardPanel = new();
    internal CalendarView CalendarPanel = new();
    internal TagsView TagsPanel = new();
    internal TodoView TodoPanel = new();
    internal AttachmentsView AttachmentsPanel = new();
    /// <summary>
    /// A Border has no Click event, so SaveFailedBanner and DropBanner respond to
    /// MouseLeftButtonDown instead. That event fires when the button is pressed rather than when it
    /// is released.
    /// </summary>
    internal Border SaveFailedBanner = new();
    internal TextBlock SaveFailedText = new();
    internal Border DropBanner = new();
    internal TextBlock DropBannerText = new();
    internal ProgressBar DropBannerBar = new();
    internal Border InfoPanel = new();
    internal StackPanel InfoRoot = new();
    internal Border SidebarDivider = new();

    /// <summary>
    /// Call this once per window. Each call adds every handler again, so a second call would make
    /// every click, keystroke and drop run its handler twice. It first sets RootGrid as the window
    /// content, then subscribes the controls screen by screen. A role button that is already
    /// checked before its Checked subscription is made does not raise the event for that existing
    /// state. FileColumn_Click serves all three column headers, and the DragEnter and DragOver
    /// events of FilesPanel and FileList each share one handler.
    /// </summary>
    public void InitializeComponent()
    {
        Content = RootGrid;

        CaptionCloseBtn.Click += CaptionClose_Click;
        CaptionMaxBtn.Click += CaptionMaxRestore_Click;
        CaptionMinBtn.Click += CaptionMinimize_Click;
        ReadingExitBtn.Click += ReadingExitBtn_Click;
        AiCommandBtn.Click += AiCommandBtn_Click;
        RecordBtn.Click += RecordBtn_Click;
        AppearanceBtn.Click += AppearanceBtn_Click;
        InfoBtn.Click += InfoBtn_Click;
        LayoutBtn.Click += LayoutBtn_Click;
        ReadingBtn.Click += ReadingBtn_Click;
        SearchBtn.Click += Search_Click;
        MenuBtn.Click += Menu_Click;
        SidebarToggleBtn.Click += SidebarToggle_Click;

        AddVaultCancelBtn.Click += AddVaultCancel_Click;

        CreateBackBtn.Click += CreateBack_Click;
        CreateBrowseBtn.Click += CreateBrowse_Click;
        CreateBaseBox.TextChanged += CreateTarget_Changed;
        CreateVaultNameBox.TextChanged += CreateTarget_Changed;
        CreateNameBox.TextChanged += CreateFields_Changed;
        CreateEmailBox.TextChanged += CreateFields_Changed;
        CreatePwBox.PasswordChanged += CreatePw_Changed;
        CreateGoBtn.Click += CreateGo_Click;
        CopyPhraseBtn.Click += CopyCreatedPhrase_Click;
        ContinuePhraseBtn.Click += ContinueAfterCreate_Click;

        OpenBackBtn.Click += StartBack_Click;
        OpenBrowseBtn.Click += OpenBrowse_Click;
        OpenPathBox.TextChanged += OpenPath_Changed;
        OpenCopyPhraseBtn.Click += OpenCopyPhrase_Click;
        OpenPwBox.PasswordChanged += OpenPw_Changed;
        OpenGoBtn.Click += OpenGo_Click;
        OpenDeviceBtn.Click += OpenDevice_Click;

        JoinBackBtn.Click += JoinBack_Click;
        JoinRoleParticipant.Checked += JoinRole_Changed;
        JoinRoleOwner.Checked += JoinRole_Changed;
        JoinPhraseBox.TextChanged += JoinFields_Changed;
        JoinOwnerPwBox.PasswordChanged += JoinPw_Changed;
        JoinNameBox.TextChanged += JoinFields_Changed;
        JoinEmailBox.TextChanged += JoinFields_Changed;
        JoinSendBtn.Click += JoinSend_Click;
        JoinCancelBtn.Click += JoinCancel_Click;
        JoinChangeBaseBtn.Click += JoinChangeBase_Click;
        JoinFallbackNameBox.TextChanged += JoinFallbackName_Changed;
        JoinFolderNameBox.TextChanged += JoinFolderName_Changed;
        JoinExistingPwBox.PasswordChanged += JoinFolderPw_Changed;
        JoinFinishBtn.Click += JoinFinish_Click;

        NewNoteBtn.Click += NewNoteBtn_Click;
        NewFolderBtn.Click += NewFolderBtn_Click;
        LockBtn.Click += LockBtn_Click;
        SettingsBtn.Click += SettingsBtn_Click;
        _manifestNoticeCloseBtn.Click += ManifestNoticeClose_Click;
        _backupNoticeCloseBtn.Click += BackupNoticeClose_Click;
        BackupNoticeOpen.Click += BackupNoticeOpen_Click;

        Tree.SelectionChanged += Tree_SelectionChanged;
        Tree.PreviewMouseLeftButtonDown += Tree_PreviewMouseLeftButtonDown;
        Tree.PreviewMouseMove += Tree_PreviewMouseMove;
        Tree.DragOver += Tree_DragOver;
        Tree.DragLeave += Tree_DragLeave;
        Tree.Drop += Tree_Drop;
        Tree.PreviewMouseRightButtonDown += Tree_RightDown;
        Tree.ContextMenuOpening += Tree_ContextMenuOpening;

        FilesPanel.DragOver += FilesPanel_DragOver;
        FilesPanel.DragEnter += FilesPanel_DragOver;
        FilesPanel.DragLeave += FileList_DragLeave;
        FilesPanel.Drop += FilesPanel_Drop;
        AddFileBtn.Click += AddFileBtn_Click;
        PreviewToggleBtn.Click += PreviewToggle_Click;
        ColCreated.Click += FileColumn_Click;
        ColModified.Click += FileColumn_Click;
        ColName.Click += FileColumn_Click;

        FileList.DragOver += FileList_DragOver;
        FileList.DragEnter += FileList_DragOver;
        FileList.DragLeave += FileList_DragLeave;
        FileList.Drop += FileList_Drop;
        FileList.SelectionChanged += FileList_SelectionChanged;
        FileList.MouseDoubleClick += FileList_MouseDoubleClick;
        FileList.PreviewMouseRightButtonDown += FileList_RightDown;
        FileList.ContextMenuOpening += FileList_ContextMenuOpening;
        PreviewSplitter.DragCompleted += PreviewSplitter_DragCompleted;

        EmptyTrashBtn.Click += EmptyTrashBtn_Click;
        KeptPurgeAllBtn.Click += KeptPurgeAll_Click;
        KeptRestoreAllBtn.Click += KeptRestoreAll_Click;
        TrashList.MouseDoubleClick += TrashList_MouseDoubleClick;
        TrashList.PreviewMouseRightButtonDown += TrashList_RightDown;
        TrashList.ContextMenuOpening += TrashList_ContextMenuOpening;

        SaveFailedBanner.MouseLeftButtonDown += SaveFailedBanner_Click;
        DropBanner.MouseLeftButtonDown += DropBanner_Click;
    }
}
