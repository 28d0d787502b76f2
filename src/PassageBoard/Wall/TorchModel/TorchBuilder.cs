using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.Wall.RawData;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TorchModel
{
    /// <summary>
    /// Hangs torches on the wall faces seen from the floor below: a wall with floor right under it
    /// and walls to its left and right gets a torch if its column is a multiple of TorchSpacing.
    /// Walls are followed through the container's events; torches appear once
    /// BuildFromCurrentWallInfoContainer has been called and then follow later wall changes.
    /// </summary>
    public class TorchBuilder
    {
        public const int TorchSpacing = 4;

        /// <summary>
        /// Torches hang a little below the middle of the wall cell, in front of it.
        /// </summary>
        private static readonly Vector3 TorchOffset = new Vector3(0f, -0.3f, -0.12f);

        private readonly IWallInfoContainer _wallInfoContainer;
        private readonly GameObject _torchPrefab;
        private readonly Dictionary<Int32Vector2, WallInfo> _walls;
        private readonly Dictionary<Int32Vector2, GameObject> _torches;
        private bool _built;

        public TorchBuilder(IWallInfoContainer wallInfoContainer, GameObject torchPrefab)
        {
            _wallInfoContainer = wallInfoContainer;
            _wallInfoContainer.WallInfoAdded += _wallInfoContainer_WallInfoAdded;
            _wallInfoContainer.WallInfoUpdated += _wallInfoContainer_WallInfoUpdated;
            _wallInfoContainer.WallInfoRemoved += _wallInfoContainer_WallInfoRemoved;

            _torchPrefab = torchPrefab;
            _walls = new Dictionary<Int32Vector2, WallInfo>();
            _torches = new Dictionary<Int32Vector2, GameObject>();
        }

        public void BuildFromCurrentWallInfoContainer()
        {
            _built = true;

            foreach (var wallInfo in _walls.Values)
            {
                Refresh(wallInfo);
            }
        }

        public void DestroyTorches()
        {
            foreach (var torch in _torches.Values)
            {
                Object.Destroy(torch);
            }
            _torches.Clear();
            _built = false;
        }

        private void _wallInfoContainer_WallInfoAdded(object sender, EventArgs<WallInfo> e)
        {
            _walls[e.Data.BoardPosition] = e.Data;
            Refresh(e.Data);
        }

        private void _wallInfoContainer_WallInfoUpdated(object sender, EventArgs<WallInfo> e)
        {
            _walls[e.Data.BoardPosition] = e.Data;
            Refresh(e.Data);
        }

        private void _wallInfoContainer_WallInfoRemoved(object sender, EventArgs<Int32Vector2> e)
        {
            _walls.Remove(e.Data);
            RemoveTorch(e.Data);
        }

        private void Refresh(WallInfo wallInfo)
        {
            if (!_built)
            {
                return;
            }

            bool needsTorch = NeedsTorch(wallInfo);
            bool hasTorch = _torches.ContainsKey(wallInfo.BoardPosition);

            if (needsTorch && !hasTorch && _torchPrefab != null)
            {
                var torch = Object.Instantiate(_torchPrefab);
                torch.transform.position = (Vector3)wallInfo.Position + TorchOffset;
                _torches.Add(wallInfo.BoardPosition, torch);
            }
            else if (!needsTorch && hasTorch)
            {
                RemoveTorch(wallInfo.BoardPosition);
            }
        }

        private void RemoveTorch(Int32Vector2 boardPosition)
        {
            GameObject torch;
            if (_torches.TryGetValue(boardPosition, out torch))
            {
                Object.Destroy(torch);
                _torches.Remove(boardPosition);
            }
        }

        private static bool NeedsTorch(WallInfo wallInfo)
        {
            return wallInfo.BoardPosition.X % TorchSpacing == 0
                   && wallInfo.HasContactAt(Int32Vector2.Down)
                   && !wallInfo.HasContactAt(Int32Vector2.Left)
                   && !wallInfo.HasContactAt(Int32Vector2.Right);
        }
    }
}
