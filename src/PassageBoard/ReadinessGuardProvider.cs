using Passage.Assets.Scripts.PassageBoard.Readiness;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Lazily creates one shared guard object on first access.
    /// </summary>
    public static class ReadinessGuardProvider
    {
        private static ReadinessGuardBehavior _readinessGuardBehavior;

        public static ReadinessGuardBehavior ReadinessGuardBehavior
        {
            get
            {
                // Unity's null check also treats a destroyed guard as missing, so a new one is
                // made.
                if (_readinessGuardBehavior == null)
                {
                    // We need a game object in the scene, which observes the readiness
                    // between tasks making up a level initial configuration.
                    var newGameObject = new GameObject("ReadinessGuardGameObject");
                    _readinessGuardBehavior = newGameObject.AddComponent<ReadinessGuardBehavior>();
                }

                return _readinessGuardBehavior;
            }
        }
    }
}
