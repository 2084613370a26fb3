using System;
using System.Windows;
using System.Windows.Threading;

namespace SoldaNex;

/// 저장소 정보 페이지를 열고 닫으며, 열린 동안 상태를 주기적으로 갱신한다.
public partial class MainWindow
{
    internal async void ShowVaultInfo(string vaultId)
    {
        if (RegistryEntry(vaultId) == null || TearingDown) return;
        // 다른 실행 중인 볼트에 대한 요청이면 그 작업 공간으로 옮겨 보여 준다.
        if (vaultId != _activeVaultId && _sessions.ContainsKey(vaultId))
        {
            try { await SwitchTo(vaultId); }
            catch (Exception e)
            {
                MessageBox.Show(this, ErrorText(e), Strings["sidebar.vault_info", "저장소 정보"], MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
        if (ActiveSession == null) return;
        _vaultInfoId = vaultId;
        OpenPage(TabKind.VaultInfo);
        BuildVaultInfo();
        StartVaultInfoPoll();
    }

    /// 저장소 상태는 정보 페이지가 열린 동안 계속 바뀐다 — 주기적으로 다시 읽어 갱신한다.
    private void StartVaultInfoPoll()
    {
        _vaultInfoPoll?.Stop();
        _vaultInfoPoll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        _vaultInfoPoll.Tick += (_, _) =>
        {
            if (TearingDown) return;
            if (!_panels.HasPage(TabKind.VaultInfo))
            {
                HideVaultInfoPage();   // 닫힌 페이지 — 타이머와 연결을 거둔다
                return;
            }
            if (VaultInfoPanel.Visibility != Visibility.Visible) return;
            RefreshVaultInfoSync();
        };
        _vaultInfoPoll.Start();
        SyncStatusChanged -= RefreshVaultInfoSync;
        SyncStatusChanged += RefreshVaultInfoSync;
        StartSyncLampPoll();
    }

    /// 정보 페이지의 타이머·이벤트 연결·내용을 모두 거두고 페이지를 닫는다.
    private void HideVaultInfoPage()
    {
        _vaultInfoPoll?.Stop();
        _vaultInfoPoll = null;
        SyncStatusChanged -= RefreshVaultInfoSync;
        OrgChanged -= VaultInfoOrgChanged;
        SecurityChanged -= VaultInfoSecurityChanged;
        _viOrgRender = null;
        _viSecurityRender = null;
        _viUsersReload = null;
        _vaultInfoId = null;
        _vaultInfoGen++;   // 진행 중인 읽기는 결과를 그리지 않는다
        VaultInfoPanel.Root.Children.Clear();
        VaultInfoPanel.Visibility = Visibility.Collapsed;
        _panels.ClosePage(TabKind.VaultInfo);
    }

    /// 정보 페이지를 새 자리에 붙인다 — 내용이 없으면 다시 만들고, 멈춘 폴링은 다시 시작한다.
    private void MountVaultInfo(PanelSlot slot)
    {
        if (_vaultInfoId == null) _vaultInfoId = _activeVaultId;
        MountPage(slot, VaultInfoPanel);
        if (_vaultInfoId == null) return;
        if (VaultInfoPanel.Root.Children.Count == 0) BuildVaultInfo();
        if (_vaultInfoPoll == null) StartVaultInfoPoll();
    }
}
