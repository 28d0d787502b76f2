/*
 * Fills one wardrobe tab. SetPlayerCustomizationGroup creates one element from the prefab for each
 * item set of the group, in the group's order, and records the red headband's element for the
 * tutorial. Show and Hide switch the whole tab on and off. The inertia methods switch the scroll
 * list's momentum, leaving all other scroll settings alone.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.Castle.PlayerCustomization;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle.UI
{
    /// <summary>
    /// One wardrobe tab: a scrolling list with a WardrobeElementBehavior per item set of its group.
    /// </summary>
    public class WardrobeGroupListBehavior : MonoBehaviour
    {
        /// <summary>
        /// Compared with the item name exactly, case included.
        /// </summary>
        private const string HeadbandRedName = "HeadbandRed";

        public WardrobeElementBehavior WardrobeElementPrefab;
        public GameObject PanelContent;
        public ScrollRect PanelScrollRect;

        public UiPlayerWardrobeContentBehavior UiPlayerWardrobeContentBehavior { get; set; }

        public PlayerCustomizationShopInventoryGroup Group { get; private set; }

        public IList<WardrobeElementBehavior> WardrobeElements { get; private set; }

        /// <summary>
        /// The red headband's element, which the tutorial points at; null when the group has none.
        /// </summary>
        public RectTransform HeadbandRedWardrobeElementTransform { get; private set; }

        public Canvas HeadbandRedWardrobeElementCanvas { get; private set; }

        public void SetPlayerCustomizationGroup(PlayerCustomizationShopInventoryGroup group)
        {
            Group = group;
            // Each call starts a new element list for the group it is given.
            WardrobeElements = new List<WardrobeElementBehavior>();
            foreach (var itemSet in group.ItemSets)
            {
                var element = (WardrobeElementBehavior) Instantiate(WardrobeElementPrefab, Vector2.zero, Quaternion.identity);
                // Passing false keeps the prefab's local layout values instead of keeping its
                // world position under the new parent.
                element.transform.SetParent(PanelContent.transform, false);
                // Setup receives the group type and the set, so one prefab serves every tab.
                element.Setup(group.Type, itemSet);
                WardrobeElements.Add(element);

                // Only a set with a single item that is a Cap with this exact name matches. If
                // several match, the last one wins, and with no match the property keeps its
                // earlier value.
                if (itemSet.Length == 1 && itemSet[0].ItemId.Type == PlayerCustomizationElementType.Cap && itemSet[0].ItemId.Name == HeadbandRedName)
                {
                    HeadbandRedWardrobeElementTransform = element.GetComponent<RectTransform>();
                    // Null when the element has no Canvas of its own.
                    HeadbandRedWardrobeElementCanvas = element.GetComponent<Canvas>();
                }
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void EnableScrollInertia()
        {
            PanelScrollRect.inertia = true;
        }

        /// <summary>
        /// With inertia off, the list stops as soon as the drag ends, and nothing else about
        /// scrolling changes.
        /// </summary>
        public void DisableScrollInertia()
        {
            PanelScrollRect.inertia = false;
        }
    }
}
