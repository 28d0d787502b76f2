/*
 * Lets the editor pick a field's floor surface from eight colour swatches. Each public
 * SetFloorColor handler passes its surface type and swatch highlight to SetFloorColor, which hides
 * all eight highlights, shows the chosen one and raises FloorColorChange. ReloadInfo shows the
 * edited field's current surface by calling the same handlers with _isInitialize set, so
 * displaying the stored value raises no event. The colour itself is not written to BoardObjectEdit
 * here; RevertChanges restores it from OldBoardObject.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors
{
    public class FieldBoardObjectEditorBehavior : BoardObjectEditorBehavior<SlimFieldBoardObject>
    {
        /// <summary>
        /// Raised with the chosen surface type when a swatch handler runs outside ReloadInfo.
        /// </summary>
        public event System.EventHandler<EventArgs<FieldBoardObjectSurfaceType>> FloorColorChange;

        public Image SelectBlue;
        public Image SelectBeige;
        public Image SelectYellow;
        public Image SelectOrange;
        public Image SelectGreen;
        public Image SelectGray;
        public Image SelectBlack;
        public Image SelectNavy;

        /// <summary>
        /// True only for the span of ReloadInfo; it tells SetFloorColor not to raise
        /// FloorColorChange.
        /// </summary>
        private bool _isInitialize;

        public void SetFloorColorBlue()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardBlue, SelectBlue);
        }

        public void SetFloorColorBeige()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardBeige, SelectBeige);
        }

        public void SetFloorColorYellow()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardYellow, SelectYellow);
        }

        public void SetFloorColorOrange()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardOrange, SelectOrange);
        }

        public void SetFloorColorGreen()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardGreen, SelectGreen);
        }

        public void SetFloorColorBlack()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardBlack, SelectBlack);
        }

        public void SetFloorColorGray()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardGray, SelectGray);
        }

        /// <summary>
        /// This handler selects StandardSand while lighting the SelectNavy swatch, and ReloadInfo
        /// maps StandardSand back to it.
        /// </summary>
        public void SetFloorColorNavy()
        {
            SetFloorColor(FieldBoardObjectSurfaceType.StandardSand, SelectNavy);
        }

        void SetFloorColor(FieldBoardObjectSurfaceType floorColor, Image selectImage)
        {
            // All eight highlights are cleared first, so exactly one swatch shows as selected
            // after the call.
            SelectBlue.enabled = false;
            SelectBeige.enabled = false;
            SelectYellow.enabled = false;
            SelectOrange.enabled = false;
            SelectGreen.enabled = false;
            SelectGray.enabled = false;
            SelectBlack.enabled = false;
            SelectNavy.enabled = false;

            selectImage.enabled = true;

            if (!_isInitialize)
            {
                EventRaiser.Instance.RaiseEvent(FloorColorChange, new EventArgs<FieldBoardObjectSurfaceType>(floorColor));
            }
        }

        public override void ReloadInfo()
        {
            base.ReloadInfo();
            _isInitialize = true;

            // A surface type with no case here leaves every highlight as it was before the reload.
            switch (BoardObjectEdit.FieldBoardObjectSurfaceType)
            {
                case FieldBoardObjectSurfaceType.StandardBeige:
                    SetFloorColorBeige(); break;
                case FieldBoardObjectSurfaceType.StandardBlack:
                    SetFloorColorBlack(); break;
                case FieldBoardObjectSurfaceType.StandardBlue:
                    SetFloorColorBlue(); break;
                case FieldBoardObjectSurfaceType.StandardGray:
                    SetFloorColorGray(); break;
                case FieldBoardObjectSurfaceType.StandardGreen:
                    SetFloorColorGreen(); break;
                case FieldBoardObjectSurfaceType.StandardSand:
                    SetFloorColorNavy(); break;
                case FieldBoardObjectSurfaceType.StandardOrange:
                    SetFloorColorOrange(); break;
                case FieldBoardObjectSurfaceType.StandardYellow:
                    SetFloorColorYellow(); break;
            }

            // Cleared again so that later swatch presses raise the event.
            _isInitialize = false;
        }

        public override IBoardObject RevertChanges()
        {
            BoardObjectEdit.FieldBoardObjectSurfaceType = OldBoardObject.FieldBoardObjectSurfaceType;

            return base.RevertChanges();
        }
    }
}
