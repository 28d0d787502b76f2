/*
 * Shows one inventory object in the editor list, with its sprite, background, price or free label,
 * and selection and new markers. It keeps its free state current by listening to build, sell and
 * free-change events from BoardEditObjectEventAggregator. It subscribes in Start and unsubscribes
 * in OnDestroy. Every event is filtered by object name, so only the matching item refreshes. A
 * build click plays a sound, refreshes the free state and raises a build request.
 */
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    public class ObjectPanelBehavior : MonoBehaviour
    {
        public Image Image;

        public Image Background;

        public GameObject SelectedImage;

        /// <summary>
        /// Set by the list panel before CheckIsFree is called; every method here that reads it
        /// needs it to be non-null.
        /// </summary>
        public InventoryBoardObject InventoryBoardObjectType { get; set; }

        public GameObject PricePanel;

        public GameObject FreePanel;

        public Text Price;

        public GameObject NewImage;

        private void Start()
        {
            BoardEditObjectEventAggregator.Instance.ObjectBuildDone += OnObjectBuildOrSellDone;
            BoardEditObjectEventAggregator.Instance.ObjectSellDone += OnObjectBuildOrSellDone;
            BoardEditObjectEventAggregator.Instance.FreeObjectChangedRequest += OnFreeObjectChangedRequest;
        }

        private void OnDestroy()
        {
            BoardEditObjectEventAggregator.Instance.ObjectBuildDone -= OnObjectBuildOrSellDone;
            BoardEditObjectEventAggregator.Instance.ObjectSellDone -= OnObjectBuildOrSellDone;
            BoardEditObjectEventAggregator.Instance.FreeObjectChangedRequest -= OnFreeObjectChangedRequest;
        }


        public Sprite Sprite
        {
            set { Image.sprite = value; }
        }

        /// <summary>
        /// Write-only: true makes the background opaque and false transparent, keeping its RGB.
        /// </summary>
        public bool AlternateBackground
        {
            set
            {
                Background.color = new Color(Background.color.r, Background.color.g, Background.color.b,
                    value ? 1 : 0);
            }
        }

        /// <summary>
        /// Uses activeInHierarchy, so this is false while a parent is inactive even if the marker
        /// itself is active.
        /// </summary>
        public bool IsSelected
        {
            get { return SelectedImage.activeInHierarchy; }
        }

        public void OnBuildClicked()
        {
            SoundController.Instance.PlayButtonPress();
            CheckIsFree();
            BoardEditObjectEventAggregator.Instance.RaiseBuildRequest(InventoryBoardObjectType);
        }

        /// <summary>
        /// Writes IsFree onto the shared inventory object. The price panel shows only for a
        /// non-free object outside the Fields category, so a non-free Fields object shows neither
        /// panel. Returns the new IsFree.
        /// </summary>
        public bool CheckIsFree()
        {
            InventoryBoardObjectType.IsFree = GameManager.Instance.Inventory.CheckIsFreeObject(InventoryBoardObjectType.Name);
            PricePanel.SetActive(!InventoryBoardObjectType.IsFree && InventoryBoardObjectType.Category != BoardObjectCategory.Fields);
            FreePanel.SetActive(InventoryBoardObjectType.IsFree);
            return InventoryBoardObjectType.IsFree;
        }

        /// <summary>
        /// There are two overloads because the build and sell events carry different argument
        /// types; each += picks the one matching its event's delegate.
        /// </summary>
        private void OnObjectBuildOrSellDone(object sender, EventArgs<IBoardObject> e)
        {
            CheckIsFree(e.Data.Name);
        }

        private void OnObjectBuildOrSellDone(object sender, EventArgs<BoardObjectCreatedInfo> e)
        {
            CheckIsFree(e.Data.BoardObject.Name);
        }

        private void OnFreeObjectChangedRequest(object sender, EventArgs<string> e)
        {
            CheckIsFree(e.Data);
        }

        /// <summary>
        /// Refreshes only when the event names this item's object; other items ignore it.
        /// </summary>
        private void CheckIsFree(string name)
        {
            if (InventoryBoardObjectType.Name == name)
                CheckIsFree();
        }

        public void SetAsNew()
        {
            NewImage.SetActive(true);
        }
    }
}
