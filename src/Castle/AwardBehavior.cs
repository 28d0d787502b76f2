/*
 * Component whose only data is a public award name string.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Castle
{
    public class AwardBehavior : MonoBehaviour
    {
        public string AwardName;
    }
}
