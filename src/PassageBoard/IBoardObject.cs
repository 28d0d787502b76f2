using Passage.Assets.Scripts.PassageBoard.Readiness;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Common contract for everything placed on the board, combining type, grouping properties,
    /// cloning and readiness.
    /// </summary>
    public interface IBoardObject : ITypedBoardObject, IGroupingPropertiesOwner, System.ICloneable, IReady
    {
        string Name { get; }

        bool IsApproved { get; }

        /// <summary>
        /// Tells if nobody moves with this board object now
        /// and nobody can enter its position.
        /// </summary>
        bool IsFree { get; }

        /// <summary>
        /// The Unity component that drives this object in the scene.
        /// </summary>
        MonoBehaviour Behavior { get; }

        Vector3 Position { get; }

        IFacingDirection FacingDirection { get; }

        void Reload();

        /// <summary>
        /// Switches the translucent look on or off.
        /// </summary>
        void Translucent(bool enable);
    }
}
