using System.Collections;
using System.Collections.Generic;
using Foundation;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiPopupBehavior : UiBehaviour
    {
        public Canvas Canvas;
        public RectTransform WindowTransform;

        public Text HeaderText;
        public GameObject Header;

        public GameObject CloseButton;
        public RectTransform CloseButtonRectTransform;
        public Canvas CloseButtonCanvas;
    
        public GameObject Tabs;
        public GameObject TabPrefab;
        public GameObject TabWithIconPrefab;
    
        public RectTransform ContentTransform;
        public UiContentBehavior Content { get; private set; }
        public List<IUiPopupTab> TabList { get; private set; }
        public Image HeaderImage;

        public GameObject AlternateHeader;
        public Text AlternateHeaderText;
        private UiPopupConfiguration _configuration;

        protected override void Awake()
        {
            base.Awake();

            DisableCloseButtonOversizedImageIfStandalone();
            ConfigureSize(UiPopupSize.Large);
            TabList = new List<IUiPopupTab>();
            // The close button closes the popup through Close.
            CloseButton.GetComponent<Button>().onClick.AddListener(Close);
        }

        private void OnEnable()
        { 
            if (SceneManager.GetActiveScene().name == "CastleScene")
            {
                Canvas.sortingLayerName = "Default";
            }
        }

        public void SetContent(UiContentBehavior content)
        {
            Content = content;
            content.SetHost(this);
            content.transform.SetParent(ContentTransform, false);
        }

        public void Configure(UiPopupConfiguration configuration)
        {        
            _configuration = configuration;

            ConfigureTitle(configuration.Title);
            ConfigureSize(configuration.Size);
            ConfigureCloseButton(configuration.WithoutClose);
            ConfigureTabs(configuration.Tabs);

            if (configuration.Tabs.Count >= 4)
            {
                HeaderImage.enabled = false;
                AlternateHeader.SetActive(true);
                AlternateHeaderText.text = HeaderText.text;
                HeaderText.enabled = false;
            }

            if (string.IsNullOrEmpty(_configuration.TitleKey))
                return;

            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
            LocalizationService.OnLanguageChanged += LocalizationService_OnLanguageChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            if (string.IsNullOrEmpty(_configuration.TitleKey))
                return;

            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
        }

        public void SetActiveTab(IUiPopupTab activeTab)
        {
            foreach (var tab in TabList)
            {
                if (activeTab == tab)
                    tab.SetTabActive();
                else
                    tab.SetTabUnactive();
            }
        }

        public void Close()
        {
            Content.Close();

            if (_configuration != null && _configuration.CloseCallback != null)
                _configuration.CloseCallback();
        }

        protected override void PlayWindowOpen(bool showAnimation)
        {
            base.PlayWindowOpen(showAnimation);

            StartCoroutine(PlayWindowAddonOpen());
        }

        protected override void UiOpenDone()
        {
            base.UiOpenDone();
            Content.UiOpenDone();
        }

        private IEnumerator PlayWindowAddonOpen()
        {
            if (string.IsNullOrEmpty(_configuration.Title))
                yield break;

            yield return new WaitForSeconds(0.2f);

            SoundController.Instance.PlayWindowAddonOpen();
        }

        private void ConfigureTitle(string title)
        {
            bool hasTitle = !string.IsNullOrEmpty(title);

            Header.gameObject.SetActive(hasTitle);

            if (!hasTitle)
                return;

            HeaderText.text = title;
        }

        private void ConfigureTabs(List<UiPopupTabConfiguration> tabs)
        {
            bool tabsExist = tabs != null && tabs.Count > 0;

            Tabs.SetActive(tabsExist);

            if (!tabsExist)
                return;

            ClearTabs();

            foreach (var tab in tabs)
            {
                ConfigureTab(tab);
            }
        }

        private void ClearTabs()
        {
            TabList.Clear();

            List<GameObject> childs = new List<GameObject>();
            foreach (Transform child in Tabs.transform)
            {
                childs.Add(child.gameObject);
            }
            childs.ForEach(child => Destroy(child));
        }

        private void ConfigureTab(UiPopupTabConfiguration configuration)
        {
            IUiPopupTab uiTabComponent;
            GameObject tab;
            if (configuration.TabIcons == null)
            {
                tab = Instantiate(TabPrefab);
                uiTabComponent = tab.GetComponent<UiPopupTabBehavior>();
            }
            else
            {
                tab = Instantiate(TabWithIconPrefab);
                uiTabComponent = tab.GetComponent<UiPopupTabWithIconBehavior>();
            }

            uiTabComponent.Configure(configuration, this);

            tab.transform.SetParent(Tabs.transform, false);
            TabList.Add(uiTabComponent);
        }

        private void ConfigureSize(UiPopupSize size)
        {
            var transform = GetComponent<RectTransform>();
            transform.anchorMin = Vector2.zero;
            transform.anchorMax = Vector2.one;
            transform.offsetMin = Vector2.zero;
            transform.offsetMax = Vector2.zero;

            switch (size)
            {
                case UiPopupSize.Small:
                    WindowTransform.offsetMin = new Vector2(400, 250);
                    WindowTransform.offsetMax = new Vector2(-400, -250);
                    break;
                case UiPopupSize.Medium:
                    WindowTransform.offsetMin = new Vector2(250, 50);
                    WindowTransform.offsetMax = new Vector2(-250, -200);
                    break;
                case UiPopupSize.Large:
                default:
                    WindowTransform.offsetMin = new Vector2(0, 0);
                    WindowTransform.offsetMax = new Vector2(0, 0);
                    break;
            }
        }

        private void ConfigureCloseButton(bool withoutCloseButton)
        {
            CloseButton.gameObject.SetActive(!withoutCloseButton);
        }

        public override UiObjectType ObjectType { get { return UiObjectType.Modal; } }

        private void DisableCloseButtonOversizedImageIfStandalone()
        {
#if UNITY_STANDALONE
            foreach (Transform child in CloseButton.transform)
            {
                child.GetComponent<OversizedImage>().enabled = false;
            }
#endif
        }

        private void LocalizationService_OnLanguageChanged(LocalizationService obj)
        {
            HeaderText.text = LocalizationService.Instance.Get(_configuration.TitleKey);
        }
    }
}
