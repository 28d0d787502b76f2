/*
 * Serializable records for each kind of object placed on a level board. Subclasses that add
 * settings extend equality field by field: they check the type, defer to the base comparison, then
 * compare their own values. Each builds its hash from the base hash plus those same values,
 * through an anonymous type, so objects that compare equal also hash alike. Types with an empty
 * body rely entirely on their base class for equality.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
	[Serializable]
	public class AcidLevelObject : UpgradableLevelObject
	{
	}

	[Serializable]
	public class BarrelLevelObject : UpgradableLevelObject
	{
	}

	[Serializable]
	public class CannonTowerLevelObject : UpgradableLevelObject
	{
		public int Delay { get; set; }

		public int ShootInterval { get; set; }

		public int RotationDirection { get; set; }

		public RotatingTowerFireDirectionMode FireDirectionMode { get; set; }

		/// <summary>
		/// Compares the base state first, then the four tower settings; two towers that differ only
		/// in ShootInterval, say 2 against 3, are unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is CannonTowerLevelObject))
				return false;

			var otherLevelObj = (CannonTowerLevelObject)obj;
			return base.Equals(obj) &&
					Delay == otherLevelObj.Delay &&
					ShootInterval == otherLevelObj.ShootInterval &&
					RotationDirection == otherLevelObj.RotationDirection &&
					FireDirectionMode == otherLevelObj.FireDirectionMode;
		}

		public override int GetHashCode()
		{
			// An anonymous type hashes all of its members, so every field compared in Equals feeds
			// into the hash.
			return new { BaseHashCode = base.GetHashCode(), Delay, ShootInterval, RotationDirection, FireDirectionMode }.GetHashCode();
		}
	}

	[Serializable]
	public class CoinsLevelObject : LevelObject
	{
		public int Value { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is CoinsLevelObject))
				return false;

			var otherLevelObj = (CoinsLevelObject)obj;
			// Two coin piles with the same base state but values 10 and 20 are unequal.
			return base.Equals(obj) && Value == otherLevelObj.Value;
		}

		public override int GetHashCode()
		{
			return new { BaseHashCode = base.GetHashCode(), Value }.GetHashCode();
		}
	}

	[Serializable]
	public class CrateLevelObject : LevelObject
	{
		public CrateBoardObjectType CrateType { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is CrateLevelObject))
				return false;

			var otherLevelObj = (CrateLevelObject)obj;
			// The crate type is part of identity, so swapping one crate type for another at the
			// same spot counts as a different object.
			return base.Equals(obj) && CrateType == otherLevelObj.CrateType;
		}

		public override int GetHashCode()
		{
			return new { BaseHashCode = base.GetHashCode(), CrateType }.GetHashCode();
		}
	}

	[Serializable]
	public class ExitLevelObject : LevelObject
	{
	}

	/// <summary>
	/// FieldSurfaceType is part of equality; two fields differing only in surface are not equal.
	/// </summary>
	[Serializable]
	public class FieldLevelObject : LevelObject
	{
		public FieldBoardObjectSurfaceType FieldSurfaceType { get; set; }

		/// <summary>
		/// The surface takes part in equality, so a floor colour change counts as a change of the
		/// level.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is FieldLevelObject))
				return false;

			return base.Equals(obj) && FieldSurfaceType == ((FieldLevelObject)obj).FieldSurfaceType;
		}

		public override int GetHashCode()
		{
			// Folds the surface into the hash so that the hash stays consistent with Equals.
			return
				new { BaseHashCode = base.GetHashCode(), FieldSurfaceType }.GetHashCode();
		}
	}

	[Serializable]
	public class GhostLevelObject : RoutedEnemyLevelObject
	{
	}

	[Serializable]
	public class GoblinLevelObject : RoutedEnemyLevelObject
	{
	}

	[Serializable]
	public class HarmonicTowerLevelObject : UpgradableLevelObject
	{
		public int Delay { get; set; }

		public int InActiveTime { get; set; }

		public int RotationDirection { get; set; }

		public RotatingTowerFireDirectionMode FireDirectionMode { get; set; }

		/// <summary>
		/// Same four-part check as the cannon tower, with InActiveTime in place of ShootInterval.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is HarmonicTowerLevelObject))
				return false;

			var otherLevelObj = (HarmonicTowerLevelObject)obj;
			return base.Equals(obj) &&
					Delay == otherLevelObj.Delay &&
					InActiveTime == otherLevelObj.InActiveTime &&
					RotationDirection == otherLevelObj.RotationDirection &&
					FireDirectionMode == otherLevelObj.FireDirectionMode;
		}

		public override int GetHashCode()
		{
			return
				new { BaseHashCode = base.GetHashCode(), Delay, InActiveTime, RotationDirection, FireDirectionMode }.GetHashCode();
		}
	}

	[Serializable]
	public class IceLevelObject : LevelObject
	{
	}

	[Serializable]
	public class KeyLevelObject : LevelObject
	{
	}

	[Serializable]
	public class LaserTowerLevelObject : UpgradableLevelObject
	{
		public int Delay { get; set; }

		public int InactivityTime { get; set; }

		public int RotationDirection { get; set; }

		public RotatingTowerFireDirectionMode FireDirectionMode { get; set; }

		/// <summary>
		/// Same shape as the harmonic tower, with InactivityTime as the timing field.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is LaserTowerLevelObject))
				return false;

			var otherLevelObj = (LaserTowerLevelObject)obj;
			return base.Equals(obj) &&
					Delay == otherLevelObj.Delay &&
					InactivityTime == otherLevelObj.InactivityTime &&
					RotationDirection == otherLevelObj.RotationDirection &&
					FireDirectionMode == otherLevelObj.FireDirectionMode;
		}

		public override int GetHashCode()
		{
			// Hashes the same four settings that Equals compares, together with the base hash.
			return new { BaseHashCode = base.GetHashCode(), Delay, InactivityTime, RotationDirection, FireDirectionMode }.GetHashCode();
		}
	}
}
