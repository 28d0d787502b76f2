/*
 * Binds the shared board object editor to floor-hole objects and adds nothing of its own.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class FloorHoleBoardObjectEditorBehavior : BoardObjectEditorBehavior<FloorHoleBoardObjectBehavior>
    {
    }
}
