/*
 * Defense log window that lists playback entries as rows in a scrollable content area. Initialize
 * rebuilds the rows from a dictionary of streams, optionally putting a fake Ftux entry first, and
 * sizes the content to 200 units per row. OnShow then picks the report panel when rows exist and
 * the statistics panel otherwise. Scrolling shows player customization only on rows near the
 * visible window. Initialize must run before OnShow or OnScrollViewChanged, since both use the row
 * list it creates.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.UI.Base;
using System.Collections.Generic;
using Passage.Assets.Scripts.Ftux.MainStory;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiDefenseLogContentBehavior : UiContentBehavior
    {
        /// <summary>
        /// Height of one row; it drives both the content height and the visibility test while
        /// scrolling.
        /// </summary>
        private const float RowHeight = 200f;
        /// <summary>
        /// Number of rows treated as fitting on screen at once when computing the visible range.
        /// </summary>
        private const int RowsCapacity = 4;

        public GameObject itemsPlaceholder;
        public GameObject itemPrefab;
        public GameObject content;
        public GameObject mazeRankInfoPanel;
        public GameObject defenceLogPanel;

        private List<DefenseLogItemUiBehaviour> _items;
        private RectTransform _contentRectTransform;

        public override string Name { get { return "DefenseLog"; } }

        public override void OnShow()
        {
            base.OnShow();
            // Throws if Initialize has not created the row list yet.
            if (_items.Count > 0)
            {
                ShowReport();
            }
            else
            {
                ShowStatistics();
            }
        }

        public override void OnClose()
        {
            base.OnClose();
            // Closing the window also tells the defense log service to hide the log.
            Game.DefenseLog.HideDefenseLog();
        }

        public void ShowStatistics()
        {
            mazeRankInfoPanel.gameObject.SetActive(true);
            defenceLogPanel.SetActive(false);
        }

        public void ShowReport()
        {
            mazeRankInfoPanel.gameObject.SetActive(false);
            defenceLogPanel.SetActive(true);
            // The analytics event fires on every show that has rows, not once per Initialize.
            Game.Analytics.ChallengeDefenseLogShowedEvent();
        }

        public void Initialize(IDictionary<PlaybackStreamItem, PlaybackStreamState> streams)
        {
            // Old rows are removed first so that repeated calls do not stack new rows under
            // earlier ones.
            ResetDefenseLog(itemsPlaceholder.transform);

            // The same RectTransform is fetched again below for sizing; this cached copy serves
            // the scroll handler.
            _contentRectTransform = content.GetComponent<RectTransform>();
            _items = new List<DefenseLogItemUiBehaviour>();

            // The fake entry is added before the real rows, so it is always the top row.
            if (MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.ForceToShowFakeDefenseLog)
            {
                var item = InitializeFakeFtuxItem();
                _items.Add(item);
            }

            var playbacks = ConvertToPlayback(streams);

            // Reversed iteration puts the last enumerated stream at the top. Dictionary
            // enumeration order is not guaranteed, so row order follows whatever order the
            // dictionary yields.
            for (var i = playbacks.Count - 1; i >= 0; i--)
            {
                var item = InitializeItem(playbacks[i].Item, playbacks[i].State);
                _items.Add(item);
            }

            var renderSection = content.GetComponent<RectTransform>();
            // Three rows give a content height of 600 and make the scroll range match the rows.
            renderSection.sizeDelta = new Vector2(renderSection.sizeDelta.x, _items.Count * RowHeight);
        }

        private List<Playback> ConvertToPlayback(IDictionary<PlaybackStreamItem, PlaybackStreamState> streams)
        {
            var playbacks = new List<Playback>();

            // A null dictionary gives an empty list, which leads to the statistics panel.
            if (streams != null)
            {
                foreach (var stream in streams)
                {
                    playbacks.Add(new Playback(stream.Key, stream.Value));
                }
            }
            return playbacks;
        }

        public void OnScrollViewChanged()
        {
            // offsetMax.y grows as the content scrolls up, so it serves as the scrolled distance.
            var renderSectionOffset = _contentRectTransform.offsetMax.y;
            var renderThreshold = renderSectionOffset + RowHeight * RowsCapacity;

            for (int i = 0; i < _items.Count; i++)
            {
                var itemOffset = (i + 1) * RowHeight;
                // Row i spans (i)*200 to (i+1)*200. It counts as visible if its bottom minus 150
                // is past the offset and its bottom minus 50 is before offset plus 800. At offset
                // 0 rows 0 to 3 pass (row 4: 950 is not below 800). At offset 200 rows 1 to 4
                // pass.
                var isVisibleOnScreen = ((itemOffset - 150) > renderSectionOffset && (itemOffset - 50) < renderThreshold);
                if (isVisibleOnScreen)
                {
                    _items[i].ShowPlayerCustomization();
                }
                else
                {
                    _items[i].HidePlayerCustomization();
                }
            }

        }

        private void ResetDefenseLog(Transform parent)
        {
            var children = new List<GameObject>();
            // Children are gathered into a separate list before destroying, so the destroy pass
            // does not iterate the transform it is changing.
            foreach (Transform child in parent)
            {
                children.Add(child.gameObject);
            }
            // Unity's Destroy takes effect at the end of the frame, so the old rows remain
            // children until then.
            children.ForEach(child => Destroy(child));
        }

        private DefenseLogItemUiBehaviour InitializeItem(PlaybackStreamItem stream, PlaybackStreamState state)
        {
            var itemObject = Instantiate(itemPrefab);
            itemObject.transform.SetParent(itemsPlaceholder.transform, false);
            var item = itemObject.GetComponent<DefenseLogItemUiBehaviour>();
            item.Initialize(this, stream, state);
            return item;
        }

        private DefenseLogItemUiBehaviour InitializeFakeFtuxItem()
        {
            var itemObject = Instantiate(itemPrefab);
            itemObject.transform.SetParent(itemsPlaceholder.transform, false);
            
            var item = itemObject.GetComponent<DefenseLogItemUiBehaviour>();
            item.InitializeFtuxFake(this);

            var watchButtonTransform = item.watchButton.transform;
            var revengeButtonTransform = item.revengeButton.transform;

            var watchButton = watchButtonTransform.gameObject;
            var revengeButton = revengeButtonTransform.gameObject;

            // A Canvas on each button gives it its own canvas and sorting, and the added
            // GraphicRaycaster keeps the button clickable on that canvas.
            var watchButtonCanvas = watchButton.AddComponent<Canvas>();
            var revengeButtonCanvas = revengeButton.AddComponent<Canvas>();
            watchButton.AddComponent<GraphicRaycaster>();
            revengeButton.AddComponent<GraphicRaycaster>();

            // Listeners of the main story aggregator receive both buttons and their canvases, for
            // example to raise them above other UI.
            MainStoryEventAggregator.RaiseDefenseLogFakeEntryInitialized(watchButtonTransform, watchButtonCanvas, revengeButtonTransform, revengeButtonCanvas);

            return item;
        }

        /// <summary>
        /// Immutable key/value pair copied out of the stream dictionary, so the rows can be indexed
        /// in reverse.
        /// </summary>
        private class Playback
        {
            public Playback(PlaybackStreamItem item, PlaybackStreamState state)
            {
                Item = item;
                State = state;
            }

            public PlaybackStreamItem Item { get; private set; }
            public PlaybackStreamState State { get; private set; }
        }
    }
}
