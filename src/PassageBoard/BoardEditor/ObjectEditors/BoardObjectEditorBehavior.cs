/*
 * Generic editor panel for one board object type. Selecting an object stores it together with a
 * clone taken at that moment. Reverting restores the clone's facing direction onto the live object
 * and reloads it. Subclasses override RevertChanges and ReloadInfo to add type-specific fields.
 */
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class BoardObjectEditorBehavior<TBoardObject> : UiBehaviour, IBoardObjectEditorBehavior where TBoardObject: IBoardObject
    {
        protected TBoardObject OldBoardObject;

        protected TBoardObject BoardObjectEdit;

        public BoardObjectEditorBehavior () {}

        public void SetBoardObjectEdit(IBoardObject boardObjectInEditMode)
        {
            this.BoardObjectEdit = (TBoardObject)boardObjectInEditMode;
            // A null object leaves the snapshot null; a wrong type makes the cast throw.
            this.OldBoardObject = (TBoardObject)(this.BoardObjectEdit != null ? this.BoardObjectEdit.Clone() : null);
        }

        public IBoardObject GetBoardObjectEdit()
        {
            return BoardObjectEdit;
        }

        public virtual IBoardObject RevertChanges()
        {
            // Only the facing direction is restored from the snapshot; this requires a prior
            // SetBoardObjectEdit with a non-null object.
            if (this.BoardObjectEdit.FacingDirection != null)
            {
                this.BoardObjectEdit.FacingDirection.ChangeTo(this.OldBoardObject.FacingDirection.Value);
            }

            this.BoardObjectEdit.Reload();

            return this.BoardObjectEdit;
        }

        public virtual void ReloadInfo()
        {

        }

        public override UiObjectType ObjectType { get { return UiObjectType.ObjectConfig; } }
    }
}
