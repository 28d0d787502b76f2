using System;
using System.Collections;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Waits a moment after the level is passed or failed before the result is shown, so the exit
    /// or death can be seen. A fail also stops the board objects at once. The host object is made
    /// lazily, like the other providers.
    /// </summary>
    public class LevelPassOrFailPause : MonoBehaviour
    {
        public const float LevelPassPauseTime = 1f;
        public const float LevelFailPauseTime = 1.5f;

        private static LevelPassOrFailPause _instance;

        public static LevelPassOrFailPause Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("LevelPassOrFailPauseGameObject").AddComponent<LevelPassOrFailPause>();
                }

                return _instance;
            }
        }

        public void LevelPassPause(Action onPauseEnd)
        {
            StartCoroutine(Pause(LevelPassPauseTime, onPauseEnd));
        }

        public void LevelFailPause(Action onPauseEnd)
        {
            BoardOperationInfo.Instance.BoardObjectsActivityMode = BoardObjectActivityMode.Inactive;
            StartCoroutine(Pause(LevelFailPauseTime, onPauseEnd));
        }

        private static IEnumerator Pause(float time, Action onPauseEnd)
        {
            yield return new WaitForSeconds(time);

            if (onPauseEnd != null)
            {
                onPauseEnd();
            }
        }
    }
}
