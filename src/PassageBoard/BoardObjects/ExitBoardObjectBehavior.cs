/*
 * Board exit that opens and closes in step with collected main keys. Start chooses the first state
 * by comparing collected keys with the key count, then subscribes to the aggregator's ExitOpen and
 * ExitClose events, which OnDestroy removes again. Opening sets IsOpen, fires the open trigger,
 * shows the opened-exit effect and starts the looping audio; closing undoes all four. Grouping
 * properties mark the exit as solid and as an exit door whose open state is read live from IsOpen.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class ExitBoardObjectBehavior : BoardObjectBehavior<ExitBoardObjectDescriptor>
    {
        private const string OpenTriggerName = "OpenTrigger";
        private const string CloseTriggerName = "CloseTrigger";

        public GameObject OpenedExitFxPrefab;

        private GameObject _openedExitFx;
        private Animator _animator;
        private AudioSource _audioSource;

        /// <summary>
        /// Read through the door property's lambda. It is first set from the descriptor, then
        /// replaced in Start by the key-count check.
        /// </summary>
        public bool IsOpen { get; private set; }

        protected override void Start()
        {
            base.Start();
            _animator = GetComponent<Animator>();
            _audioSource = GetComponent<AudioSource>();

            // For example, 2 of 3 keys gives a closed exit, while 3 of 3, or a board needing zero
            // keys, gives an open one.
            if (BoardCollectedItemInfo.Instance.CollectedMainKeys < BoardCollectedItemInfo.Instance.MainKeysCount)
            {
                ExitClose();
            }
            else
            {
                ExitOpen();
            }

            InitializeGroupingProperties();

            // Subscribed after the initial state is set and removed in OnDestroy, so the
            // aggregator does not keep calling a destroyed exit.
            BoardStateEventAggregator.Instance.ExitClose += OnExitClose;
            BoardStateEventAggregator.Instance.ExitOpen += OnExitOpen;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            BoardStateEventAggregator.Instance.ExitClose -= OnExitClose;
            BoardStateEventAggregator.Instance.ExitOpen -= OnExitOpen;
        }

        private void OnExitOpen(object sender, EventArgs e)
        {
            ExitOpen();
        }

        private void OnExitClose(object sender, EventArgs e)
        {
            ExitClose();
        }

        private void ExitOpen()
        {
            IsOpen = true;
            _animator.SetTrigger(OpenTriggerName);

            // The effect is created on the first open as a child at the exit's local origin, then
            // only reactivated on later opens. If no prefab is assigned, opening shows no effect.
            if (ObjectSafety.IsNull(_openedExitFx))
            {
                if (ObjectSafety.IsObject(OpenedExitFxPrefab))
                {
                    _openedExitFx = Instantiate(OpenedExitFxPrefab);
                    _openedExitFx.transform.SetParent(transform);
                    _openedExitFx.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                _openedExitFx.SetActive(true);
            }

            PlayExitLoopSound();
        }

        private void ExitClose()
        {
            IsOpen = false;
            _animator.SetTrigger(CloseTriggerName);

            if (ObjectSafety.IsObject(_openedExitFx))
            {
                _openedExitFx.SetActive(false);
            }

            StopExitLoopSound();
        }

        #region Overrides of BoardObjectBehavior

        public override string Name
        {
            get { return "exit"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Exit; }
        }

        #endregion

        #region Overrides of BoardObjectBehavior<ExitBoardObjectDescriptor>

        public override void InitializeAfterInstantiate(ExitBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            // Start recomputes IsOpen from the keys, so this value holds only until Start.
            IsOpen = initializationData.IsOpen;
        }

        #endregion

        private void InitializeGroupingProperties()
        {
            GroupingProperties = new GroupingProperties();
            GroupingProperties.Add(new SolidGroupingProperty());
            // The lambda reads IsOpen on each call, so the door property follows later opens and
            // closes without being rebuilt.
            GroupingProperties.Add(new DoorGroupingProperty(() => IsOpen) {IsExit = true});
        }

        private void PlayExitLoopSound()
        {
            _audioSource.Play();
        }

        private void StopExitLoopSound()
        {
            _audioSource.Stop();
        }
    }
}
