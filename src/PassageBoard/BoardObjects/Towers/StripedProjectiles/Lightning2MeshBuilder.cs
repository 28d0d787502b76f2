/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles {
    public class Lightning2MeshBuilder {
        public Lightning2MeshBuilder() {
        }
    }
}
