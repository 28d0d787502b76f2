/*
 * Tracks one touch from its start and classifies it as moved and/or holding. Init must be called
 * first to record the start time and begin values; each later Update refreshes Duration, Value and
 * Position and recomputes both flags.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    using UnityEngine;

    public class TouchPadTouch
    {
        private const float HoldingTimeThreashold = 0.35f;
        private const float MoveSqrMagnitudeTreshold = 0.01f;

        private float _beginTime;
        private float _movedTime;

        public float Duration { get; private set; }

        public Vector2 BeginValue { get; private set; }

        public Vector2 BeginPosition { get; private set; }

        public Vector2 Value { get; private set; }

        public Vector2 Position { get; private set; }

        public bool Holding { get; private set; }

        public bool Moved { get; private set; }

        public void Init(Vector2 value, Vector2 position)
        {
            this._beginTime = Time.time;
            this.Duration = 0.0f;
            this.BeginValue = value;
            this.BeginPosition = position;
            this.Value = value;
            this.Position = position;
            this.Holding = false;
            this.Moved = false;
        }

        public void Update(Vector2 value, Vector2 position) {
            
            this.Duration = Time.time - this._beginTime;
            this.Value = value;
            this.Position = position;

            // The squared threshold of 0.01 means Value must be more than 0.1 away from
            // BeginValue. Moved stays true once set, while _movedTime is refreshed on every update
            // that is still beyond the threshold.
            if ((this.Value - this.BeginValue).sqrMagnitude > MoveSqrMagnitudeTreshold)
            {
                this.Moved = true;
                this._movedTime = Time.time;
            }

            // A touch that never moved holds after 0.35 s. A moved touch holds only after 0.35 s
            // pass with no update finding Value beyond the threshold.
            this.Holding = (!this.Moved && (this.Duration > HoldingTimeThreashold)) || (this.Moved && (Time.time - this._movedTime) > HoldingTimeThreashold);
        }
    }
}
