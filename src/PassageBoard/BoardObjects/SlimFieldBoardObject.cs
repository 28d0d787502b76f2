/*
 * Lightweight field tile that is a plain object, not a MonoBehaviour, so it has no Behavior or
 * FacingDirection and both return null. Reload and Translucent do nothing, Changed stays false and
 * ignores writes, and the grouping properties are the shared empty set. It is neither free nor a
 * killing trap, and it reports ready but not approved. Its only state is the position and surface
 * type, and Clone copies both into a new instance.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.PassageBoard.Readiness;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class SlimFieldBoardObject : IBoardObject, ITypedBoardObject, IGroupingPropertiesOwner, ICloneable, IReady
    {
        public SlimFieldBoardObject(Vector3 position, FieldBoardObjectSurfaceType fieldBoardObjectSurfaceType)
        {
            Position = position;
            FieldBoardObjectSurfaceType = fieldBoardObjectSurfaceType;
        }

        public FieldBoardObjectSurfaceType FieldBoardObjectSurfaceType { get; set; }

        #region Implementation of ITypedBoardObject

        public BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Field; }
        }

        public MonoBehaviour Behavior
        {
            get { return null; }
        }

        /// <summary>
        /// Set only by the constructor, so a tile never moves after it is created.
        /// </summary>
        public Vector3 Position { get; private set; }

        public IFacingDirection FacingDirection
        {
            get { return null; }
        }

        public bool IsTrapAndCanKill
        {
            get { return false; }
        }

        public void Reload()
        {
        }

        public void Translucent(bool enable)
        {
        }

        public bool Changed
        {
            get { return false; }
            // Writes are discarded, so Changed always reads false.
            set { /*intentionally left empty*/ }
        }

        public string Name
        {
            get { return BoardObjectName.StandardField; }
        }

        public bool IsFree
        {
            get { return false; }
        }

        #endregion

        #region Implementation of IReady

        public bool IsApproved => false;

        public bool IsReady => true;

        #endregion

        #region IGroupingPropertiesOwner implementation

        /// <summary>
        /// Returns EmptyGroupingProperties.Value, so grouping checks against this tile find no
        /// properties.
        /// </summary>
        public IGroupingProperties GroupingProperties
        {
            get { return EmptyGroupingProperties.Value; }
        }

        #endregion

        #region Implementation of ICloneable

        public object Clone()
        {
            return new SlimFieldBoardObject(Position, FieldBoardObjectSurfaceType);
        }

        #endregion
    }
}
