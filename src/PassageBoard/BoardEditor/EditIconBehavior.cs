using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    /// <summary>
    /// Shows an icon on each candidate cell of the floor tool (empty cells around the board) or
    /// the wall tool (fields that can be erased). Generate sets the cells, Run shows the icons and
    /// Stop removes them.
    /// </summary>
    public class EditIconBehavior : MonoBehaviour
    {
        public GameObject FloorIconPrefab;
        public GameObject WallIconPrefab;

        private readonly List<Int32Vector2> _positions = new List<Int32Vector2>();
        private readonly Dictionary<Int32Vector2, GameObject> _icons = new Dictionary<Int32Vector2, GameObject>();
        private BoardObjectEditorMode _mode;
        private bool _running;

        public void Generate(List<Int32Vector2> positions, BoardObjectEditorMode mode)
        {
            Stop();
            _mode = mode;
            _positions.Clear();
            _positions.AddRange(positions);
        }

        public void Run()
        {
            _running = true;
            foreach (var position in _positions)
            {
                ShowIcon(position);
            }
        }

        public void Stop()
        {
            _running = false;
            foreach (var icon in _icons.Values)
            {
                Destroy(icon);
            }
            _icons.Clear();
        }

        public void RemovePosition(Int32Vector2 position)
        {
            _positions.Remove(position);
            GameObject icon;
            if (_icons.TryGetValue(position, out icon))
            {
                Destroy(icon);
                _icons.Remove(position);
            }
        }

        /// <summary>
        /// Replaces the cells of the current tool, keeping it running if it was.
        /// </summary>
        public void ResetPositions(List<Int32Vector2> positions)
        {
            var running = _running;
            Generate(positions, _mode);
            if (running)
            {
                Run();
            }
        }

        private void ShowIcon(Int32Vector2 position)
        {
            var prefab = _mode == BoardObjectEditorMode.Wall ? WallIconPrefab : FloorIconPrefab;
            if (prefab == null || _icons.ContainsKey(position))
            {
                return;
            }

            var icon = Instantiate(prefab);
            icon.transform.SetParent(transform, false);
            icon.transform.position = BW.BoardPositionToWorldPosition(position);
            _icons.Add(position, icon);
        }
    }
}
