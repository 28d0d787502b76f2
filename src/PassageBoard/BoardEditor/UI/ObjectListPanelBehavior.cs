/*
 * Fills a scrolling editor panel with one child item per inventory object, made from a prefab. It
 * sizes the panel by row count, scrolls toward the object the inventory asks to focus, and exposes
 * the Spikes item's transform and canvas. Set stores the array and rebuilds, with Clear destroying
 * the old items before Build creates new ones. SetPortalType and UnselectAllObjects then work over
 * the items Build made, and Current points at the instance that ran Awake last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.ResourcesLoading;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    public class ObjectListPanelBehavior : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake and never cleared, so it refers to the most recently awakened panel.
        /// </summary>
        public static ObjectListPanelBehavior Current { get; private set; }

        public GameObject itemPrefab;

        public RectTransform ScrollPanel;

        /// <summary>
        /// Assigned by Build whenever it creates an item of type Spikes, so a later Spikes item
        /// replaces an earlier one; Clear does not reset it.
        /// </summary>
        public RectTransform SpikesToolRectTransform { get; private set; }

        public Canvas SpikesToolCanvas { get; private set; }

        private InventoryBoardObject[] _inventoryItems;
        /// <summary>
        /// Holds the spawned items in the same order as _inventoryItems; SetPortalType and
        /// UnselectAllObjects iterate it.
        /// </summary>
        private readonly List<GameObject> _itemGameObjects = new List<GameObject>();

        private void Awake()
        {
            Current = this;
        }

        /// <summary>
        /// The array must not be null, because Build reads its Length.
        /// </summary>
        public void Set(InventoryBoardObject[] inventoryItems)
        {
            _inventoryItems = inventoryItems;
            Rebuild();
        }

        /// <summary>
        /// Clear has to run first, or the old items would stay beside the new ones.
        /// </summary>
        protected virtual void Rebuild()
        {
            Clear();
            Build();
        }

        protected virtual void Clear()
        {
            // The list is emptied here after destroying its objects, and Build appends to it.
            foreach (var itemGameObject in _itemGameObjects)
            {
                Destroy(itemGameObject);
            }
            _itemGameObjects.Clear();
        }

        protected virtual void Build()
        {
            // Rows beyond the first four items, at three per row: 10 items give ceil(6 / 3) = 2
            // rows; 4 items give 0.
            var rows = (int) Math.Ceiling((double) (_inventoryItems.Length - 4)/3);
            var rectTransform = GetComponent<RectTransform>();

            // Each row is 165 high, so 2 rows make the content 330 high and the scroll panel 650
            // (content plus 320).
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rows * 165);
            ScrollPanel.sizeDelta = new Vector2(ScrollPanel.sizeDelta.x,
                rectTransform.sizeDelta.y + 320);

            var spriteCollection = SpritesSource.GetAll("Sprites/PassageBoard/Editor");
            // Compared with each item's Name below to find the row to scroll to.
            var focusedTypeName = GameManager.Instance.Inventory.GetBoardObjectToFocus();
            int? focusRow = null;
            for (var i = 0; i < _inventoryItems.Length; i++)
            {
                var itemGameObject = (GameObject) Instantiate(itemPrefab);
                // Passing false keeps the prefab's local layout values instead of its world
                // position.
                itemGameObject.transform.SetParent(gameObject.transform,false);

                var itemBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                
                itemBehavior.InventoryBoardObjectType = _inventoryItems[i];
                itemBehavior.Price.text = _inventoryItems[i].Price.ToString();
                itemBehavior.Sprite = spriteCollection[_inventoryItems[i].SpriteName];
                // Sets IsFree on the inventory object and picks the price or free label.
                itemBehavior.CheckIsFree();

                // Odd indexes (1, 3, 5 …) get an opaque background; even ones keep it transparent.
                if (i%2 > 0)
                {
                    itemBehavior.AlternateBackground = true;
                }

                _itemGameObjects.Add(itemGameObject);

                if (_inventoryItems[i].Type == BoardObjectTypeId.Spikes)
                {
                    SpikesToolRectTransform = itemGameObject.GetComponent<RectTransform>();
                    // A Canvas and GraphicRaycaster of its own let this item draw in its own
                    // canvas and take pointer events there, through the exposed properties.
                    SpikesToolCanvas = itemGameObject.AddComponent<Canvas>();
                    itemGameObject.AddComponent<GraphicRaycaster>();
                }

                if (_inventoryItems[i].Name == focusedTypeName)
                {
                    // ceil(i / 3) - 1: i = 0 gives -1, i = 3 gives 0, i = 4 gives 1, i = 7 gives
                    // 2. A later match overwrites an earlier one.
                    focusRow = (int)Math.Ceiling((double)i / 3) - 1;
                }
            }

            if (focusRow.HasValue)
            {
                // Adds to the current position instead of setting it; focusRow 2 moves the panel
                // up by 330.
                ScrollPanel.anchoredPosition = new Vector2(ScrollPanel.anchoredPosition.x,
                    ScrollPanel.anchoredPosition.y + focusRow.Value*165);
            }
        }

        /// <summary>
        /// A null type shows every portal item at half alpha; a value shows only the matching
        /// portal item at full alpha and hides the others. Items that are not portals are left
        /// untouched.
        /// </summary>
        public void SetPortalType(PortalBoardObjectType? portalType)
        {
            var spriteCollection = SpritesSource.GetAll("Sprites/PassageBoard/Editor");

            foreach (var itemGameObject in _itemGameObjects)
            {
                var itemBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();

                if (itemBehavior.InventoryBoardObjectType.Type != BoardObjectTypeId.Portal) 
                    continue;

                if (!portalType.HasValue)
                {
                    itemBehavior.Image.color = new Color(1, 1, 1, .5f);
                    itemGameObject.SetActive(true);
                    continue;
                }

                itemBehavior.Image.color = new Color(1, 1, 1, 1);

                // Every portal item that reaches here is hidden first; the switch then re-enables
                // only the one whose Name matches the chosen colour.
                if (itemBehavior.InventoryBoardObjectType.Type == BoardObjectTypeId.Portal)
                {
                    itemGameObject.SetActive(false);
                }
                if (portalType.HasValue)
                switch (portalType.Value)
                {
                    case Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType.Blue:
                        if (itemBehavior.InventoryBoardObjectType.Name == "blue_portal")
                            itemGameObject.SetActive(true);
                        break;
                    case Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType.Pink:
                        if (itemBehavior.InventoryBoardObjectType.Name == "pink_portal")
                            itemGameObject.SetActive(true);
                        break;
                    case Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType.Green:
                        if (itemBehavior.InventoryBoardObjectType.Name == "green_portal")
                            itemGameObject.SetActive(true);
                        break;
                    case Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType.Violet:
                        if (itemBehavior.InventoryBoardObjectType.Name == "violet_portal")
                            itemGameObject.SetActive(true);
                        break;
                    case Passage.Assets.Scripts.PassageBoard.BoardObjects.PortalBoardObjectType.Black:
                        if (itemBehavior.InventoryBoardObjectType.Name == "black_portal")
                            itemGameObject.SetActive(true);
                        break;
                }

                // The sprite is reloaded from the editor collection only on this path, not in the
                // half-alpha one.
                itemBehavior.Sprite = spriteCollection[itemBehavior.InventoryBoardObjectType.SpriteName];
            }
        }

        /// <summary>
        /// Hides only the selection marker of each item; nothing else about the items changes.
        /// </summary>
        public void UnselectAllObjects()
        {

            foreach (var itemGameObject in _itemGameObjects)
            {
                var itemBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                itemBehavior.SelectedImage.SetActive(false);
            }
        }
    }
}
