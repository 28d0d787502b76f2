/*
 * Supplies the center point of a body shape.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IBodyShapeCenterProvider
    {
        Vector2 Center { get; }
    }
}
