/*
 * Shows a piece of debris for a board object. Put takes an instance from the object pool for the
 * given prefab, moves it to the given transform's position, and calls SetFor, which assigns a
 * randomly chosen debris sprite for the object's type through the renderer cached in Start.
 */
using Passage.Assets.Scripts.ObjectPooling;
using UnityEngine;


namespace Passage.Assets.Scripts.PassageBoard
{
    public class DebrisBehavior : MonoBehaviour
    {
        private SpriteRenderer _spriteRenderer;


        private void Start()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void SetFor(BoardObjectTypeId boardObjectTypeId)
        {
            Sprite randomSprite = DebrisSpriteResolver.Instance.Resolve(boardObjectTypeId);

            _spriteRenderer.sprite = randomSprite;
        }

        public static void Put(GameObject prefab, Transform transform, BoardObjectTypeId boardObjectTypeId)
        {
            var instance = Pools.Instance.Get(prefab).Retrieve<DebrisBehavior>(null);

            instance.transform.position = transform.position;
            instance.SetFor(boardObjectTypeId);
        }    
    }
}
