/*
 * Applies the stored customization choices to the player's sprite renderers. Refresh runs once
 * from Start and can be called again. It uses the settings given through SetSettings, or the
 * shared PlayerCustomizationDisplayInfo.Settings when none were given. It recolors the shaded
 * parts, then swaps direction-specific sprites on the up, horizontal and down models. The _tmp
 * fields carry state between calls: a SetTmp...ElementType call must come before the GetColor or
 * GetSprite calls that read it. Direction indices 1, 2 and 3 select the up, horizontal and down
 * sprite variants.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationColors;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationSprites;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.ResourcesLoading;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerBoardObjectCustomLookBehavior : MonoBehaviour
    {
        public PlayerModelColorizedParts ModelColorizedParts;
        public PlayerModelUp ModelUp;
        public PlayerModelHorizontal ModelHorizontal;
        public PlayerModelDown ModelDown;

        /// <summary>
        /// These are written by SetTmpColorizedElementType or SetTmpSpritedElementType and read by
        /// GetColor or GetSprite. Each element block therefore sees only the type and name set just
        /// before it.
        /// </summary>
        PlayerCustomizationElementType _tmpElementType;
        string _tmpColorSchemeName;
        string _tmpSpriteName;

        /// <summary>
        /// Holds the dictionary reference itself, not a copy. Changes the owner makes to it show up
        /// on the next Refresh.
        /// </summary>
        public IDictionary<PlayerCustomizationElementType, string> _settings;

        #region MonoBehaviour methods

        void Awake()
        {
            IDictionary<string, Texture2D> dict =
                TexturesSource.GetAll("Sprites/PassageBoard");
        }

        void Start()
        {
            Refresh();
        }

        #endregion


        #region Setter methods

        /// <summary>
        /// Only stores the settings. Nothing on screen changes until Refresh runs, either from
        /// Start or from an explicit call.
        /// </summary>
        public void SetSettings(IDictionary<PlayerCustomizationElementType, string> settings)
        {
            _settings = settings;
        }

        #endregion


        #region Refresh methods

        public void Refresh()
        {
            // Once the shared settings are assigned here, they stay in use until SetSettings
            // replaces them.
            if (_settings == null) {
                _settings = PlayerCustomizationDisplayInfo.Settings;
            }

            SetColors();
            SetSprites();
        }

        #endregion


        #region Color setting methods

        /// <summary>
        /// Each block selects an element type's color scheme, then paints each shade of that
        /// element. A given shade name is only used for the elements whose renderers have that
        /// slot; for example, only Hair and Boots use "Light".
        /// </summary>
        void SetColors()
        {
            SetTmpColorizedElementType(PlayerCustomizationElementType.Skin);
            {
                SetColor(ModelColorizedParts.SkinBase, "Base");
                SetColor(ModelColorizedParts.SkinShadow, "Shadow");
            }

            SetTmpColorizedElementType(PlayerCustomizationElementType.Hair);
            {
                SetColor(ModelColorizedParts.HairBase, "Base");
                SetColor(ModelColorizedParts.HairShadow, "Shadow");
                SetColor(ModelColorizedParts.HairLight, "Light");
            }

            SetTmpColorizedElementType(PlayerCustomizationElementType.Cloak);
            {
                SetColor(ModelColorizedParts.CloakBase, "Base");
                SetColor(ModelColorizedParts.CloakShadow, "Shadow");
            }

            SetTmpColorizedElementType(PlayerCustomizationElementType.Shirt);
            {
                SetColor(ModelColorizedParts.ShirtBase, "Base");
                SetColor(ModelColorizedParts.ShirtShadow, "Shadow");
            }

            SetTmpColorizedElementType(PlayerCustomizationElementType.Pants);
            {
                SetColor(ModelColorizedParts.PantsBase, "Base");
                SetColor(ModelColorizedParts.PantsShadow, "Shadow");
            }

            SetTmpColorizedElementType(PlayerCustomizationElementType.Boots);
            {
                SetColor(ModelColorizedParts.BootsBase, "Base");
                SetColor(ModelColorizedParts.BootsLight, "Light");
            }
        }

        /// <summary>
        /// If the element has no entry, TryGetValue sets the scheme name to null, and that null is
        /// passed on to the colors provider.
        /// </summary>
        void SetTmpColorizedElementType(PlayerCustomizationElementType elementType)
        {
            _tmpElementType = elementType;
            _settings.TryGetValue(_tmpElementType, out _tmpColorSchemeName);
        }

        /// <summary>
        /// Null arrays are skipped, so an unassigned slot in ModelColorizedParts simply keeps its
        /// current color.
        /// </summary>
        void SetColor(SpriteRenderer[] spriteRenderers, string colorName)
        {
            if (spriteRenderers == null) {
                return;
            }

            Color color = GetColor(colorName);
            SetColor(spriteRenderers, color);
        }

        void SetColor(SpriteRenderer[] spriteRenderers, Color color)
        {
            if (spriteRenderers == null) {
                return;
            }

            // Every renderer in the group gets the same color. This is how one shade is shared
            // across the up, horizontal and down models.
            for (int i = 0; i < spriteRenderers.Length; i++) {
                spriteRenderers[i].color = color;
            }
        }

        /// <summary>
        /// Combines the current tmp state with the shade name. After
        /// SetTmpColorizedElementType(Hair), GetColor("Light") asks for Hair, that element's scheme
        /// name and "Light".
        /// </summary>
        Color GetColor(string colorName)
        {
            return PlayerCustomizationColorsDataProvider.Get(
                _tmpElementType, _tmpColorSchemeName, colorName);
        }

        #endregion


        #region Sprite setting methods

        /// <summary>
        /// Caps and belts are set on all three models. Emblems are set only on up and horizontal,
        /// and the buckle only on down, matching the fields each model class has. Each direction
        /// model uses its own index: up 1, horizontal 2, down 3.
        /// </summary>
        void SetSprites()
        {
            SetTmpSpritedElementType(PlayerCustomizationElementType.Cap);
            {
                if (ModelUp.Cap != null) {
                    ModelUp.Cap.sprite = GetSprite(1);
                }

                if (ModelHorizontal.Cap != null) {
                    ModelHorizontal.Cap.sprite = GetSprite(2);
                }

                if (ModelDown.Cap != null) {
                    ModelDown.Cap.sprite = GetSprite(3);
                }
            }

            SetTmpSpritedElementType(PlayerCustomizationElementType.Emblem);
            {
                if (ModelUp.Emblem != null) {
                    ModelUp.Emblem.sprite = GetSprite(1);
                }

                if (ModelHorizontal.Emblem != null) {
                    ModelHorizontal.Emblem.sprite = GetSprite(2);
                }
            }

            SetTmpSpritedElementType(PlayerCustomizationElementType.Belt);
            {
                if (ModelUp.Belt != null) {
                    ModelUp.Belt.sprite = GetSprite(1);
                }

                if (ModelHorizontal.Belt != null) {
                    ModelHorizontal.Belt.sprite = GetSprite(2);
                }

                if (ModelDown.Belt != null) {
                    ModelDown.Belt.sprite = GetSprite(3);
                }
            }

            SetTmpSpritedElementType(PlayerCustomizationElementType.BeltBuckle);
            {
                if (ModelDown.BeltBuckle != null) {
                    ModelDown.BeltBuckle.sprite = GetSprite(3);
                }
            }

            {
                // Hair sprites ignore the tmp state. They are chosen from the hair part name, the
                // currently selected cap and the direction index, so a cap change can change the
                // hair shapes.
                SetSprite(ModelUp.HairBase, GetHairSprite("Base", 1));
                SetSprite(ModelUp.HairShadow, GetHairSprite("Shadow", 1));
                SetSprite(ModelUp.HairLight, GetHairSprite("Light", 1));
                SetSprite(ModelUp.HairContour, GetHairSprite("Contour", 1));

                SetSprite(ModelHorizontal.HairBase, GetHairSprite("Base", 2));
                SetSprite(ModelHorizontal.HairShadow, GetHairSprite("Shadow", 2));
                SetSprite(ModelHorizontal.HairLight, GetHairSprite("Light", 2));
                SetSprite(ModelHorizontal.HairContour, GetHairSprite("Contour", 2));

                SetSprite(ModelDown.HairBase, GetHairSprite("Base", 3));
                SetSprite(ModelDown.HairShadow, GetHairSprite("Shadow", 3));
                SetSprite(ModelDown.HairLight, GetHairSprite("Light", 3));
                SetSprite(ModelDown.HairContour, GetHairSprite("Contour", 3));
            }
        }

        /// <summary>
        /// Null-checked like the inline cap, emblem and belt assignments above, so renderers not
        /// assigned in the inspector are left alone.
        /// </summary>
        void SetSprite(SpriteRenderer spriteRenderer, Sprite sprite)
        {
            if (spriteRenderer != null) {
                spriteRenderer.sprite = sprite;
            }
        }

        void SetTmpSpritedElementType(PlayerCustomizationElementType elementType)
        {
            _tmpElementType = elementType;
            // As with colors, a missing entry leaves the sprite name null.
            _settings.TryGetValue(_tmpElementType, out _tmpSpriteName);
        }

        /// <summary>
        /// Cuts the stored name at its first '@' before the lookup. For example, "A@B" becomes "A",
        /// a name without '@' is used whole, and null is passed through as null.
        /// </summary>
        Sprite GetSprite(int directionIndex)
        {
            string itemName = _tmpSpriteName;
            if (itemName != null) {
                int atIndex = itemName.IndexOf('@');
                if (atIndex >= 0) {
                    itemName = itemName.Substring(0, atIndex);
                }
            }
            Sprite sprite = PlayerCustomizationSpritesDataProvider.Get(
                _tmpElementType, itemName, directionIndex);
            return sprite;
        }

        Sprite GetHairSprite(string hairPartName, int directionIndex)
        {
            string capName;
            // The cap is read straight from _settings rather than from _tmpSpriteName, so this
            // works no matter which element block ran last. With no cap entry, capName is null.
            _settings.TryGetValue(PlayerCustomizationElementType.Cap, out capName);
            Sprite sprite = PlayerCustomizationSpritesDataProvider.GetHairSprite(
                hairPartName, capName, directionIndex);
            return sprite;
        }

        #endregion
    }


    /// <summary>
    /// Inspector-visible group of the up-facing model's customizable renderers. It has an Emblem
    /// slot but no BeltBuckle slot.
    /// </summary>
    [System.Serializable]
    public class PlayerModelUp
    {
        public SpriteRenderer Cap;
        public SpriteRenderer HairBase;
        public SpriteRenderer HairLight;
        public SpriteRenderer HairShadow;
        public SpriteRenderer HairContour;
        public SpriteRenderer Belt;
        public SpriteRenderer Emblem;
    }

    /// <summary>
    /// Renderers for the side-facing model, which serves both left and right.
    /// </summary>
    [System.Serializable]
    public class PlayerModelHorizontal
    {
        public SpriteRenderer Cap;
        public SpriteRenderer HairBase;
        public SpriteRenderer HairLight;
        public SpriteRenderer HairShadow;
        public SpriteRenderer HairContour;
        public SpriteRenderer Belt;
        public SpriteRenderer Emblem;
    }

    /// <summary>
    /// Renderers for the down-facing model. It has a BeltBuckle slot but no Emblem slot.
    /// </summary>
    [System.Serializable]
    public class PlayerModelDown
    {
        public SpriteRenderer Cap;
        public SpriteRenderer HairBase;
        public SpriteRenderer HairLight;
        public SpriteRenderer HairShadow;
        public SpriteRenderer HairContour;
        public SpriteRenderer Belt;
        public SpriteRenderer BeltBuckle;
    }

    /// <summary>
    /// Each shade is an array because the same shade appears on renderers in several models and all
    /// of them must be recolored together.
    /// </summary>
    [System.Serializable]
    public class PlayerModelColorizedParts
    {
        public SpriteRenderer[] SkinShadow;
        public SpriteRenderer[] SkinBase;
        public SpriteRenderer[] HairShadow;
        public SpriteRenderer[] HairLight;
        public SpriteRenderer[] HairBase;
        public SpriteRenderer[] CloakShadow;
        public SpriteRenderer[] CloakBase;
        public SpriteRenderer[] ShirtShadow;
        public SpriteRenderer[] ShirtBase;
        public SpriteRenderer[] PantsShadow;
        public SpriteRenderer[] PantsBase;
        public SpriteRenderer[] BootsLight;
        public SpriteRenderer[] BootsBase;
    }
}
