using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    /// <summary>
    /// Marks the game object that holds the colliders of all wall cells, so whatever touches it
    /// knows it hit a wall. It is not a board object with a position of its own.
    /// </summary>
    public class WallBoardObjectBehavior : MonoBehaviour, ITypedBoardObject, IGroupingPropertiesOwner
    {
        private void Awake()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new WallGroupingProperty());
        }

        public BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Wall; }
        }

        public IGroupingProperties GroupingProperties { get; private set; }
    }
}
