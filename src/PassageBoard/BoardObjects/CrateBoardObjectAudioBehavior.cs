/*
 * Gives a crate its sound. Start creates a pushable-audio child once, hands it to
 * PushableBoardObjectBehavior and sets it to wood or metal by crate type. Burn and Crush play the
 * wooden clips through that child's generic audio source.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    using UnityEngine;

    public class CrateBoardObjectAudioBehavior : MonoBehaviour
    {
        public GameObject PushableAudioPrefab;

        public AudioClip WoodenBurnClip;
        public AudioClip WoodenCrushClip;

        CrateBoardObjectBehavior _crateBoardObjectBehavior;
        PushableBoardObjectAudioBehavior _pushableBoardObjectAudioBehavior;

        private void Start()
        {
            if (this._pushableBoardObjectAudioBehavior == null)
            {
                var pushableAudioGameObject = Instantiate(this.PushableAudioPrefab);
                pushableAudioGameObject.transform.SetParent(transform);

                this._pushableBoardObjectAudioBehavior = pushableAudioGameObject.GetComponent<PushableBoardObjectAudioBehavior>();
                this.GetComponent<PushableBoardObjectBehavior>().SetAudioBehavior(this._pushableBoardObjectAudioBehavior);
            }

            _crateBoardObjectBehavior = this.GetComponent<CrateBoardObjectBehavior>();

            // The material comes from IsWooden, so CrateType must already be set when Start runs;
            // a crate without CrateBoardObjectBehavior gets no material setup.
            if ((_crateBoardObjectBehavior != null) && (_pushableBoardObjectAudioBehavior != null))
            {
                if (_crateBoardObjectBehavior.IsWooden)
                {
                    _pushableBoardObjectAudioBehavior.Setup(BoardObjectsGroupingProperties.MaterialType.Wood);

                }
                else
                {
                    _pushableBoardObjectAudioBehavior.Setup(BoardObjectsGroupingProperties.MaterialType.Metal);
                }
            }
        }

        /// <summary>
        /// Burn and Crush rely on the child created in Start; PlayOneShot lets each clip play over
        /// other sounds on that source.
        /// </summary>
        public void Burn()
        {
            _pushableBoardObjectAudioBehavior.GenericAudioSource.PlayOneShot(WoodenBurnClip);
        }

        public void Crush()
        {
            _pushableBoardObjectAudioBehavior.GenericAudioSource.PlayOneShot(WoodenCrushClip);
        }
    }
}
