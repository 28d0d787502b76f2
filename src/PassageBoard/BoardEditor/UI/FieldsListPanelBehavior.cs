/*
 * Fills a horizontal UI strip with one panel per inventory item, such as fields and walls, and
 * keeps their selection highlights and floor sprites in step. Set stores the items and surface
 * type and rebuilds the strip, destroying the old panels before creating new ones. The Field
 * item's panel gets its own Canvas and raycaster, exposed through FloorToolRectTransform and
 * FloorToolCanvas. The static Current points to the most recently awakened instance.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    using System.Collections.Generic;
    using BoardObjects.Fields;
    using CommonLogic;
    using GameManagment;
    using UnityEngine;

    public class FieldsListPanelBehavior : MonoBehaviour
    {
        public GameObject itemPrefab;
        public Material material;
        public Sprite wallSprite;
        
        private InventoryBoardObject[] _inventoryItems;
        private FieldBoardObjectSurfaceType _fieldSurfaceType;
        /// <summary>
        /// Holds the panels created by Build; Clear destroys them and empties the list.
        /// </summary>
        private List<GameObject> _itemGameObjects = new List<GameObject>();

        public static FieldsListPanelBehavior Current { get; private set; }

        public RectTransform FloorToolRectTransform { get; private set; }

        public Canvas FloorToolCanvas { get; private set; }

        private void Awake()
        {
            // Each Awake overwrites Current, so with several instances the last one to awake wins.
            Current = this;
        }

        public void Set(InventoryBoardObject[] inventoryItems, FieldBoardObjectSurfaceType fieldSurfaceType)
        {
            this._inventoryItems = inventoryItems;
            this._fieldSurfaceType = fieldSurfaceType;
            this.Rebuild();
        }

        protected virtual void Rebuild()
        {
            // Clear runs first, so the old panels are removed before the new ones are added.
            this.Clear();
            this.Build();
        }

        protected virtual void Clear()
        {
            foreach (GameObject itemGameObject in this._itemGameObjects)
            {
                // Destroy takes effect at the end of the frame, but the list is emptied at once,
                // so Build starts from an empty list.
                Destroy(itemGameObject);
            }

            this._itemGameObjects.Clear();
        }
     
        protected virtual void Build()
        {
            var rectTransform = GetComponent<RectTransform>();
            // The width is 144 per item and the height is unchanged, so 3 items give a width of
            // 432.
            rectTransform.sizeDelta = new Vector2(this._inventoryItems.Length * 144, rectTransform.sizeDelta.y);
            for (int i = 0; i < this._inventoryItems.Length; i++)
            {
                GameObject itemGameObject = Instantiate(this.itemPrefab);
                // worldPositionStays false keeps the prefab's local layout under the strip instead
                // of preserving its world position.
                itemGameObject.transform.SetParent(this.transform, false);
                ObjectPanelBehavior objectPanelBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                objectPanelBehavior.InventoryBoardObjectType = this._inventoryItems[i];
                objectPanelBehavior.PricePanel.SetActive(false);
                objectPanelBehavior.FreePanel.SetActive(false);
                // Wall items use wallSprite. Every other item, not only Field, gets the floor
                // sprite cut from the material's texture for the current surface type.
                if (this._inventoryItems[i].Type == BoardObjectTypeId.Wall)
                {
                    objectPanelBehavior.Sprite = this.wallSprite;
                }
                else
                {
                    objectPanelBehavior.Sprite = SpriteHelper.GetFloorSpriteFromTexture((Texture2D)this.material.mainTexture, this._fieldSurfaceType, Int32Vector2.Zero);
                }

                // The Field panel gets its own Canvas and GraphicRaycaster; with more than one
                // Field item, the last one built is the one exposed.
                if (this._inventoryItems[i].Type == BoardObjectTypeId.Field)
                {
                    FloorToolRectTransform = itemGameObject.GetComponent<RectTransform>();
                    FloorToolCanvas = itemGameObject.AddComponent<Canvas>();
                    itemGameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
                }
  
                // Odd indices get the alternate background, so with 3 items only the middle one
                // does.
                if (i % 2 > 0)
                {
                    objectPanelBehavior.AlternateBackground = true;
                }

                this._itemGameObjects.Add(itemGameObject);
            }
        }

        public void UnselectAllFields()
        {
            foreach (GameObject itemGameObject in this._itemGameObjects)
            {
                ObjectPanelBehavior objectPanelBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                objectPanelBehavior.SelectedImage.SetActive(false);
            }
        }

        public void SelectFloorObject()
        {
            foreach (GameObject itemGameObject in this._itemGameObjects)
            {
                ObjectPanelBehavior objectPanelBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                // Highlights only the Field panels; SelectWallObject does the same for Wall
                // panels, and UnselectAllFields clears every highlight.
                objectPanelBehavior.SelectedImage.SetActive(objectPanelBehavior.InventoryBoardObjectType.Type == BoardObjectTypeId.Field);
            }
        }

        public void SelectWallObject()
        {
            foreach (GameObject itemGameObject in this._itemGameObjects)
            {
                ObjectPanelBehavior objectPanelBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                objectPanelBehavior.SelectedImage.SetActive(objectPanelBehavior.InventoryBoardObjectType.Type == BoardObjectTypeId.Wall);
            }
        }

        public void ResetSpriteFields(FieldBoardObjectSurfaceType fieldSurfaceType)
        {
            this._fieldSurfaceType = fieldSurfaceType;
            foreach (GameObject itemGameObject in this._itemGameObjects)
            {
                ObjectPanelBehavior objectPanelBehavior = itemGameObject.GetComponent<ObjectPanelBehavior>();
                // Only Field panels are refreshed here, although Build gave the floor sprite to
                // every non-wall item.
                if (objectPanelBehavior.InventoryBoardObjectType.Type == BoardObjectTypeId.Field)
                {
                    objectPanelBehavior.Sprite = SpriteHelper.GetFloorSpriteFromTexture((Texture2D)this.material.mainTexture, this._fieldSurfaceType, Int32Vector2.Zero);
                }
            }
        }
    }
}
