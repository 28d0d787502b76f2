/*
 * Wraps the root GameObject of one player model so it can be shown, hidden and mirrored
 * horizontally. Initialize collects the SpriteRenderers found under the root at the moment it is
 * called.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class CreatureModel
    {
        GameObject _rootGameObject;
        Transform _rootGameObjectTransform;

        SpriteRenderer[] _renderers;

        public CreatureModel(GameObject rootGameObject)
        {
            _rootGameObject = rootGameObject;
            _rootGameObjectTransform = _rootGameObject.transform;
        }

        public void Initialize()
        {
            _renderers = _rootGameObject.GetComponentsInChildren<SpriteRenderer>();
        }

        public void SetActive(bool value)
        {
            _rootGameObject.SetActive(value);
        }

        public void SetScaleXSign(float scalexSign)
        {
            Vector3 scale = _rootGameObjectTransform.localScale;
            // The result takes the sign of scalexSign and keeps the size of scale.x. With scale.x
            // = 1.5 and sign -1 the product is -1.5, so x becomes -1.5. With scale.x = -1.5 and
            // sign -1 the product is 1.5, so x stays -1.5. A zero sign or a zero scale.x leaves x
            // unchanged.
            float xModule = (scale.x) * scalexSign >= 0 ? scale.x : -scale.x;
            scale = new Vector3(xModule, scale.y, scale.z);
            _rootGameObjectTransform.localScale = scale;
        }
    }
}
