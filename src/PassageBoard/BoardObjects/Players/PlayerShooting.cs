/*
 * Times the loading of a shot. StartLoading resets the clock, and each fixed-step Update adds
 * Time.fixedDeltaTime until TargetTime is reached. It then marks the shot loaded and calls
 * onLoaded once. BreakLoading clears all of this state.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
	public class PlayerShooting
	{
		public bool IsLoading
		{
			get;
			set;
		}

		public bool IsLoaded
		{
			get;
			set;
		}

		public float CurrTime
		{
			get;
			set;
		}

		public float TargetTime
		{
			get;
			set;
		}

		public void StartLoading(float targetTime)
		{
			IsLoading = true;
			IsLoaded = false;
			CurrTime = 0;
			TargetTime = targetTime;
		}

		public void Update(Action<PlayerShooting> onLoaded)
		{
			if (!IsLoading)
				return;

			// Even a target of 0 needs one Update before IsLoaded turns true.
			CurrTime += Time.fixedDeltaTime;
			if (CurrTime >= TargetTime)
			{
				IsLoading = false;
				IsLoaded = true;

				if (onLoaded != null)
					onLoaded(this);
			}
		}

		public void BreakLoading()
		{
			IsLoading = false;
			IsLoaded = false;
			CurrTime = 0;
			TargetTime = 0;
		}
	}
}
