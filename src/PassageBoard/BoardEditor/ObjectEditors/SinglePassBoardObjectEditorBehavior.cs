/*
 * Declares an empty class that derives from no editor base and has no members, so by itself it
 * edits nothing.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class SinglePassBoardObjectEditorBehavior
    {
    }
}
