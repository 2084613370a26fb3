/*
 * Builds the main window's element tree in code and keeps its elements in fields.
 * InitializeComponent makes a root grid with an auto-height title row above a fill row, then fills
 * the title bar. It puts the lock, loading and workspace panels into the same fill cell, where
 * each later child draws over earlier ones. Place, PlaceAt and DockAt attach a child and return it
 * with its own type, so creating, placing and storing an element takes one line. Handlers are
 * wired as the elements are made, and LabelChromeButtons runs last because it reads the finished
 * buttons.
 */
using System.Text.Json;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace SoldaNex;

/// <summary>Main vault window.</summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// Set on the first InitializeComponent call. Later calls return at once, so no element is
    /// built twice and no handler is attached twice.
    /// </summary>
    private bool _contentLoaded;

    /// <summary>
    /// Title bar elements. These fields are filled by the Build methods below and stay null until
    /// InitializeComponent has run, so nothing may touch them earlier.
    /// </summary>
    internal Grid RootGrid;
    internal Grid TitleBar;
    internal ColumnDefinition TitleSidebarCol;
    internal Border TitleSidebarBg;
    internal Border TitleDocBg;
    internal Button CaptionCloseBtn;
    internal Button CaptionMaxBtn;
    internal Button CaptionMinBtn;
    internal Button ReadingExitBtn;
    internal StackPanel WorkspaceToolbar;
    internal Button AiCommandBtn;
    internal Ellipse AiRunDot;
    internal Button RecordBtn;
    internal Ellipse RecordDot;
    internal Button AppearanceBtn;
    internal Button InfoBtn;
    internal Button LayoutBtn;
    internal Button ReadingBtn;
    internal Button SearchBtn;
    internal Button MenuBtn;
    internal TextBlock AppNameLabel;
    internal Button SidebarToggleBtn;

    /// <summary>
    /// Lock screen elements: the wordmark and taglines, the add-vault header, and the start pages.
    /// All of these sit in one centred vertical stack.
    /// </summary>
    internal Grid LockPanel;
    internal TextBlock LockWordmark;
    internal TextBlock LockTagline1;
    internal TextBlock LockTagline2;
    internal DockPanel AddVaultHeader;
    internal Button AddVaultCancelBtn;
    internal TextBlock AddVaultTitle;
    internal Border LockRailHost;
    internal StackPanel StartWelcome;
    internal TextBlock WelcomeTitle;
    internal StackPanel WelcomeCards;
    internal StackPanel StartLocal;
    internal StackPanel StartRestore;

    internal StackPanel StartCreate;
    internal Button CreateBackBtn;
    internal TextBlock CreateTitle;
    internal ContentControl CreateBaseHostTop;
    internal StackPanel CreateBasePanel;
    internal TextBlock CreateBaseLabel;
    internal Button CreateBrowseBtn;
    internal TextBox CreateBaseBox;
    internal TextBlock CreateBaseHint;
    internal TextBlock CreateVaultNameLabel;
    internal TextBox CreateVaultNameBox;
    internal TextBlock CreateNameInvalidMsg;
    internal TextBox CreatePathMsg;
    internal TextBlock CreateTargetMsg;
    internal TextBlock CreateCloudMsg;
    internal StackPanel CreateOwnerPanel;
    internal TextBlock CreateOwnerLabel;
    internal TextBlock CreateNameLabel;
    internal TextBox CreateNameBox;
    internal StackPanel CreateEmailPanel;
    internal TextBlock CreateEmailLabel;
    internal TextBox CreateEmailBox;
    internal TextBlock CreateAccountOwnerMsg;
    internal StackPanel CreateAccountPanel;
    internal TextBlock CreateAccountLabel;
    internal ComboBox CreateAccountCombo;
    internal TextBlock CreateAccountHint;
    internal TextBlock CreatePwLabel;
    internal PasswordBox CreatePwBox;
    internal TextBlock CreatePwConfirmLabel;
    internal PasswordBox CreatePwConfirmBox;
    internal TextBlock CreatePwWarning;
    internal StackPanel CreateBackupPanel;
    internal CheckBox CreateBackupBox;
    internal TextBlock CreateBackupDesc;
    internal Expander CreateLocationExpander;
    internal Button CreateGoBtn;
    internal Border CreatedPhrasePanel;
    internal TextBlock CreatedPhraseTitle;
    internal TextBox CreatedPhraseBox;
    internal TextBlock CreatedPhraseGuidance;
    internal Button CopyPhraseBtn;
    internal Button ContinuePhraseBtn;

    internal StackPanel StartOpen;
    internal Button OpenBackBtn;
    internal TextBlock OpenTitle;
    internal TextBlock OpenFolderLabel;
    internal Button OpenBrowseBtn;
    internal TextBox OpenPathBox;
    internal TextBlock OpenProbeMsg;
    internal Border OpenPhrasePanel;
    internal TextBlock OpenPhraseLabel;
    internal TextBox OpenPhraseBox;
    internal Button OpenCopyPhraseBtn;
    internal TextBlock OpenPhraseNote;
    internal StackPanel OpenPasswordPanel;
    internal TextBlock OpenPwLabel;
    internal PasswordBox OpenPwBox;
    internal CheckBox OpenRememberBox;
    internal Button OpenGoBtn;
    internal StackPanel OpenDevicePanel;
    internal TextBlock OpenDeviceHint;
    internal Button OpenDeviceBtn;

    internal StackPanel StartJoin;
    internal Button JoinBackBtn;
    internal TextBlock JoinTitle;
    internal StackPanel JoinFormPanel;
    internal TextBlock JoinRoleLabel;
    internal RadioButton JoinRoleParticipant;
    internal RadioButton JoinRoleOwner;
    internal TextBlock JoinRoleHint;
    internal TextBlock JoinPhraseLabel;
    internal TextBox JoinPhraseBox;
    internal StackPanel JoinOwnerPwPanel;
    internal TextBlock JoinOwnerPwLabel;
    internal PasswordBox JoinOwnerPwBox;
    internal TextBlock JoinParticipantLabel;
    internal TextBlock JoinNameLabel;
    internal TextBox JoinNameBox;
    internal TextBlock JoinNameOwnerHint;
    internal TextBlock JoinEmailLabel;
    internal TextBox JoinEmailBox;
    internal StackPanel JoinAccountPanel;
    internal TextBlock JoinAccountLabel;
    internal ComboBox JoinAccountCombo;
    internal TextBlock JoinAccountHint;
    internal TextBlock JoinGuidance;
    internal Button JoinSendBtn;
    internal StackPanel JoinWaitPanel;
    internal Button JoinCancelBtn;
    internal StackPanel JoinFolderPanel;
    internal TextBlock JoinChooseFolder;
    internal TextBlock JoinBaseLabel;
    internal Button JoinChangeBaseBtn;
    internal TextBox JoinBaseText;
    internal TextBlock JoinVaultNameLabel;
    internal TextBlock JoinFixedNameText;
    internal TextBox JoinFallbackNameBox;
    internal TextBlock JoinNameInvalidMsg;
    internal TextBlock JoinVaultNameHint;
    internal TextBox JoinPathMsg;
    internal TextBlock JoinTargetMsg;
    internal TextBlock JoinCloudMsg;
    internal StackPanel JoinNeedNamePanel;
    internal TextBlock JoinFolderNameLabel;
    internal TextBox JoinFolderNameBox;
    internal TextBlock JoinNameNeededHint;
    internal StackPanel JoinNoPwPanel;
    internal TextBlock JoinDeviceUnlockHint;
    internal StackPanel JoinExistingPwPanel;
    internal TextBlock JoinExistingPwLabel;
    internal PasswordBox JoinExistingPwBox;
    internal TextBlock JoinExistingPwHint;
    internal Button JoinFinishBtn;
    internal TextBlock JoinStatusText;
    internal TextBlock LockBusy;
    internal TextBlock LockError;

    internal Grid LoadingPanel;
    /// <summary>
    /// Kept as a field so its Angle can be changed after build, which turns the loading ellipse it
    /// is attached to.
    /// </summary>
    internal RotateTransform SpinnerRotate;
    internal TextBlock LoadingLabel;

    /// <summary>
    /// Workspace elements: the sidebar, the content area with its stacked panels, and the banners
    /// and info panel that share that area.
    /// </summary>
    internal Grid WorkspacePanel;
    internal ColumnDefinition SidebarCol;
    internal DockPanel SideBar;
    internal Border VaultRailHost;
    internal Button NewNoteBtn;
    internal Button NewFolderBtn;
    internal Button LockBtn;
    internal Button SettingsBtn;
    internal Border ManifestNoticeBar;
    internal TextBlock ManifestNoticeText;
    internal ListBox Tree;
    internal GridSplitter SidebarSplitter;
    internal Grid ContentArea;
    internal Grid PanelsRoot;
    internal DockPanel FilesPanel;
    internal TextBlock FilesTitle;
    internal Button AddFileBtn;
    internal Button PreviewToggleBtn;
    internal ColumnDefinition PreviewCol;
    internal Button ColCreated;
    internal Button ColModified;
    internal Button ColName;
    internal TextBlock FolderEmpty;
    internal Border FileListBorder;
    internal ListBox FileList;
    internal GridSplitter PreviewSplitter;
    internal Border PreviewPanel;
    internal StackPanel PreviewInfo;
    internal Grid PreviewContent;
    internal DockPanel TrashPanel;
    internal TextBlock TrashTitle;
    internal Button EmptyTrashBtn;
    internal Border TrashManifestNotice;
    internal TextBlock TrashManifestNoticeText;
    internal Border TrashWaitingNotice;
    internal TextBlock TrashWaitingNoticeText;
    internal Border KeptPanel;
    internal TextBlock KeptTitle;
    internal Button KeptPurgeAllBtn;
    internal Button KeptRestoreAllBtn;
    internal TextBlock KeptMore;
    internal ListBox KeptList;
    internal TextBlock TrashEmpty;
    internal ListBox TrashList;
    internal Grid GraphPanel;
    internal CalendarView CalendarPanel;
    internal TagsView TagsPanel;
    internal TodoView TodoPanel;
    internal AttachmentsView AttachmentsPanel;
    internal VaultInfoView VaultInfoPanel;
    internal Border SaveFailedBanner;
    internal TextBlock SaveFailedText;
    internal Border DropBanner;
    internal TextBlock DropBannerText;
    internal ProgressBar DropBannerBar;
    internal Border InfoPanel;
    internal StackPanel InfoRoot;
    internal Border SidebarDivider;

    /// <summary>
    /// SystemCommands.MinimizeWindow asks the shell to minimize this window. It is needed because
    /// the title bar's minimize button is a plain Button built here, not a system caption button.
    /// </summary>
    private void CaptionMinimize_Click(object sender, RoutedEventArgs e) => SystemCommands.MinimizeWindow(this);

    /// <summary>Builds the window's element tree and hooks up its events.</summary>
    public void InitializeComponent()
    {
        if (_contentLoaded)
            return;
        _contentLoaded = true;

        RootGrid = new Grid();
        RootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        RootGrid.RowDefinitions.Add(new RowDefinition());
        Content = RootGrid;

        BuildTitleBar();
        BuildLockPanel();
        BuildLoadingPanel();
        BuildWorkspacePanel();
        LabelChromeButtons();
    }

    /// <summary>
    /// Adds the child to the end of Children and returns it typed as T, so the caller keeps the
    /// concrete type. In a Grid with no row or column set, the child lands in cell 0, 0.
    /// </summary>
    private static T Place<T>(System.Windows.Controls.Panel parent, T child) where T : UIElement
    {
        parent.Children.Add(child);
        return child;
    }

    /// <summary>
    /// Sets the attached Grid.Row and Grid.Column after adding. Attached values are read at layout
    /// time, so setting them after the Add works the same as before it.
    /// </summary>
    private static T PlaceAt<T>(Grid parent, T child, int row, int column) where T : UIElement
    {
        parent.Children.Add(child);
        Grid.SetRow(child, row);
        Grid.SetColumn(child, column);
        return child;
    }

    /// <summary>
    /// DockPanel lays children out in the order they were added, so call order decides the layout.
    /// With LastChildFill on, the default, the last child added takes the leftover space whatever
    /// its dock.
    /// </summary>
    private static T DockAt<T>(DockPanel parent, T child, Dock dock) where T : UIElement
    {
        parent.Children.Add(child);
        DockPanel.SetDock(child, dock);
        return child;
    }

    private void BuildTitleBar()
    {
        // Column 0 is auto-sized and kept in TitleSidebarCol so its width can be changed after
        // build; column 1 takes the rest of the width.
        TitleBar = PlaceAt(RootGrid, new Grid(), 0, 0);
        TitleSidebarCol = new ColumnDefinition { Width = GridLength.Auto };
        TitleBar.ColumnDefinitions.Add(TitleSidebarCol);
        TitleBar.ColumnDefinitions.Add(new ColumnDefinition());

        // The two background borders go in first, so every later child in the same column draws
        // over them.
        TitleSidebarBg = PlaceAt(TitleBar, new Border(), 0, 0);
        TitleDocBg = PlaceAt(TitleBar, new Border(), 0, 1);

        // With LastChildFill off, every child docks as asked. Right-docked children pack inward in
        // add order: close lands at the far right, then maximize, minimize, the reading-exit
        // button, and the toolbar to their left.
        var captionBar = PlaceAt(TitleBar, new DockPanel { LastChildFill = false }, 0, 1);

        CaptionCloseBtn = DockAt(captionBar, new Button(), Dock.Right);
        CaptionCloseBtn.Click += CaptionClose_Click;
        CaptionMaxBtn = DockAt(captionBar, new Button(), Dock.Right);
        CaptionMaxBtn.Click += CaptionMaxRestore_Click;
        CaptionMinBtn = DockAt(captionBar, new Button(), Dock.Right);
        CaptionMinBtn.Click += CaptionMinimize_Click;
        // A collapsed element takes no space, so while this button is hidden the toolbar sits
        // directly beside minimize.
        ReadingExitBtn = DockAt(captionBar, new Button { Visibility = Visibility.Collapsed }, Dock.Right);
        ReadingExitBtn.Click += ReadingExitBtn_Click;

        WorkspaceToolbar = DockAt(captionBar, new StackPanel { Orientation = Orientation.Horizontal }, Dock.Right);

        // Top and Right alignment pin the dot to its grid's top-right corner. The grid, not the
        // dot, becomes the button's content, so more children can share that cell.
        var aiContent = new Grid();
        AiRunDot = Place(aiContent, new Ellipse { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top });
        AiCommandBtn = Place(WorkspaceToolbar, new Button { Content = aiContent });
        AiCommandBtn.Click += AiCommandBtn_Click;

        var recordContent = new Grid();
        RecordDot = Place(recordContent, new Ellipse { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top });
        RecordBtn = Place(WorkspaceToolbar, new Button { Content = recordContent });
        RecordBtn.Click += RecordBtn_Click;

        AppearanceBtn = Place(WorkspaceToolbar, new Button());
        AppearanceBtn.Click += AppearanceBtn_Click;
        InfoBtn = Place(WorkspaceToolbar, new Button());
        InfoBtn.Click += InfoBtn_Click;
        LayoutBtn = Place(WorkspaceToolbar, new Button());
        LayoutBtn.Click += LayoutBtn_Click;
        ReadingBtn = Place(WorkspaceToolbar, new Button());
        ReadingBtn.Click += ReadingBtn_Click;
        SearchBtn = Place(WorkspaceToolbar, new Button());
        SearchBtn.Click += Search_Click;
        MenuBtn = Place(WorkspaceToolbar, new Button());
        MenuBtn.Click += Menu_Click;

        // Added to column 0 after the background. The toggle is the DockPanel's last child and
        // LastChildFill is on, so it gets all the width the label leaves. Its Right alignment
        // keeps the button itself at the right edge of that space.
        var sidebarHeader = PlaceAt(TitleBar, new DockPanel(), 0, 0);
        AppNameLabel = DockAt(sidebarHeader, new TextBlock { VerticalAlignment = VerticalAlignment.Center }, Dock.Left);
        SidebarToggleBtn = DockAt(sidebarHeader, new Button { HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        SidebarToggleBtn.Click += SidebarToggle_Click;
    }

    private void BuildLockPanel()
    {
        // Row 1 of the root grid, the cell the loading and workspace panels also take. Being added
        // first, it lies beneath both of them.
        LockPanel = PlaceAt(RootGrid, new Grid(), 1, 0);
        var lockStack = Place(LockPanel, new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });

        LockWordmark = Place(lockStack, new TextBlock { HorizontalAlignment = HorizontalAlignment.Center });
        LockTagline1 = Place(lockStack, new TextBlock { HorizontalAlignment = HorizontalAlignment.Center });
        LockTagline2 = Place(lockStack, new TextBlock { HorizontalAlignment = HorizontalAlignment.Center });

        AddVaultHeader = Place(lockStack, new DockPanel());
        AddVaultCancelBtn = DockAt(AddVaultHeader, new Button(), Dock.Left);
        AddVaultCancelBtn.Click += AddVaultCancel_Click;
        AddVaultTitle = Place(AddVaultHeader, new TextBlock { VerticalAlignment = VerticalAlignment.Center });

        LockRailHost = Place(lockStack, new Border());

        // The start pages are siblings in one vertical stack. Any page that is not collapsed takes
        // space, and the visible ones show one above another.
        StartWelcome = Place(lockStack, new StackPanel());
        WelcomeTitle = Place(StartWelcome, new TextBlock());
        WelcomeCards = Place(StartWelcome, new StackPanel());
        StartLocal = Place(lockStack, new StackPanel());
        StartRestore = Place(lockStack, new StackPanel());

        // Each page builder appends to lockStack, so this call order is the pages' top-to-bottom
        // order.
        BuildCreatePage(lockStack);
        BuildOpenPage(lockStack);
        BuildJoinPage(lockStack);

        // Added after all pages, so the busy and error text show below whichever page is visible.
        LockBusy = Place(lockStack, new TextBlock { TextWrapping = TextWrapping.Wrap });
        LockError = Place(lockStack, new TextBlock { TextWrapping = TextWrapping.Wrap });
    }

    private void BuildCreatePage(System.Windows.Controls.Panel host)
    {
        StartCreate = Place(host, new StackPanel());

        var header = Place(StartCreate, new DockPanel());
        CreateBackBtn = DockAt(header, new Button(), Dock.Left);
        CreateBackBtn.Click += CreateBack_Click;
        CreateTitle = Place(header, new TextBlock { VerticalAlignment = VerticalAlignment.Center });

        CreateBaseHostTop = Place(StartCreate, new ContentControl());

        // CreateBasePanel is built unattached and then becomes the ContentControl's Content. A WPF
        // element can have only one parent at a time, so giving it to another host needs that
        // Content cleared first.
        CreateBasePanel = new StackPanel();
        var baseHeader = Place(CreateBasePanel, new DockPanel());
        CreateBaseLabel = DockAt(baseHeader, new TextBlock(), Dock.Left);
        CreateBrowseBtn = DockAt(baseHeader, new Button { HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        CreateBrowseBtn.Click += CreateBrowse_Click;
        CreateBaseBox = Place(CreateBasePanel, new TextBox());
        // The base folder box and the vault name box share CreateTarget_Changed, so editing either
        // one reruns the same handler.
        CreateBaseBox.TextChanged += CreateTarget_Changed;
        CreateBaseHint = Place(CreateBasePanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        CreateVaultNameLabel = Place(CreateBasePanel, new TextBlock());
        CreateVaultNameBox = Place(CreateBasePanel, new TextBox());
        CreateVaultNameBox.TextChanged += CreateTarget_Changed;
        CreateNameInvalidMsg = Place(CreateBasePanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        // A read-only TextBox rather than a TextBlock, so the user can select and copy the shown
        // path. The phrase box below and the join page's path box are built the same way.
        CreatePathMsg = Place(CreateBasePanel, new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap });
        CreateTargetMsg = Place(CreateBasePanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        CreateCloudMsg = Place(CreateBasePanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        CreateBaseHostTop.Content = CreateBasePanel;

        CreateOwnerPanel = Place(StartCreate, new StackPanel());
        CreateOwnerLabel = Place(CreateOwnerPanel, new TextBlock());
        CreateNameLabel = Place(CreateOwnerPanel, new TextBlock());
        CreateNameBox = Place(CreateOwnerPanel, new TextBox());
        // The owner's name and email boxes share CreateFields_Changed, so an edit in either
        // reaches one handler.
        CreateNameBox.TextChanged += CreateFields_Changed;
        CreateEmailPanel = Place(CreateOwnerPanel, new StackPanel());
        CreateEmailLabel = Place(CreateEmailPanel, new TextBlock());
        CreateEmailBox = Place(CreateEmailPanel, new TextBox());
        CreateEmailBox.TextChanged += CreateFields_Changed;
        CreateAccountOwnerMsg = Place(CreateOwnerPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        CreateAccountPanel = Place(CreateOwnerPanel, new StackPanel());
        CreateAccountLabel = Place(CreateAccountPanel, new TextBlock());
        CreateAccountCombo = Place(CreateAccountPanel, new ComboBox());
        CreateAccountHint = Place(CreateAccountPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        CreatePwLabel = Place(StartCreate, new TextBlock());
        CreatePwBox = Place(StartCreate, new PasswordBox());
        CreatePwBox.PasswordChanged += CreatePw_Changed;
        CreatePwConfirmLabel = Place(StartCreate, new TextBlock());
        CreatePwConfirmBox = Place(StartCreate, new PasswordBox());
        CreatePwWarning = Place(StartCreate, new TextBlock { TextWrapping = TextWrapping.Wrap });

        CreateBackupPanel = Place(StartCreate, new StackPanel());
        CreateBackupBox = Place(CreateBackupPanel, new CheckBox());
        CreateBackupDesc = Place(CreateBackupPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        CreateLocationExpander = Place(StartCreate, new Expander());

        CreateGoBtn = Place(StartCreate, new Button());
        CreateGoBtn.Click += CreateGo_Click;

        // The phrase panel is the create page's last child, so it shows beneath the create button.
        CreatedPhrasePanel = Place(StartCreate, new Border());
        var phraseStack = new StackPanel();
        CreatedPhrasePanel.Child = phraseStack;
        CreatedPhraseTitle = Place(phraseStack, new TextBlock());
        CreatedPhraseBox = Place(phraseStack, new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap });
        CreatedPhraseGuidance = Place(phraseStack, new TextBlock { TextWrapping = TextWrapping.Wrap });
        var phraseButtons = Place(phraseStack, new StackPanel { Orientation = Orientation.Horizontal });
        CopyPhraseBtn = Place(phraseButtons, new Button());
        CopyPhraseBtn.Click += CopyCreatedPhrase_Click;
        ContinuePhraseBtn = Place(phraseButtons, new Button());
        ContinuePhraseBtn.Click += ContinueAfterCreate_Click;
    }

    private void BuildOpenPage(System.Windows.Controls.Panel host)
    {
        StartOpen = Place(host, new StackPanel());

        var header = Place(StartOpen, new DockPanel());
        OpenBackBtn = DockAt(header, new Button(), Dock.Left);
        OpenBackBtn.Click += StartBack_Click;
        OpenTitle = Place(header, new TextBlock { VerticalAlignment = VerticalAlignment.Center });

        var folderHeader = Place(StartOpen, new DockPanel());
        OpenFolderLabel = DockAt(folderHeader, new TextBlock(), Dock.Left);
        OpenBrowseBtn = DockAt(folderHeader, new Button { HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        OpenBrowseBtn.Click += OpenBrowse_Click;
        OpenPathBox = Place(StartOpen, new TextBox());
        OpenPathBox.TextChanged += OpenPath_Changed;
        OpenProbeMsg = Place(StartOpen, new TextBlock { TextWrapping = TextWrapping.Wrap });

        OpenPhrasePanel = Place(StartOpen, new Border());
        var phraseStack = new StackPanel();
        OpenPhrasePanel.Child = phraseStack;
        OpenPhraseLabel = Place(phraseStack, new TextBlock());
        OpenPhraseBox = Place(phraseStack, new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap });
        OpenCopyPhraseBtn = Place(phraseStack, new Button());
        OpenCopyPhraseBtn.Click += OpenCopyPhrase_Click;
        OpenPhraseNote = Place(phraseStack, new TextBlock { TextWrapping = TextWrapping.Wrap });
        // Both wait for the folder probe (OpenPath_Changed): a phrase or a message to show.
        OpenPhrasePanel.Visibility = OpenProbeMsg.Visibility = Visibility.Collapsed;

        // The password form and the device form are separate stacks, each with its own button, so
        // one can be collapsed without changing the other.
        OpenPasswordPanel = Place(StartOpen, new StackPanel());
        OpenPwLabel = Place(OpenPasswordPanel, new TextBlock());
        OpenPwBox = Place(OpenPasswordPanel, new PasswordBox());
        OpenPwBox.PasswordChanged += OpenPw_Changed;
        OpenRememberBox = Place(OpenPasswordPanel, new CheckBox());
        OpenGoBtn = Place(OpenPasswordPanel, new Button());
        OpenGoBtn.Click += OpenGo_Click;

        OpenDevicePanel = Place(StartOpen, new StackPanel());
        OpenDeviceHint = Place(OpenDevicePanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        OpenDeviceBtn = Place(OpenDevicePanel, new Button());
        OpenDeviceBtn.Click += OpenDevice_Click;
    }

    private void BuildJoinPage(System.Windows.Controls.Panel host)
    {
        StartJoin = Place(host, new StackPanel());

        var header = Place(StartJoin, new DockPanel());
        JoinBackBtn = DockAt(header, new Button(), Dock.Left);
        JoinBackBtn.Click += JoinBack_Click;
        JoinTitle = Place(header, new TextBlock { VerticalAlignment = VerticalAlignment.Center });

        // The join page holds three stages as sibling stacks: the form, the wait panel with its
        // cancel button, and the folder step. The status text is added last, so it sits below all
        // three.
        JoinFormPanel = Place(StartJoin, new StackPanel());
        JoinRoleLabel = Place(JoinFormPanel, new TextBlock());
        var roles = Place(JoinFormPanel, new StackPanel { Orientation = Orientation.Horizontal });
        // Both radio buttons share the parent roles and have no GroupName, so WPF treats them as
        // one group and checking one unchecks the other. Only Checked is handled, so
        // JoinRole_Changed runs once per switch, for the newly chosen role.
        JoinRoleParticipant = Place(roles, new RadioButton());
        JoinRoleParticipant.Checked += JoinRole_Changed;
        JoinRoleOwner = Place(roles, new RadioButton());
        JoinRoleOwner.Checked += JoinRole_Changed;
        JoinRoleHint = Place(JoinFormPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        JoinPhraseLabel = Place(JoinFormPanel, new TextBlock());
        JoinPhraseBox = Place(JoinFormPanel, new TextBox { TextWrapping = TextWrapping.Wrap });
        // The phrase, name and email boxes all raise JoinFields_Changed, so one handler sees every
        // edit to the form's text fields.
        JoinPhraseBox.TextChanged += JoinFields_Changed;

        JoinOwnerPwPanel = Place(JoinFormPanel, new StackPanel());
        JoinOwnerPwLabel = Place(JoinOwnerPwPanel, new TextBlock());
        JoinOwnerPwBox = Place(JoinOwnerPwPanel, new PasswordBox());
        JoinOwnerPwBox.PasswordChanged += JoinPw_Changed;

        JoinParticipantLabel = Place(JoinFormPanel, new TextBlock());
        JoinNameLabel = Place(JoinFormPanel, new TextBlock());
        JoinNameBox = Place(JoinFormPanel, new TextBox());
        JoinNameBox.TextChanged += JoinFields_Changed;
        JoinNameOwnerHint = Place(JoinFormPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        JoinEmailLabel = Place(JoinFormPanel, new TextBlock());
        JoinEmailBox = Place(JoinFormPanel, new TextBox());
        JoinEmailBox.TextChanged += JoinFields_Changed;

        JoinAccountPanel = Place(JoinFormPanel, new StackPanel());
        JoinAccountLabel = Place(JoinAccountPanel, new TextBlock());
        JoinAccountCombo = Place(JoinAccountPanel, new ComboBox());
        JoinAccountHint = Place(JoinAccountPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        JoinGuidance = Place(JoinFormPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        JoinSendBtn = Place(JoinFormPanel, new Button());
        JoinSendBtn.Click += JoinSend_Click;

        JoinWaitPanel = Place(StartJoin, new StackPanel());
        JoinCancelBtn = Place(JoinWaitPanel, new Button());
        JoinCancelBtn.Click += JoinCancel_Click;

        JoinFolderPanel = Place(StartJoin, new StackPanel());
        JoinChooseFolder = Place(JoinFolderPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        var baseHeader = Place(JoinFolderPanel, new DockPanel());
        JoinBaseLabel = DockAt(baseHeader, new TextBlock(), Dock.Left);
        JoinChangeBaseBtn = DockAt(baseHeader, new Button { HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        JoinChangeBaseBtn.Click += JoinChangeBase_Click;
        JoinBaseText = Place(JoinFolderPanel, new TextBox { IsReadOnly = true });
        JoinVaultNameLabel = Place(JoinFolderPanel, new TextBlock());
        JoinFixedNameText = Place(JoinFolderPanel, new TextBlock());
        JoinFallbackNameBox = Place(JoinFolderPanel, new TextBox());
        JoinFallbackNameBox.TextChanged += JoinFallbackName_Changed;
        JoinNameInvalidMsg = Place(JoinFolderPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        JoinVaultNameHint = Place(JoinFolderPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        JoinPathMsg = Place(JoinFolderPanel, new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap });
        JoinTargetMsg = Place(JoinFolderPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });
        JoinCloudMsg = Place(JoinFolderPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        JoinNeedNamePanel = Place(JoinFolderPanel, new StackPanel());
        JoinFolderNameLabel = Place(JoinNeedNamePanel, new TextBlock());
        JoinFolderNameBox = Place(JoinNeedNamePanel, new TextBox());
        JoinFolderNameBox.TextChanged += JoinFolderName_Changed;
        JoinNameNeededHint = Place(JoinNeedNamePanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        JoinNoPwPanel = Place(JoinFolderPanel, new StackPanel());
        JoinDeviceUnlockHint = Place(JoinNoPwPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        JoinExistingPwPanel = Place(JoinFolderPanel, new StackPanel());
        JoinExistingPwLabel = Place(JoinExistingPwPanel, new TextBlock());
        JoinExistingPwBox = Place(JoinExistingPwPanel, new PasswordBox());
        JoinExistingPwBox.PasswordChanged += JoinFolderPw_Changed;
        JoinExistingPwHint = Place(JoinExistingPwPanel, new TextBlock { TextWrapping = TextWrapping.Wrap });

        JoinFinishBtn = Place(JoinFolderPanel, new Button());
        JoinFinishBtn.Click += JoinFinish_Click;

        JoinStatusText = Place(StartJoin, new TextBlock { TextWrapping = TextWrapping.Wrap });
    }

    private void BuildLoadingPanel()
    {
        // Shares the root's row 1 cell and is added between the lock and workspace panels. It
        // therefore draws over the lock panel and under the workspace panel.
        LoadingPanel = PlaceAt(RootGrid, new Grid(), 1, 0);
        var loadingStack = Place(LoadingPanel, new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });

        SpinnerRotate = new RotateTransform();
        // RenderTransformOrigin 0.5, 0.5 makes SpinnerRotate turn the ellipse about its centre;
        // the default 0, 0 would swing it around its top-left corner.
        Place(loadingStack, new Ellipse
        {
            RenderTransform = SpinnerRotate,
            RenderTransformOrigin = new Point(0.5, 0.5),
        });
        LoadingLabel = Place(loadingStack, new TextBlock { HorizontalAlignment = HorizontalAlignment.Center });
    }

    private void BuildWorkspacePanel()
    {
        WorkspacePanel = PlaceAt(RootGrid, new Grid(), 1, 0);
        // Columns: 0 is the sidebar, auto-sized and kept in SidebarCol so its width can be
        // changed; 1 is the splitter, also auto; 2 is the content, a star column that takes the
        // rest.
        SidebarCol = new ColumnDefinition { Width = GridLength.Auto };
        WorkspacePanel.ColumnDefinitions.Add(SidebarCol);
        WorkspacePanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        WorkspacePanel.ColumnDefinitions.Add(new ColumnDefinition());

        BuildSideBar();

        // A stretched GridSplitter alone in its column resizes the columns on either side of it
        // when dragged.
        SidebarSplitter = PlaceAt(WorkspacePanel, new GridSplitter { HorizontalAlignment = HorizontalAlignment.Stretch }, 0, 1);

        ContentArea = PlaceAt(WorkspacePanel, new Grid(), 0, 2);
        PanelsRoot = Place(ContentArea, new Grid());

        BuildFilesPanel();
        BuildTrashPanel();

        GraphPanel = Place(PanelsRoot, new Grid());
        CalendarPanel = Place(PanelsRoot, new CalendarView());
        TagsPanel = Place(PanelsRoot, new TagsView());
        TodoPanel = Place(PanelsRoot, new TodoView());
        AttachmentsPanel = Place(PanelsRoot, new AttachmentsView());
        VaultInfoPanel = Place(PanelsRoot, new VaultInfoView());

        // The banners and the info panel are added before ContentArea has rows and columns.
        // Attached Grid.Row and Grid.Column values apply whenever the definitions arrive, so this
        // order works.
        SaveFailedBanner = Place(ContentArea, new Border { VerticalAlignment = VerticalAlignment.Bottom, Cursor = Cursors.Hand });
        SaveFailedBanner.MouseLeftButtonDown += SaveFailedBanner_Click;
        SaveFailedText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        SaveFailedBanner.Child = SaveFailedText;

        DropBanner = Place(ContentArea, new Border { VerticalAlignment = VerticalAlignment.Bottom, Cursor = Cursors.Hand });
        DropBanner.MouseLeftButtonDown += DropBanner_Click;
        var dropStack = new StackPanel();
        DropBanner.Child = dropStack;
        DropBannerText = Place(dropStack, new TextBlock { TextWrapping = TextWrapping.Wrap });
        DropBannerBar = Place(dropStack, new ProgressBar());
        // Starting collapsed, the banners give auto row 1 a height of zero, so PanelsRoot in row 0
        // gets the full height until a banner is shown.
        DropBanner.Visibility = Visibility.Collapsed;
        SaveFailedBanner.Visibility = Visibility.Collapsed;

        InfoPanel = Place(ContentArea, new Border { HorizontalAlignment = HorizontalAlignment.Right });
        InfoRoot = new StackPanel();
        InfoPanel.Child = InfoRoot;
        // Likewise, auto column 1 is zero wide while the info panel is collapsed. For example, in
        // a 900 px content area a shown 280 px panel leaves column 0 with 620 px; collapsed,
        // column 0 gets all 900.
        InfoPanel.Visibility = Visibility.Collapsed;
        // The editor (WebView2, an HwndHost) is drawn over any WPF element laid on it, so the panes
        // make room: the info panel takes a column and the banners a row, sized by them while shown.
        ContentArea.ColumnDefinitions.Add(new ColumnDefinition());
        ContentArea.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        ContentArea.RowDefinitions.Add(new RowDefinition());
        ContentArea.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        Grid.SetColumn(InfoPanel, 1);
        Grid.SetRow(SaveFailedBanner, 1);
        // Both banners share row 1's single cell. If both are visible they overlap, with the drop
        // banner, added later, drawn on top, and the row takes the taller one's height.
        Grid.SetRow(DropBanner, 1);

        // Added last to the workspace grid, so it draws over the sidebar's right edge in column 0.
        SidebarDivider = PlaceAt(WorkspacePanel, new Border { HorizontalAlignment = HorizontalAlignment.Right }, 0, 0);
    }

    private void BuildSideBar()
    {
        SideBar = PlaceAt(WorkspacePanel, new DockPanel(), 0, 0);

        // Dock order shapes the sidebar. The left-docked vault rail runs the full height, the
        // actions row and the notice bar then stack at the top of the remaining space, and the
        // tree, added last, fills the rest.
        VaultRailHost = DockAt(SideBar, new Border(), Dock.Left);

        var actions = DockAt(SideBar, new StackPanel { Orientation = Orientation.Horizontal }, Dock.Top);
        NewNoteBtn = Place(actions, new Button());
        NewNoteBtn.Click += NewNoteBtn_Click;
        NewFolderBtn = Place(actions, new Button());
        NewFolderBtn.Click += NewFolderBtn_Click;
        LockBtn = Place(actions, new Button());
        LockBtn.Click += LockBtn_Click;
        SettingsBtn = Place(actions, new Button());
        SettingsBtn.Click += SettingsBtn_Click;

        ManifestNoticeBar = DockAt(SideBar, new Border(), Dock.Top);
        var noticeDock = new DockPanel();
        ManifestNoticeBar.Child = noticeDock;
        // This close button has to stay the notice DockPanel's first child, because
        // LabelChromeButtons finds it by matching a Button at index 0. Docking it right first lets
        // the text fill the remaining width.
        var noticeCloseBtn = DockAt(noticeDock, new Button(), Dock.Right);
        noticeCloseBtn.Click += ManifestNoticeClose_Click;
        ManifestNoticeText = Place(noticeDock, new TextBlock { TextWrapping = TextWrapping.Wrap });

        // AllowDrop is needed for WPF to raise DragOver, DragLeave and Drop on the tree. The
        // Preview mouse events tunnel, so their handlers run before the ListBox's own selection
        // handling of the same click.
        Tree = Place(SideBar, new ListBox { AllowDrop = true });
        Tree.SelectionChanged += Tree_SelectionChanged;
        Tree.PreviewMouseLeftButtonDown += Tree_PreviewMouseLeftButtonDown;
        Tree.PreviewMouseMove += Tree_PreviewMouseMove;
        Tree.DragOver += Tree_DragOver;
        Tree.DragLeave += Tree_DragLeave;
        Tree.Drop += Tree_Drop;
        Tree.PreviewMouseRightButtonDown += Tree_RightDown;
        Tree.ContextMenuOpening += Tree_ContextMenuOpening;
    }

    private void BuildFilesPanel()
    {
        // AllowDrop lets drag events fire on the panel, and DragEnter shares the DragOver handler,
        // so the first event over the panel is treated like every later one. Drop bubbles, so a
        // drop on FileList also reaches FilesPanel_Drop unless FileList_Drop marks it handled.
        FilesPanel = Place(PanelsRoot, new DockPanel { AllowDrop = true });
        FilesPanel.DragOver += FilesPanel_DragOver;
        FilesPanel.DragEnter += FilesPanel_DragOver;
        FilesPanel.DragLeave += FileList_DragLeave;
        FilesPanel.Drop += FilesPanel_Drop;

        var header = DockAt(FilesPanel, new DockPanel(), Dock.Top);
        FilesTitle = DockAt(header, new TextBlock { VerticalAlignment = VerticalAlignment.Center }, Dock.Left);
        var headerButtons = DockAt(header, new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        AddFileBtn = Place(headerButtons, new Button());
        AddFileBtn.Click += AddFileBtn_Click;
        PreviewToggleBtn = Place(headerButtons, new Button());
        PreviewToggleBtn.Click += PreviewToggle_Click;

        // Body columns are the list (star), the splitter (auto) and the preview (PreviewCol, star
        // by default). Both stars weigh 1, so an 800 px body with a 6 px splitter gives the list
        // and the preview 397 px each until PreviewCol's width changes.
        var body = Place(FilesPanel, new Grid());
        body.ColumnDefinitions.Add(new ColumnDefinition());
        body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        PreviewCol = new ColumnDefinition();
        body.ColumnDefinitions.Add(PreviewCol);

        var listArea = PlaceAt(body, new DockPanel(), 0, 0);
        // A header row of sort buttons: created and modified size to their content, and name takes
        // the rest. All three raise FileColumn_Click, which has to tell them apart by sender.
        var columns = DockAt(listArea, new Grid(), Dock.Top);
        columns.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        columns.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        columns.ColumnDefinitions.Add(new ColumnDefinition());
        ColCreated = PlaceAt(columns, new Button(), 0, 0);
        ColCreated.Click += FileColumn_Click;
        ColModified = PlaceAt(columns, new Button(), 0, 1);
        ColModified.Click += FileColumn_Click;
        ColName = PlaceAt(columns, new Button { HorizontalContentAlignment = HorizontalAlignment.Left }, 0, 2);
        ColName.Click += FileColumn_Click;

        // FolderEmpty and FileListBorder share one cell. The border is added later and draws over
        // the empty-folder text.
        var listHost = Place(listArea, new Grid());
        FolderEmpty = Place(listHost, new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
        FileListBorder = Place(listHost, new Border());
        // Extended selection lets Ctrl and Shift clicks pick several files, so FileList's
        // selection can hold more than one item.
        FileList = new ListBox { AllowDrop = true, SelectionMode = SelectionMode.Extended };
        FileListBorder.Child = FileList;
        FileList.DragOver += FileList_DragOver;
        FileList.DragEnter += FileList_DragOver;
        FileList.DragLeave += FileList_DragLeave;
        FileList.Drop += FileList_Drop;
        FileList.SelectionChanged += FileList_SelectionChanged;
        FileList.MouseDoubleClick += FileList_MouseDoubleClick;
        FileList.PreviewMouseRightButtonDown += FileList_RightDown;
        FileList.ContextMenuOpening += FileList_ContextMenuOpening;

        PreviewSplitter = PlaceAt(body, new GridSplitter { HorizontalAlignment = HorizontalAlignment.Stretch }, 0, 1);
        // DragCompleted fires once, when the user lets go of the splitter, not on every move.
        PreviewSplitter.DragCompleted += PreviewSplitter_DragCompleted;

        PreviewPanel = PlaceAt(body, new Border(), 0, 2);
        var previewDock = new DockPanel();
        PreviewPanel.Child = previewDock;
        PreviewInfo = DockAt(previewDock, new StackPanel(), Dock.Top);
        PreviewContent = Place(previewDock, new Grid());
    }

    private void BuildTrashPanel()
    {
        TrashPanel = Place(PanelsRoot, new DockPanel());

        // Top-docked children stack in add order: the header, the manifest notice, the waiting
        // notice, then the kept panel. The body grid, added last, fills what is left.
        var header = DockAt(TrashPanel, new DockPanel(), Dock.Top);
        TrashTitle = DockAt(header, new TextBlock { VerticalAlignment = VerticalAlignment.Center }, Dock.Left);
        EmptyTrashBtn = DockAt(header, new Button { HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        EmptyTrashBtn.Click += EmptyTrashBtn_Click;

        TrashManifestNotice = DockAt(TrashPanel, new Border(), Dock.Top);
        TrashManifestNoticeText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        TrashManifestNotice.Child = TrashManifestNoticeText;

        TrashWaitingNotice = DockAt(TrashPanel, new Border(), Dock.Top);
        TrashWaitingNoticeText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        TrashWaitingNotice.Child = TrashWaitingNoticeText;

        KeptPanel = DockAt(TrashPanel, new Border(), Dock.Top);
        var keptStack = new StackPanel();
        KeptPanel.Child = keptStack;
        var keptHeader = Place(keptStack, new DockPanel());
        KeptTitle = DockAt(keptHeader, new TextBlock { VerticalAlignment = VerticalAlignment.Center }, Dock.Left);
        var keptButtons = DockAt(keptHeader, new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right }, Dock.Right);
        KeptPurgeAllBtn = Place(keptButtons, new Button());
        KeptPurgeAllBtn.Click += KeptPurgeAll_Click;
        KeptRestoreAllBtn = Place(keptButtons, new Button());
        KeptRestoreAllBtn.Click += KeptRestoreAll_Click;
        KeptMore = Place(keptStack, new TextBlock { TextWrapping = TextWrapping.Wrap });
        KeptList = Place(keptStack, new ListBox());

        var trashBody = Place(TrashPanel, new Grid());
        TrashEmpty = Place(trashBody, new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
        // TrashList is added after TrashEmpty in the same cell and draws over it, as the file list
        // does over its empty text.
        TrashList = Place(trashBody, new ListBox { SelectionMode = SelectionMode.Extended });
        TrashList.MouseDoubleClick += TrashList_MouseDoubleClick;
        TrashList.PreviewMouseRightButtonDown += TrashList_RightDown;
        TrashList.ContextMenuOpening += TrashList_ContextMenuOpening;
    }
}
