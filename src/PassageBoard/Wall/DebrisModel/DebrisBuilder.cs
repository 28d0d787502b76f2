/*
 * Keeps decorative debris objects keyed by board position in step with the wall info container's
 * events. Debris is spawned on add only within an area around the floor, and only for some of
 * those walls, decided by a random draw. It is retyped on update and destroyed on removal.
 * DestroyDebrisObjects removes every spawned object. The handlers subscribed in the constructor
 * stay attached after that.
 */
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.Wall.RawData;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.DebrisModel
{
    public class DebrisBuilder
    {
        private readonly Int32RectArea _boundingArea;

        private readonly IWallInfoContainer _wallInfoContainer;

        private readonly WallDebrisBehavior _debrisPrefab;
		
        private Dictionary<Int32Vector2, WallDebrisBehavior> _debrisObjects;

        public DebrisBuilder(Int32RectArea floorBoundingArea, IWallInfoContainer wallInfoContainer, WallDebrisBehavior debrisPrefab)
        {
            // Widens the floor area by 5 on each side in x and 4 in y. For example, floor x 0 to
            // 10 becomes -5 to 15.
            _boundingArea = new Int32RectArea(
                floorBoundingArea.XMin - 5, floorBoundingArea.XMax + 5,
                floorBoundingArea.YMin - 4, floorBoundingArea.YMax + 4);
            
            _wallInfoContainer = wallInfoContainer;
            _wallInfoContainer.WallInfoAdded += _wallInfoContainer_WallInfoAdded;
            _wallInfoContainer.WallInfoUpdated += _wallInfoContainer_WallInfoUpdated;
            _wallInfoContainer.WallInfoRemoved += _wallInfoContainer_WallInfoRemoved;
            
            _debrisPrefab = debrisPrefab;
            _debrisObjects = new Dictionary<Int32Vector2, WallDebrisBehavior>();
        }

        private void _wallInfoContainer_WallInfoAdded(object sender, EventArgs<WallInfo> e)
        {
            var wallInfo = e.Data;
            
            if (!_boundingArea.Overlaps(wallInfo.BoardPosition)) {
                return;
            }

            // Skips the wall whenever Math1D.TrueWithProbability(0.83f) returns true. Placement
            // therefore differs from run to run.
            if (Math1D.TrueWithProbability(0.83f)) {
                return;
            }
            
            var position = wallInfo.Position;
            
            var debrisObject = Object.Instantiate(_debrisPrefab);
            debrisObject.SetDebrisType(GetWallDebrisType(wallInfo));
            
            var t = debrisObject.transform;
            // Raises the object by 0.5 - 0.12 = 0.38 above the wall position and puts it at a
            // fixed depth of -0.11.
            t.position = new Vector3(position.x, position.y + 0.5f - 0.12f, -0.11f);
            
            // Dictionary.Add throws if debris already exists at this board position.
            _debrisObjects.Add(e.Data.BoardPosition, debrisObject);
        }

        private void _wallInfoContainer_WallInfoUpdated(object sender, EventArgs<WallInfo> e)
        {
            var wallInfo = e.Data;
            
            // Only positions that received debris are retyped. Walls skipped by area or by chance
            // are ignored.
            if (_debrisObjects.TryGetValue(wallInfo.BoardPosition, out var debrisObject)) {
                debrisObject.SetDebrisType(GetWallDebrisType(wallInfo));
            }
        }

        private void _wallInfoContainer_WallInfoRemoved(object sender, EventArgs<Int32Vector2> e)
        {
            if (_debrisObjects.TryGetValue(e.Data, out var debrisObject)) {
                // Object.Destroy takes effect at the end of the frame, but the entry is removed
                // now so a later add at this position can spawn again.
                Object.Destroy(debrisObject.gameObject);
                _debrisObjects.Remove(e.Data);
            }
        }

        public void DestroyDebrisObjects()
        {
            foreach (var debrisObject in _debrisObjects.Values) {
                Object.Destroy(debrisObject.gameObject);
            }
            _debrisObjects.Clear();
        }

        private WallDebrisType GetWallDebrisType(WallInfo wallInfo)
        {
            // A wall with any true contact flag gets Small debris. Otherwise Any is used.
            if (wallInfo.Contacts.Any(c => c))
                return WallDebrisType.Small;

            return WallDebrisType.Any;
        }
    }
}
