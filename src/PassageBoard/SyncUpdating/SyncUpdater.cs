/*
 * Fixed-step scheduler. Each Update is one tick of ResolutionDeltaTime, and each registered
 * updatable is called every TickCount ticks once its delay has passed. Register and Unregister
 * only queue requests, and Update applies them before its loop. This lets callbacks register or
 * unregister, even themselves, without changing the list mid-iteration. Nothing runs, and
 * UpdateIndex does not advance, until EnableUpdate is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
	public class SyncUpdater :
		ISyncUpdaterRegister
	{
		/// <summary>
		/// Read once, when the type initialises, from Time.fixedDeltaTime. A later change to the
		/// fixed step does not alter it.
		/// </summary>
		public static readonly float ResolutionDeltaTime = Time.fixedDeltaTime;
		
		private IList<SyncUpdatableRegistration> _register;
		private IList<SyncUpdatableRegistration> _pendingRegistrations;
		private IList<ISyncUpdatable> _pendingUnregistrations;
		
		private bool _updateEnabled;
		
		public SyncUpdater() {
			_register = new List<SyncUpdatableRegistration>();
			_pendingRegistrations = new List<SyncUpdatableRegistration>();
			_pendingUnregistrations = new List<ISyncUpdatable>();
		}
		
		/// <summary>
		/// Counts only enabled Update calls. SyncTime converts that count to seconds.
		/// </summary>
		public int UpdateIndex { get; private set; }
		
		public float SyncTime { get { return this.UpdateIndex * ResolutionDeltaTime; } }
		
		
		public void EnableUpdate() {
			_updateEnabled = true;
		}
		
		
		/// <summary>
		/// Default schedule: called every tick, with no delay or offset.
		/// </summary>
		public void Register(ISyncUpdatable updatable) {
			Register(updatable, 1, 0, 0);
		}

		public void Register(ISyncUpdatable updatable, float deltaTime) {
			Register(updatable, deltaTime, 0.0f, 0.0f);
		}

		public void Register(ISyncUpdatable updatable, float deltaTime, float delayTime) {
			Register(updatable, deltaTime, delayTime, 0.0f);
		}

		public void Register(ISyncUpdatable updatable, float deltaTime, float delayTime, float offsetTime) {
			Register(updatable, ref deltaTime, ref delayTime, ref offsetTime);
		}

		/// <summary>
		/// Period rounds up to whole ticks, while delay and offset round down. For example, with a
		/// 0.02 step, deltaTime 0.05 gives ceil(2.5) = 3 ticks, and 0.06 is written back. A period
		/// shorter than one step throws. A negative delay becomes negative ticks, which the
		/// registration rejects.
		/// </summary>
		public void Register(ISyncUpdatable updatable, ref float deltaTime, ref float delayTime, ref float offsetTime) {
			if (deltaTime < ResolutionDeltaTime) {
				throw new System.ArgumentOutOfRangeException(
					string.Format("Delta time has to be greater than ResolutionDeltaTime which is {0}.", ResolutionDeltaTime));
			}
			
			int tickCount = Mathf.CeilToInt(deltaTime / ResolutionDeltaTime);
			int delayTickCount = Mathf.FloorToInt(delayTime / ResolutionDeltaTime);
			int offsetTickCount = Mathf.FloorToInt(offsetTime / ResolutionDeltaTime);
			
			Register(updatable, tickCount, delayTickCount, offsetTickCount);
			
			// Writes the quantised times back so the caller sees what was actually scheduled.
			deltaTime = ResolutionDeltaTime * tickCount;
			delayTime = ResolutionDeltaTime * delayTickCount;
			offsetTime = ResolutionDeltaTime * offsetTickCount;
		}
		
		/// <summary>
		/// Queued only. The registration first counts down during the next Update.
		/// </summary>
		public void Register(ISyncUpdatable updatable, int tickCount, int delayTickCount, int offsetTickCount) {
			var syncUpdatableRegistration = CreateSyncUpdatableRegistration(updatable, tickCount, delayTickCount, offsetTickCount);
			_pendingRegistrations.Add(syncUpdatableRegistration);
		}

		/// <summary>
		/// Queued until the next Update. Each queued entry removes the first registration with the
		/// same reference, if one exists. An unknown updatable is ignored.
		/// </summary>
		public void Unregister(ISyncUpdatable updatable) {
			_pendingUnregistrations.Add(updatable);
		}


		public void Update() {
			if (!_updateEnabled) {
				return;
			}
			
			ApplyPendingRegistrations();
			ApplyPendingUnregistrations();
			
			// The count is read once. Callbacks cannot change _register during the loop because
			// Register and Unregister only touch the queues.
			for (int index = _register.Count, i = 0; i < index; i++) {
				SyncUpdatableRegistration syncUpdatableRegistration = _register[i];
				
				// Delay ticks are consumed without touching the other counters. The delay is never
				// reset, so it applies only once.
				if (syncUpdatableRegistration.DelayTickDownCounter > 0) {
					syncUpdatableRegistration.DelayTickDownCounter--;
					continue;
				}
				
				// RealTickCounter counts ticks since the last call, so DeltaTime reports the real
				// gap. With TickCount 3 and offset 0, the first call comes on the first post-delay
				// tick with one tick of DeltaTime, then every 3 ticks with three.
				syncUpdatableRegistration.TickDownCounter--;
				syncUpdatableRegistration.RealTickCounter++;
				
				if (syncUpdatableRegistration.TickDownCounter == 0) {
					
					syncUpdatableRegistration.SyncUpdateInfo.DeltaTime = syncUpdatableRegistration.RealTickCounter * ResolutionDeltaTime;
					syncUpdatableRegistration.Updatable.SyncUpdate(syncUpdatableRegistration.SyncUpdateInfo);
					
					syncUpdatableRegistration.TickDownCounter = syncUpdatableRegistration.TickCount;
					syncUpdatableRegistration.RealTickCounter = 0;
				}
			}
			
			UpdateIndex++;
		}
		
		/// <summary>
		/// Does not call the updatable now. It makes the next non-delayed tick fire, with DeltaTime
		/// covering the ticks since the last call. Only registrations already applied are affected,
		/// not queued ones.
		/// </summary>
		public void ForceUpdate(ISyncUpdatable updatable) {
			for (int index = _register.Count, i = 0; i < index; i++) {
				SyncUpdatableRegistration syncUpdatableRegistration = _register[i];
				
				if (object.ReferenceEquals(syncUpdatableRegistration.Updatable, updatable)) {
					syncUpdatableRegistration.TickDownCounter = 1;
				}
			}
		}
		
		
		private void ApplyPendingRegistrations() {
			for (int i = 0; i < _pendingRegistrations.Count; i++) {
				var syncUpdatableRegistration = _pendingRegistrations[i];
				_register.Add(syncUpdatableRegistration);
			}
			_pendingRegistrations.Clear();
		}
		
		/// <summary>
		/// Linear scan per queued entry. Two queued entries for the same updatable remove two of
		/// its registrations.
		/// </summary>
		private void ApplyPendingUnregistrations() {
			for (int i = 0; i < _pendingUnregistrations.Count; i++) {
				var updatable = _pendingUnregistrations[i];
				
				int index = -1;
				for (int j = 0; j < _register.Count; j++) {
					if (object.ReferenceEquals(updatable, _register[j].Updatable)) {
						index = j;
						break;
					}
				}
				
				if (index >= 0) {
					_register.RemoveAt(index);
				}
			}
			_pendingUnregistrations.Clear();
		}
		
		/// <summary>
		/// Each registration gets its own SyncUpdateInfo, so DeltaTime written for one never
		/// overwrites another's.
		/// </summary>
		private SyncUpdatableRegistration CreateSyncUpdatableRegistration(ISyncUpdatable updatable, int tickCount, int delayTickCount, int offsetTickCount) {
			return new SyncUpdatableRegistration(updatable, tickCount, delayTickCount, offsetTickCount, new SyncUpdateInfo(this));
		}
	}
}
