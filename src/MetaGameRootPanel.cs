/*
 * Root of the in-game menu. A six-tab bar drives a panel navigation controller that is created at
 * registration. The inventory, craft and journal tabs each retitle this panel and switch to the
 * matching panel from GameMetaUIManager. Showing the panel turns player input off and hiding it
 * turns input back on. The sprites of two notification images are set by outside callers.
 */
using DG.Tweening;
using Game.Managers;
using Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

public class MetaGameRootPanel : Panel
{
    [Header("❏")]
    [SerializeField] private MetaGameTabBar _metaGameMenuTabBar;
    [SerializeField] private Button _backBtn;
    [SerializeField] private Text _titleLabel;
    [SerializeField] private Image _craftNotificationImage;
    [SerializeField] private Image _journalNotificationImage;

    public MetaGameTabBar MetaGameTabBar => _metaGameMenuTabBar;

    public override void OnRegister()
    {
        base.OnRegister();
        
        // The controller runs its coroutines on App.Instance and is tied to this panel's tab bar.
        var navigationController = new UIPanelNavigationController
            {tabBar = _metaGameMenuTabBar, CoroutineEntryPoint = App.Instance};
        
        SetNavigationController(navigationController);

        // Tab indexes are fixed: 0 settings, 1 inventory, 2 craft, 3 journal, 4 help, 5 skills.
        // OnUnregister removes the same handlers by the same indexes.
        _metaGameMenuTabBar.GetItem(0).OnClick += OnClick_SettingsBtn;
        _metaGameMenuTabBar.GetItem(1).OnClick += OnClick_InventoryBtn;
        _metaGameMenuTabBar.GetItem(2).OnClick += OnClick_CraftBtn;
        _metaGameMenuTabBar.GetItem(3).OnClick += OnClick_JournalBtn;
        _metaGameMenuTabBar.GetItem(4).OnClick += OnClick_HelpBtn;
        _metaGameMenuTabBar.GetItem(5).OnClick += OnClick_SkillsBtn;

        _backBtn.onClick.AddListener(OnClick_BackBtn);
    }

    public override void OnUnregister()
    {
        base.OnUnregister();
        
        _metaGameMenuTabBar.GetItem(0).OnClick -= OnClick_SettingsBtn;
        _metaGameMenuTabBar.GetItem(1).OnClick -= OnClick_InventoryBtn;
        _metaGameMenuTabBar.GetItem(2).OnClick -= OnClick_CraftBtn;
        _metaGameMenuTabBar.GetItem(3).OnClick -= OnClick_JournalBtn;
        _metaGameMenuTabBar.GetItem(4).OnClick -= OnClick_HelpBtn;
        _metaGameMenuTabBar.GetItem(5).OnClick -= OnClick_SkillsBtn;

        _backBtn.onClick.RemoveListener(OnClick_BackBtn);
    }

    protected override void OnLoad(params object[] options)
    {
        base.OnLoad(options);

        // options[0] must be a string; it becomes the title label.
        _titleLabel.text = (string) options[0];
    }

    public override void Show(bool silent = false)
    {
        base.Show(silent);

        GameManager.Instance.player.SetInputState(false);
    }

    public void UpdateCraftNotification(Sprite target)
    {
        _craftNotificationImage.sprite = target;
    }

    public void UpdateJournalNotification(Sprite target)
    {
        _journalNotificationImage.sprite = target;
    }

    public override void Hide(bool silent = false)
    {
        base.Hide(silent);

        GameManager.Instance.player.SetInputState(true);
    }

    private void OnClick_BackBtn()
    {
        // The navigation stack is emptied without animation before the panel hides, so the next
        // opening starts with no tab panel pushed.
        NavigationController.PopAllWithoutAnimation();
        Hide();
    }
    
    /// <summary>
    /// There are three cases. With nothing pushed, the tab's panel is pushed directly. Otherwise
    /// the target is stored as externView and the current view's stack is popped. If the tab's
    /// panel has no views of its own, this happens only when it differs from the current view, so
    /// clicking the open tab does nothing. If it does have views, PopAll(false) runs even when it
    /// is already current.
    /// </summary>
    private void OnTabClick(Panel rootPanel, Panel currentPanel)
    {
        if (rootPanel.NavigationController.CurrentView == null)
        {
            rootPanel.NavigationController.Push(currentPanel, true);
        }

        else
        {
            if (currentPanel.NavigationController.Views.Count == 0)
            {
                if (rootPanel.NavigationController.CurrentView != currentPanel)
                {
                    rootPanel.NavigationController.externView = currentPanel;
                    rootPanel.NavigationController.CurrentView.NavigationController.PopAll();
                }

            }
            else
            {
                rootPanel.NavigationController.externView = currentPanel;
                rootPanel.NavigationController.CurrentView.NavigationController.PopAll(false);
            }

        }
    }

    /// <summary>
    /// The settings, help and skills tabs only log and do not change the panel.
    /// </summary>
    private void OnClick_SettingsBtn(int tabTag)
    {
        Debug.Log("OnClick_SettingsBtn");
    }

    private void OnClick_InventoryBtn(int tabTag)
    {
        Debug.Log("OnClick_InventoryBtn");
        Load("Inventory");
        OnTabClick(this, GameMetaUIManager.Instance.InventoryPanel);
    }

    private void OnClick_CraftBtn(int tabTag)
    {
        Debug.Log("OnClick_CraftBtn");
        Load("Craft");
        OnTabClick(this, GameMetaUIManager.Instance.CraftPanel);
    }

    private void OnClick_JournalBtn(int tabTag)
    {
        Debug.Log("OnClick_JournalBtn");
        Load("Journal");

        OnTabClick(this, GameMetaUIManager.Instance.JournalPanel);
        
    }

    private void OnClick_HelpBtn(int tabTag)
    {
        Debug.Log("OnClick_HelpBtn");
    }

    private void OnClick_SkillsBtn(int tabTag)
    {
        Debug.Log("OnClick_SkillsBtnn");
    }
}
