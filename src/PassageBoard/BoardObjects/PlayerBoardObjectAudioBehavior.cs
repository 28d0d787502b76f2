/*
 * Plays one-shot player sound effects through the AudioSource on the same GameObject, which Awake
 * caches. Each public method plays one assigned clip, and Walk picks one of several.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	public class PlayerBoardObjectAudioBehavior : MonoBehaviour
	{
		public AudioClip[] WalkClips;
		public AudioClip DeathClip;
		public AudioClip ShootClip;
		public AudioClip TeleportClip;
		public AudioClip FinishClip;

		private AudioSource _audioSource;
		
		public void Awake()
		{
			_audioSource = GetComponent<AudioSource>();
		}

		public void Walk()
		{
			// Integer Random.Range excludes its upper bound, so with three walk clips the index is
			// 0, 1 or 2.
			var index = Random.Range(0, WalkClips.Length);
			var clip = WalkClips[index];

			_audioSource.PlayOneShot(clip);
		}

		public void Death()
		{
			_audioSource.PlayOneShot(DeathClip);
		}

		public void Shoot()
		{
			_audioSource.PlayOneShot(ShootClip);
		}

		public void Teleport()
		{
			_audioSource.PlayOneShot(TeleportClip);
		}

		public void Finish()
		{
			_audioSource.PlayOneShot(FinishClip);
		}
	}
}
