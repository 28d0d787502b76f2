/*
 * Closed trap variant of the floor-hole trap: it starts uncollapsed, so it opens only when
 * activated, and plays its AudioSource, cached in Awake, right after the base collapse trigger and
 * shockwave.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap
{
    public class TrapBoardObjectBehavior : FloorHoleTrapBoardObjectBehavior<TrapBoardObjectDescriptor>
    {
        private AudioSource _audioSource;

        public override BoardObjectTypeId TypeId => BoardObjectTypeId.Trap;
        public override string Name => "trap";
        protected override bool CollapsedByDeafult => false;

        protected override void Awake()
        {
            base.Awake();
            _audioSource = GetComponent<AudioSource>();
        }

        protected override void OnActivating()
        {
            base.OnActivating();
            _audioSource.Play();
        }
    }
}
