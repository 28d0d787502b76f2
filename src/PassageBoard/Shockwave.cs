/*
 * Describes a shockwave by its type, strength, range, emit duration and damp duration. Static
 * presets sit at the zero origin. Callers place a wave with At, which builds a fresh instance, and
 * hand it on, for example to ShockwaveEventAggregator. Type has a public setter, so changing it on
 * a shared preset changes it for every later user of that preset.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
	public class Shockwave
	{
		/// <summary>
		/// Matches the Explosion preset's strength, which is the largest of all six presets.
		/// </summary>
		public const float MaxStrength = 12.0f;
		
		public static readonly Shockwave Explosion = new Shockwave(
			ShockwaveType.Explosion, 12.0f, 9.0f, 0, 0.6f);
		public static readonly Shockwave ClassicProjectileHit = new Shockwave(
			ShockwaveType.Explosion, 1.5f, 7.8f, 0, 0.2f);
		public static readonly Shockwave ChainArrowHit = new Shockwave(
			ShockwaveType.Earthquake, 1.5f, 7.8f, 0, 0.2f);
		public static readonly Shockwave FloorTrapCollapse = new Shockwave(
			ShockwaveType.Earthquake, 0.35f, 12.5f, 0.6f, 0.9f);
		public static readonly Shockwave TowerCollapse = new Shockwave(
			ShockwaveType.Earthquake, 0.75f, 12.5f, 0.7f, 0.7f);
		public static readonly Shockwave ShurikenThrow = new Shockwave(
			ShockwaveType.Earthquake, 1.5f, 7.8f, 0, 0.2f);
		
		
		/// <summary>
		/// Both constructors are protected, so outside code gets instances only from the presets,
		/// from At, or through subclasses.
		/// </summary>
		protected Shockwave(ShockwaveType type, float strength, float range, float emitDuration, float dampDuration)
			: this(new Vector2(0, 0), type, strength, range, emitDuration, dampDuration) { }
		
		protected Shockwave(Vector2 origin, ShockwaveType type, float strength, float range, float emitDuration, float dampDuration) {
			this.Origin = origin;
			this.Type = type;
			this.Strength = strength;
			this.Range = range;
			this.EmitDuration = emitDuration;
			this.DampDuration = dampDuration;
		}
		
		
		public Vector2 Origin { get; private set; }
		public ShockwaveType Type { get; set; }
		public float Strength { get; private set; }
		public float Range { get; private set; }
		public float EmitDuration { get; private set; }
		public float DampDuration { get; private set; }
		
		
		/// <summary>
		/// Copies every value, including the current Type, into a new instance at the given origin.
		/// The preset itself keeps the zero origin.
		/// </summary>
		public Shockwave At(Vector2 origin) {
			return new Shockwave(origin, this.Type, this.Strength, this.Range, this.EmitDuration, this.DampDuration);
		}
	}
}
