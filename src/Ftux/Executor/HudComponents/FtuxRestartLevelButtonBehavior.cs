/*
 * Declares an empty MonoBehaviour that has no fields and no methods.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.HudComponents
{
    public class FtuxRestartLevelButtonBehavior : UnityEngine.MonoBehaviour
    {
    }
}
