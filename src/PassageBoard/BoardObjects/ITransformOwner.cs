/*
 * Exposes the Unity Transform of an object.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public interface ITransformOwner
    {
        Transform Transform { get; }
    }
}
