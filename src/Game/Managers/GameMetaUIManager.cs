/*
 * Builds the meta-game menu: a root panel plus inventory, craft and journal panels attached to it.
 * OnAwake creates the root panel, and Start uses it, so the root must exist before Start runs.
 * Each child panel gets its own navigation controller that runs coroutines on App.Instance. When a
 * child's stack pops empty, OnPopAllComplete calls PushExtern on the root's controller to return
 * there. The public methods forward show and notification-sprite updates to the root panel.
 */
using Game.UI;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Managers
{
    public class GameMetaUIManager : Singleton<GameMetaUIManager>
    {
        private MetaGameRootPanel _metaGameRootPanel;
        private InventoryPanel _inventoryPanel;
        private CraftPanel _craftPanel;
        private JournalPanel _journalPanel;

        public MetaGameRootPanel MetaGameRootPanel => _metaGameRootPanel;

        public InventoryPanel InventoryPanel => _inventoryPanel;
        public CraftPanel CraftPanel => _craftPanel;
        public JournalPanel JournalPanel => _journalPanel;


        protected override void OnAwake()
        {
            base.OnAwake();
            // Stays null if UIManager returns something other than a MetaGameRootPanel, and Start
            // would then fail on first use.
            _metaGameRootPanel = UIManager.Instance.Init("MetaGameRootPanel") as MetaGameRootPanel;
        }

        // Start is called before the first frame update
        private void Start()
        {
            // Tab bar setup comes before the child panels are created and loaded.
            _metaGameRootPanel.MetaGameTabBar.Initialize();

            _inventoryPanel = UIManager.Instance.Init("InventoryPanel") as InventoryPanel;
            var inventoryNavigationController = new UIPanelNavigationController();
            // Popping everything off this panel's stack hands navigation back to the root
            // controller.
            inventoryNavigationController.OnPopAllComplete += () =>
            {
                _metaGameRootPanel.NavigationController.PushExtern();
            };
            inventoryNavigationController.CoroutineEntryPoint = App.Instance;
            _inventoryPanel.SetNavigationController(inventoryNavigationController);
            // Root is assigned before Load, so each panel has its parent available while loading.
            _inventoryPanel.Root = _metaGameRootPanel;
            _inventoryPanel.Load();

            _craftPanel = UIManager.Instance.Init("CraftPanel") as CraftPanel;
            var craftNavigationController = new UIPanelNavigationController();
            craftNavigationController.OnPopAllComplete += () =>
            {
                _metaGameRootPanel.NavigationController.PushExtern();
            };
            craftNavigationController.CoroutineEntryPoint = App.Instance;
            _craftPanel.SetNavigationController(craftNavigationController);
            _craftPanel.Root = _metaGameRootPanel;
            _craftPanel.Load();

            _journalPanel = UIManager.Instance.Init("JournalPanel") as JournalPanel;
            var journalNavigationController = new UIPanelNavigationController();
            journalNavigationController.OnPopAllComplete += () =>
            {
                _metaGameRootPanel.NavigationController.PushExtern();
            };
            journalNavigationController.CoroutineEntryPoint = App.Instance;
            _journalPanel.SetNavigationController(journalNavigationController);
            _journalPanel.Root = _metaGameRootPanel;
            _journalPanel.Load();
        }

        public void ShowRootPanel()
        {
            _metaGameRootPanel.Show();
        }

        public void UpdateJournalNotification(Sprite target)
        {
            _metaGameRootPanel.UpdateJournalNotification(target);
        }

        public void UpdateCraftNotification(Sprite target)
        {
            _metaGameRootPanel.UpdateCraftNotification(target);
        }
    }
}
