/*
 * The window's own state: the fields and properties every other MainWindow file reads and writes,
 * grouped by the area that owns them. The constructor and the start path are in
 * MainWindow.Start.cs.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ------------------------------------------------------------------ device and spaces

    // The device's config folder: the vault registry, the settings and the spare handle live here.
    private readonly string _configDir;

    // The spare handle on the config folder. It answers device-level calls (settings, accounts,
    // join and restore) until a join or restore adopts it as a space's handle.
    private QuanotroApp _pending;

    // The handle of the space on screen; the spare handle while no space is open.
    private QuanotroApp _app;

    // Every open space by vault id.
    private readonly Dictionary<string, VaultSession> _sessions = new();

    // The registry as last read from _vaults.
    private List<VaultEntryFfi> _registry = new();

    /// <summary>
    /// Yields null whenever _activeVaultId is null; otherwise the id goes to SessionFor, so the
    /// result is whatever that lookup returns, recomputed on every read rather than stored.
    /// </summary>
    internal VaultSession? ActiveSession => _activeVaultId is { } id ? SessionFor(id) : null;

    // Device-level calls go to the config folder's handle, never to a space's.
    private QuanotroApp DeviceApp => _pending;

    /// <summary>
    /// Cache behind Strings; it stays null until Strings is first read.
    /// </summary>
    private ShellStrings? _strings;
    /// <summary>
    /// Built lazily from _app as it stands at the first read; because ??= assigns only while the
    /// cache is null, a later change of _app does not rebuild it by itself.
    /// </summary>
    internal ShellStrings Strings => _strings ??= new ShellStrings(_app);

    private int _vaultGen;
    private int _enterGen;
    private int _lockGeneration;
    /// <summary>
    /// Starts as an already finished task, so code that awaits the current lock work before any has
    /// begun continues at once instead of awaiting null.
    /// </summary>
    private Task _lockTask = Task.CompletedTask;
    private bool _bringUpRunning;
    private bool _addingVault;
    private bool _stoppedForTermination;
    private bool _landedForTermination;
    private bool _deviceUnlockAllowed;
    /// <summary>
    /// Sets of string ids here use the default comparer, which is ordinal and case-sensitive, so
    /// ids differing only in letter case count as different members.
    /// </summary>
    private readonly HashSet<string> _deviceWrappedIds = new();
    private readonly HashSet<string> _spacesBeingRemoved = new();
    private readonly HashSet<string> _keptRemovedIds = new();
    private string? _removedVaultId;
    private string? _removedVaultPath;
    private string? _lastVaultSig;
    /// <summary>
    /// With no subscribers the event is null, so raising it needs a null-conditional invoke.
    /// </summary>
    internal event Action? SyncStatusChanged;
    private bool _syncDirty;
    private DispatcherTimer? _syncRefreshTimer;
    /// <summary>
    /// Pairs the answer with the handle it was taken from, so a value cached for one QuanotroApp
    /// can be checked against the current handle; null means no answer is held.
    /// </summary>
    private (QuanotroApp App, bool Known)? _identityKnown;
    private string _peerNoticeShown = "";
    private DispatcherTimer? _usersPollTimer;
    private bool _usersPollRunning;
    private bool _backgroundPollRunning;

    // ------------------------------------------------------------------ accounts and orgs

    private AccountsInfo AccountsNow { get; set; } = AccountsInfo.Empty;
    /// <summary>
    /// Like AccountsNow, starts as AccountsInfo.Empty rather than null, so readers need no null
    /// check.
    /// </summary>
    private AccountsInfo _appAccounts = AccountsInfo.Empty;
    private string _accountEmail = "";
    private string _accountName = "";
    private OrgInfo? _orgInfo;
    /// <summary>
    /// Keyed by account with the default case-sensitive comparer, so two keys differing only in
    /// letter case are separate entries.
    /// </summary>
    private readonly Dictionary<string, OrgInfo> _orgInfoByAccount = new();
    private string _orgJoinMessage = "";
    private DispatcherTimer? _orgTimer;
    private readonly Dictionary<string, DateTime> _orgSyncCheckedAtByVault = new();
    private readonly Dictionary<string, DateTime> _orgSyncRefreshAtByAccount = new();
    /// <summary>
    /// Five minutes, that is 300 seconds; static readonly because a TimeSpan cannot be a const.
    /// </summary>
    private static readonly TimeSpan OrgRefreshEvery = TimeSpan.FromMinutes(5);
    private static readonly TimeSpan OrgSyncRefreshMinGap = TimeSpan.FromMinutes(1);
    /// <summary>
    /// A plain count of seconds, 120 being two minutes, not a TimeSpan like the two intervals
    /// above.
    /// </summary>
    private const int OrgJoinWaitSeconds = 120;
    /// <summary>
    /// Four status words shared by every window instance; lookups are exact and case-sensitive, so
    /// "Denied", or "denied" with a trailing space, would not match.
    /// </summary>
    private static readonly HashSet<string> OrgJoinDeadEnds = new() { "denied", "expired", "failed", "cancelled" };
    private readonly HashSet<string> _revokedCleaning = new();

    // ------------------------------------------------------------------ start screen

    private bool _startReady;
    private bool _startBusy;
    private CreateMode _createMode = CreateMode.Full;
    private string _createAccountEmail = "";
    private string _createAccountName = "";
    private Action? _createCancel;
    private string _createTargetPath = "";
    private string _createTarget = "";
    private DispatcherTimer? _probeTimer;
    private bool _openDeviceWrapped;
    private List<FoundVaultFfi>? _localFound;
    private FoundVaultFfi? _localSelected;
    private readonly HashSet<string> _localDeviceWrapped = new();
    private string _joinBase = "";
    private string _joinGrantedVaultName = "";
    private string _joinGrantedUserName = "";
    private string _joinTarget = "";
    private string _joinTargetWrap = "";
    private bool _joinAsksName;
    private const string DefaultVaultLeaf = "Quanotro";

    // ------------------------------------------------------------------ restore from an account

    private RestorePhase _restorePhase = RestorePhase.SignIn;
    private List<BackupRow> _restoreRows = new();
    private HashSet<string> _registeredPhrases = new();
    private readonly List<PendingRestore> _pendingRestores = new();
    private string _restoreBase = "";
    private string _pendingRestoreBase = "";
    private readonly HashSet<string> _restoringIds = new();
    private bool _restoreLinkHost;
    private bool _restoreHostIsThisDevice;
    private string _restoreHostName = "";
    private bool _loginLoading;
    private string _loginEmail = "";
    private bool _existingAnswered;
    private int _tokenSeq;

    // ------------------------------------------------------------------ workspace: tree and tabs

    private PanelState _panels = new();
    private readonly List<PanelSlot> _slots = new();
    private readonly List<PanelHost> _hosts = new();
    private PanelHost? _graphHost;
    private PanelHost? _dashboardHost;
    private readonly ObservableCollection<SidebarRow> _treeRows = new();
    private readonly ObservableCollection<FolderItemRow> _folderItems = new();
    private List<FolderMeta> _folders = new();
    /// <summary>
    /// Returns the very list held in _folders, not a copy, so both names see the same contents, and
    /// after _folders is reassigned _folderMeta returns the new list.
    /// </summary>
    private List<FolderMeta> _folderMeta => _folders;
    private List<string> _blockOrder = new();
    private List<Favorite> _favorites = new();
    private List<TagRec> _sidebarTags = new();
    private readonly Dictionary<string, string?> _noteFolder = new();
    private readonly Dictionary<string, DocMeta> _docMeta = new();
    /// <summary>
    /// Values may be null, so a key present with a null value differs from a missing key:
    /// TryGetValue returns true for the first and false for the second.
    /// </summary>
    private readonly Dictionary<string, DocMeta?> _hiddenDocMeta = new();
    private Dictionary<string, List<DocMeta>> _noteChildren = new();
    private Dictionary<string, string> _subnoteParent = new();
    private Dictionary<string, string> _inlineDbHost = new();
    private Dictionary<string, List<DocMeta>> _notesByFolder = new();
    private List<DocMeta> _rootNotes = new();
    private HashSet<string> _conflictedDocIds = new();
    private bool _conflictRecheckRunning;
    private Dictionary<string, string> _folderAccessLevels = new();
    /// <summary>
    /// Nullable, so null is a state apart from an empty set and must be checked before adding.
    /// </summary>
    private HashSet<string>? _expandedNotes;
    private string? _dailyFolderId;
    private readonly Dictionary<string, string> _dailyDateCache = new();
    private readonly HashSet<QuanotroApp> _sidebarHealed = new();
    private readonly HashSet<QuanotroApp> _sidebarHealing = new();
    private TaskCompletionSource? _treeNextRound;
    private bool _treeRefreshRunning;
    private string? _targetFolderId;
    private string? _filesFolderId;
    private string? _pendingTitleFocusDocId;
    /// <summary>
    /// Carries its own time stamp At beside the document and attachment ids; null means none is
    /// held.
    /// </summary>
    private (string DocId, string AttachmentId, DateTime At)? _pendingAttachmentReveal;
    private static readonly TimeSpan RevealWindow = TimeSpan.FromSeconds(10);
    private readonly Dictionary<string, HtmlFileTabView> _htmlTabs = new();
    private string? _tabDragId;
    private Point _tabDragOrigin;
    private DispatcherTimer? _tabSpring;
    /// <summary>
    /// A custom format name; as a drag-and-drop data format, the side that sets the data and the
    /// side that reads it must use this same string to find the payload.
    /// </summary>
    private const string TabDragFormat = "quanotro/tab";
    private readonly Dictionary<object, ContextMenu> _openMenus = new();
    /// <summary>
    /// Keyed by object, so keys compare with their own Equals; for types that don't override it
    /// that is reference identity.
    /// </summary>
    private readonly Dictionary<object, DateTime> _menuClosedAt = new();
    private bool _readingMode;
    private SidebarRow? _fileDropRow;
    private FolderItemRow? _folderDropRow;
    private List<string> _dropFailures = [];
    private DispatcherTimer? _dropDismiss;
    private object? _dropImporter;
    private Microsoft.Web.WebView2.Wpf.WebView2? _mediaView;
    private readonly Dictionary<string, string> _failedSaves = new();
    private string? _themeCss;
    private static readonly string _untitled = "Untitled";

    // ------------------------------------------------------------------ databases and spreadsheets

    private readonly HashSet<string> _databaseIds = new();
    private Dictionary<string, string> _rowDatabaseIds = new();
    private readonly Dictionary<string, PanelHost> _databaseHosts = new();
    private readonly Dictionary<string, int> _databaseHostGen = new();
    private HashSet<string> _spreadsheetIds = new();
    private SpreadsheetConverter? _sheetJob;
    private int _sheetJobGeneration;
    private Window? _sheetProgress;
    /// <summary>
    /// 50 * 1024 * 1024 = 52,428,800 bytes; the L suffix makes the product a long from the first
    /// factor.
    /// </summary>
    private const long MaxXlsxBytes = 50L * 1024 * 1024;
    /// <summary>
    /// 20 * 1024 * 1024 = 20,971,520 bytes, two fifths of MaxXlsxBytes.
    /// </summary>
    private const long MaxCsvBytes = 20L * 1024 * 1024;
    /// <summary>
    /// Standard file dialog filter form: the text before the bar is shown to the user, the part
    /// after is the pattern list, with the semicolon separating *.xlsx from *.csv within one entry.
    /// </summary>
    private const string SheetFileFilter = "Excel / CSV (*.xlsx;*.csv)|*.xlsx;*.csv";

    // ------------------------------------------------------------------ page info

    private readonly Dictionary<string, System.Text.Json.Nodes.JsonObject> _propsById = new();
    private string? _infoDocId;
    private DocProps.Panel _infoMode = DocProps.Panel.Info;
    private bool _buildingInfo;
    private object? _infoLoaded;
    /// <summary>
    /// Reads default_author from the settings on every access; nothing is cached here, so a changed
    /// setting shows up on the next read.
    /// </summary>
    private string _defaultAuthor => _settings.GetString("default_author");

    // ------------------------------------------------------------------ vault info page

    private string? _vaultInfoId;
    private Window? _vaultInfoWindow;
    private bool _vaultInfoClosing;
    private DispatcherTimer? _vaultInfoPoll;
    private int _vaultInfoGen;
    private bool _viBuiltUnlocked;
    private Action? _viCopyStateChanged;
    private Action? _viOrgRender;
    private Action? _viSecurityRender;
    private Action? _viUsersReload;
    private TextBlock? _viSyncStatus;
    private TextBlock? _viWanStatus;
    private TextBlock? _viHostLinkStatus;
    private StackPanel? _viWanRows;
    private StackPanel? _viDevices;
    private FrameworkElement? _viNoDevices;
    private StackPanel? _viStatusRow;
    private bool _viLanOn;
    private readonly List<FrameworkElement> _viPageGroups = new();

    // ------------------------------------------------------------------ security

    private readonly Dictionary<string, SpaceSecurity> _securityByVault = new();
    private readonly HashSet<string> _securityRefreshing = new();
    private readonly HashSet<string> _securityRefreshAgain = new();
    private readonly HashSet<string> _securityPostponed = new();
    private readonly HashSet<string> _securityCleaning = new();
    private bool _securityStartPassStarted;
    private bool _securityStartPassDone;
    private bool _securitySheetUp;
    /// <summary>
    /// Unsigned, 30; mixed with an int in arithmetic, C# promotes both to long rather than int.
    /// </summary>
    private const uint StaleDays = 30;

    // ------------------------------------------------------------------ backups and notices

    private DispatcherTimer? _backupTimer;
    private DispatcherTimer? _backupResumeTimer;
    private bool _backupScheduleStarted;
    private bool _backupLooking;
    private int _backupRunsRunning;
    private int _backupRestoresRunning;
    private int _snapshotsRunning;
    private bool _snapshotWriting;
    private bool _backupBannerDismissed;
    /// <summary>
    /// Starts from false, empty strings and zeros, so it is never null; only this class can replace
    /// it through the private setter.
    /// </summary>
    internal BackupPrefsFfi BackupPrefsNow { get; private set; } = new BackupPrefsFfi(false, "", 0, 0, 0, "");
    internal List<BackupSpaceStatusFfi> BackupStatusesNow { get; private set; } = [];
    /// <summary>
    /// The field is readonly but the set is not: any code in the assembly can add or remove ids,
    /// only the reference is fixed.
    /// </summary>
    internal readonly HashSet<string> BackupRunningIds = new();
    /// <summary>
    /// Each entry is a function returning a Task, so the work it holds starts only when the
    /// function is called, not when it is added.
    /// </summary>
    private readonly List<Func<Task>> _afterSettings = new();
    private bool _atRestPollRunning;
    private readonly Dictionary<string, uint> _heldAsked = new();
    private bool _heldPollRunning;

    // ------------------------------------------------------------------ AI

    private readonly List<AiRun> _aiRuns = new();
    private bool _aiUnseenRun;
    internal event Action? AiRunsChanged;
    private readonly AiDailyTitles _aiDailyTitles = new();
    private SemanticSearchStore? _semantic;
    /// <summary>
    /// Evaluates to 600,000; the factor form 10 * 60 * 1000 counts ten minutes in milliseconds.
    /// </summary>
    private const int AiRunLimit = 10 * 60 * 1000;

    // ------------------------------------------------------------------ speech

    private SpeechModelsStore? _speechModels;
    private SpeechRecorder? _recorder;
    private AttachmentTranscriber? _transcriber;
    /// <summary>
    /// Nullable bool, so null is a third state apart from true and false.
    /// </summary>
    private bool? _speechSupported;
    private Popup? _recordPopup;
    private StackPanel? _recordPopupBody;
    private bool _recordPopupStatus;
    private SpeechRecorder.RecState _recordPopupState;
    private TextBlock? _recordPopupClock;

    // ------------------------------------------------------------------ search

    private Window? _quickFind;
    /// <summary>
    /// Returns the horizontal DPI scale of this window, read afresh each time: 1.0 at 96 DPI, 1.5
    /// at 144 DPI; it is not a user-set zoom level.
    /// </summary>
    private double _zoom => VisualTreeHelper.GetDpi(this).DpiScaleX;
    private SearchFilters _searchFilters = new();
}
