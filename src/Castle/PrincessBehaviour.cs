using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    /// <summary>
    /// One rescued princess standing in the princess hall, in one of her looks picked at random.
    /// </summary>
    public class PrincessBehaviour : MonoBehaviour
    {
        public Image Image;
        public Sprite[] Looks;

        public void Initialize()
        {
            if (Looks == null || Looks.Length == 0) return;
            Image.sprite = Looks[Random.Range(0, Looks.Length)];
            Image.SetNativeSize();
        }
    }
}
