/*
 * Draws a path arrow from a list of checkpoints and hides the part already covered by a pushable
 * object. Setup inserts points every BW.BoardObjectWorldSize along each straight span and builds
 * two piece records per gap between points. It then instantiates one object per record, taking the
 * last one from HeadPrefab. Refresh toggles those objects from the pushable's position, relying on
 * piece index i*2+j belonging to gap i. Setup has to run before Refresh, because Refresh reads
 * _checkpoints and _segments.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.Mathematics;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.PushArrowCue
{
	public class FtuxPushArrowBehavior : MonoBehaviour
	{
		private class SegmentData
		{
			public Vector2 Position { get; set; }
			public bool IsHorizontal { get; set; }
			public float Sign { get; set; }
		}

		private const int LineSegmentsPerField = 2;
		private const float LineSegmentsTotalSpacing = 0.768f;
		private const float LineSegmentsSpacing = 0.384f;
		private const float LineSegmentLength = 0.25599998f;

		public GameObject SegmentPrefab;
		public GameObject HeadPrefab;

		public GameObject GameObject { get; private set; }

		private GameObject[] _segments;
		private Vector2[] _checkpoints;
		private Transform _transform;

		private void Awake()
		{
			_transform = transform;
			GameObject = gameObject;
		}

		public void Setup(Vector2[] checkpoints)
		{
			_checkpoints = FilledCheckpoints(checkpoints);
			var segmentDatas = SegmentDatas(_checkpoints);
			_segments = new GameObject[segmentDatas.Length];
			for (var i = 0; i < _segments.Length; i++)
			{
				var segmentData = segmentDatas[i];
				// Only the final piece of the whole path becomes the head; with a single
				// checkpoint the array is empty and nothing is created.
				var prefab = i == _segments.Length - 1 ? HeadPrefab : SegmentPrefab;
				var segment = Instantiate(prefab, _transform);
				_segments[i] = segment;
				var segmentTransform = segment.transform;
				// A rightward gap keeps the prefab's rotation; an upward one turns +90 and a
				// downward one -90 about z, and a leftward one turns 180.
				if (segmentData.IsHorizontal == false)
					segmentTransform.Rotate(Vector3.forward, 90 * segmentData.Sign);
				else if (segmentData.Sign < 0)
					segmentTransform.Rotate(Vector3.forward, 180);
				// Only x and y are set, so the z the instance got from Instantiate is kept.
				segmentTransform.position = new Vector3(segmentData.Position.x, segmentData.Position.y, segmentTransform.position.z);
			}
		}

		/// <summary>
		/// Needs at least one checkpoint, since the last one is always read. Example with
		/// BW.BoardObjectWorldSize 1 and BoardObjectWorldSizeDiv2 0.5, if BW.IsNotVertical picks x
		/// for the first span and y for the second: (0,0),(3,0),(3,-2) gives
		/// (0,0),(1,0),(2,0),(3,0),(3,-1),(3,-2).
		/// </summary>
		private Vector2[] FilledCheckpoints(Vector2[] checkpoints)
		{
			var result = new List<Vector2>();

			for (int i = 1; i < checkpoints.Length; i++)
			{
				Vector2 checkpoint0 = checkpoints[i - 1];
				Vector2 checkpoint1 = checkpoints[i];
				result.Add(checkpoint0);
				bool horizontal = BW.IsNotVertical(checkpoint1 - checkpoint0);
				if (horizontal)
				{
					float x0 = checkpoint0.x;
					float x1 = checkpoint1.x;
					float sign = Mathf.Sign(x1 - x0);
					// The half-field test stops before the end point, which is added as the next
					// span's start or by the final Add.
					for (float x = x0 + BW.BoardObjectWorldSize * sign;
					     (x1 - x) * sign > BW.BoardObjectWorldSizeDiv2;
					     x += BW.BoardObjectWorldSize * sign)
						result.Add(new Vector2(x, checkpoint0.y));
				}
				else
				{
					float y0 = checkpoint0.y;
					float y1 = checkpoint1.y;
					float sign = Mathf.Sign(y1 - y0);
					for (float y = y0 + BW.BoardObjectWorldSize * sign;
					     (y1 - y) * sign > BW.BoardObjectWorldSizeDiv2;
					     y += BW.BoardObjectWorldSize * sign)
						result.Add(new Vector2(checkpoint0.x, y));
				}
			}
			result.Add(checkpoints[checkpoints.Length - 1]);
			return result.ToArray();
		}

		/// <summary>
		/// Gaps before the first gap for which BW.IsBetween returns true are hidden, and gaps after
		/// it are shown. Inside that gap, piece j stays visible only while j/2 exceeds phase, so
		/// phase 0.3 hides piece 0 and keeps piece 1. If no gap matches, every piece is hidden.
		/// </summary>
		public void Refresh(Vector2 pushablePosition)
		{
			var checkpointPassed = false;
			for (var i = 0; i < _checkpoints.Length - 1; i++)
			{
				var checkpoint0 = _checkpoints[i];
				var checkpoint1 = _checkpoints[i + 1];

				var segmentBaseIndex = i*LineSegmentsPerField;

				float phase;
				if (!checkpointPassed && BW.IsBetween(checkpoint0, checkpoint1, pushablePosition, out phase))
				{
					checkpointPassed = true;
					for (var j = 0; j < LineSegmentsPerField; j++)
						_segments[j + segmentBaseIndex].SetActive((float) j/LineSegmentsPerField > phase);
				}
				else
				{
					for (var j = segmentBaseIndex; j < segmentBaseIndex + LineSegmentsPerField; j++)
						_segments[j].SetActive(checkpointPassed);
				}
			}
		}

		SegmentData[] SegmentDatas(Vector2[] checkpoints)
		{
			var result = new SegmentData[(checkpoints.Length - 1)*LineSegmentsPerField];

			for (var i = 1; i < checkpoints.Length; i++)
			{
				var checkpoint0 = checkpoints[i - 1];
				var checkpoint1 = checkpoints[i];
				var delta = checkpoint1 - checkpoint0;
				var horizontal = BW.IsNotVertical(delta);
				for (var j = 0; j < LineSegmentsPerField; j++)
				{
					var position = SegmentPosition(checkpoint0, checkpoint1, j, horizontal);
					var index = (i - 1)*LineSegmentsPerField + j;
					// Sign comes from delta.x + delta.y, which for an axis-aligned gap is the sign
					// of its moving component.
					result[index] = new SegmentData()
					{
						Position = position,
						IsHorizontal = horizontal,
						Sign = Mathf.Sign(Vector2.Dot(delta, Vector2.one))
					};
				}
			}

			return result;
		}

		/// <summary>
		/// Offsets piece j by spacing/2 + j*spacing along the gap's axis, with checkpointIndex
		/// receiving j. With BoardObjectWorldSizeDiv2 0.5, the two pieces sit 0.25 and 0.75 from
		/// checkpoint0 toward checkpoint1.
		/// </summary>
		Vector2 SegmentPosition(Vector2 checkpoint0, Vector2 checkpoint1, int checkpointIndex, bool horizontal)
		{
			var spacing = BW.BoardObjectWorldSizeDiv2;
			var x = spacing/2 + checkpointIndex*spacing;
			var y = 0f;
			var delta = checkpoint1 - checkpoint0;
			float sign;
			if (horizontal)
				sign = Mathf.Sign(delta.x);
			else
			{
				sign = Mathf.Sign(delta.y);
				Math1D.Swap(ref x, ref y);
			}
			return checkpoint0 + sign*new Vector2(x, y);
		}

	}
}
