/*
 * Plays a pushable object's sounds. Setup copies the wooden or steel clip set into private fields
 * according to MaterialType. The play methods send those clips to separate AudioSources, so begin,
 * loop, end and one-shot sounds can overlap or be stopped independently. Setup must run before any
 * play method. A material other than Wood or Metal leaves the clips as they were.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	public class PushableBoardObjectAudioBehavior : MonoBehaviour
	{
		public AudioSource GenericAudioSource;
		public AudioSource CompletePushAudioSource;
		public AudioSource PushBeginAudioSource;
		public AudioSource PushLoopAudioSource;
		public AudioSource PushEndAudioSource;
		public AudioClip[] WoodenCompletePushes;
		public AudioClip WoodenPushBegin;
		public AudioClip WoodenPushLoop;
		public AudioClip WoodenPushEnd;
		public AudioClip WoodenDropIntoHole;
		public AudioClip WoodenBlocked;
		public AudioClip[] SteelCompletePushes;
		public AudioClip SteelPushBegin;
		public AudioClip SteelPushLoop;
		public AudioClip SteelPushEnd;
		public AudioClip SteelDropIntoHole;
		public AudioClip SteelBlocked;
		private AudioClip[] _completePushes;
		private AudioClip _pushBegin;
		private AudioClip _pushLoop;
		private AudioClip _pushEnd;
		private AudioClip _dropIntoHole;
		private AudioClip _blocked;

		public void Setup(MaterialType materialType)
		{
			switch (materialType)
			{
				case MaterialType.Wood:
					_completePushes = WoodenCompletePushes;
					_pushBegin = WoodenPushBegin;
					_pushLoop = WoodenPushLoop;
					_pushEnd = WoodenPushEnd;
					_dropIntoHole = WoodenDropIntoHole;
					_blocked = WoodenBlocked;
					break;
				case MaterialType.Metal:
					_completePushes = SteelCompletePushes;
					_pushBegin = SteelPushBegin;
					_pushLoop = SteelPushLoop;
					_pushEnd = SteelPushEnd;
					_dropIntoHole = SteelDropIntoHole;
					_blocked = SteelBlocked;
					break;
			}
		}

		public void Push()
		{
			// Only the first clip of the chosen set is played, so the array needs at least one
			// element.
			AudioClip pushToPlay = _completePushes[0];
			CompletePushAudioSource.PlayOneShot(pushToPlay);
		}

		public void BeginPushing()
		{
			PushBeginAudioSource.PlayOneShot(_pushBegin);
			// The loop clip is started with PlayOneShot on its own source, and EndPushing cuts it
			// off by stopping that whole source.
			PushLoopAudioSource.PlayOneShot(_pushLoop);
		}

		public void EndPushing()
		{
			PushEndAudioSource.PlayOneShot(_pushEnd);
			PushLoopAudioSource.Stop();
		}

		public void DropIntoHole()
		{
			GenericAudioSource.PlayOneShot(_dropIntoHole);
		}

		public void Blocked()
		{
			GenericAudioSource.PlayOneShot(_blocked);
		}
	}
}
