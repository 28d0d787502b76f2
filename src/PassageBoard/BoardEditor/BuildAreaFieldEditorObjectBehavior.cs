/*
 * Tints the attached sprite a translucent light green when the object starts.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    public class BuildAreaFieldEditorObjectBehavior : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;

        void Awake()
        {

        }

        void Start()
        {
            spriteRenderer.color = new Color(0.5F, 1F, 0.5F, 0.75f);
        }
    }
}
