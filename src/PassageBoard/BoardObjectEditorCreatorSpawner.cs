/*
 * Places editor objects picked from an inventory onto the board, choosing free cells near the main
 * camera. Each Build method turns the item name into any needed options, reserves as many cells as
 * the object needs (one, two or three), asks SpawnerBehavior to place the object built by
 * DefaultEditorObjects, and then adds that many cells to BoardEditorInfo's object count. The cell
 * search first checks the object capacity, then tries the camera's own cell, and then scans square
 * rings of growing radius around it. Matrix, SpawnerBehavior and PlayerBoardObjectBehavior must be
 * assigned before any Build method runs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
	public class BoardObjectEditorCreatorSpawner
	{
		/// <summary>
		/// Board grid whose cells hold object sets; a cell whose set has exactly one object counts
		/// as free during the search.
		/// </summary>
		public IBoardMatrix<IBoardObjectSet> Matrix { get; internal set; }

		public BoardBuilderGameObjectSpawnerBehavior SpawnerBehavior { get; internal set; }

		public PlayerBoardObjectBehavior PlayerBoardObjectBehavior { get; internal set; }

		/// <summary>
		/// Shortcut to the UI singleton used for the capacity and free-space popups.
		/// </summary>
		private static UiManager Ui => UiManager.Instance;

		/// <summary>
		/// Each Build method returns null when no cells could be reserved, and the popup explaining
		/// why has already been shown; the object count grows only after a successful placement.
		/// </summary>
		public IBoardObject BuildAcidBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceAcidBoardObject(DefaultEditorObjects.FloorHoleBoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildBarrelBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceBarrelBoardObject(DefaultEditorObjects.UpgradableBoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildCrateBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceCrateBoardObject(DefaultEditorObjects.BoardObject(positions[0], inventoryItem.Name, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildSpikesBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceSpikesBoardObject(DefaultEditorObjects.SpikesBoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildTrapBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceTrapBoardObject(DefaultEditorObjects.TrapBoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		/// <summary>
		/// Needs two distinct cells: the upgradable part goes on the closest one and the plain part
		/// on the next, so the count grows by 2.
		/// </summary>
		public IBoardObject BuildTriggeredPassBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[2];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceTriggeredPassBoardObject(DefaultEditorObjects.UpgradableBoardObject(positions[0], inventoryItem.IsFree), DefaultEditorObjects.BoardObject(positions[1], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(2);
			return newBoardObject;
		}

		public IBoardObject BuildSinglePassBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceSinglePassBoardObject(DefaultEditorObjects.UpgradableBoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildGhostBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceGhostBoardObject(DefaultEditorObjects.RoutedEnemyBoardObject(positions[0], PlayerBoardObjectBehavior, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildGoblinBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceGoblinBoardObject(DefaultEditorObjects.RoutedEnemyBoardObject(positions[0], PlayerBoardObjectBehavior, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildWatchmanBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceWatchmanBoardObject(DefaultEditorObjects.RoutedEnemyBoardObject(positions[0], PlayerBoardObjectBehavior, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		/// <summary>
		/// The item name is mapped to a turn direction before any cell search, so an unknown name
		/// throws without showing a popup or reserving cells.
		/// </summary>
		public IBoardObject BuildWallmanBoardObject(InventoryBoardObject inventoryItem)
		{
			int turnDirection;
			switch (inventoryItem.Name)
			{
				case "wallman_left":
					turnDirection = 1;
					break;
				case "wallman_right":
					turnDirection = -1;
					break;
				default:
					throw new System.NotImplementedException("Wallman turnDirection is not map to value");
			}
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceWallmanBoardObject(DefaultEditorObjects.WallmanBoardObject(positions[0], PlayerBoardObjectBehavior, turnDirection, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildCoinsBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceCoinsBoardObject(DefaultEditorObjects.CoinsBoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildKeyBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceKeyBoardObject(DefaultEditorObjects.BoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildMagicPotionBoardObject(InventoryBoardObject inventoryItem)
		{
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceMagicPotionBoardObjects(DefaultEditorObjects.BoardObject(positions[0], inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		/// <summary>
		/// The fire mode is read from the item name first, so an unknown tower name throws before
		/// the cell search.
		/// </summary>
		public IBoardObject BuildTowerCannonBoardObject(InventoryBoardObject inventoryItem)
		{
			var direction = GetFireDirectionModeFromName(inventoryItem.Name);
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceCannonTowerBoardObject(DefaultEditorObjects.CannonTowerBoardObject(positions[0], direction, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildTowerHarmonicBoardObject(InventoryBoardObject inventoryItem)
		{
			var direction = GetFireDirectionModeFromName(inventoryItem.Name);
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceHarmonicTowerBoardObject(DefaultEditorObjects.HarmonicTowerBoardObject(positions[0], direction, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		public IBoardObject BuildTowerLaserBoardObject(InventoryBoardObject inventoryItem)
		{
			var direction = GetFireDirectionModeFromName(inventoryItem.Name);
			var positions = new Int32Vector2[1];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlaceLaserTowerBoardObject(DefaultEditorObjects.LaserTowerBoardObject(positions[0], direction, inventoryItem.IsFree));
			BoardEditorInfo.Instance.AddObject(1);
			return newBoardObject;
		}

		/// <summary>
		/// Only one set per portal color may exist: if the board already holds a portal of the
		/// chosen color, this returns null without a popup. Otherwise it reserves three cells, for
		/// two portals and their key, and adds 3 to the count.
		/// </summary>
		public IBoardObject BuildPortalBoardObject(InventoryBoardObject inventoryItem)
		{
			PortalBoardObjectType type;
			switch (inventoryItem.Name)
			{
				case "black_portal":
					type = PortalBoardObjectType.Black;
					break;
				case "pink_portal":
					type = PortalBoardObjectType.Pink;
					break;
				case "green_portal":
					type = PortalBoardObjectType.Green;
					break;
				case "blue_portal":
					type = PortalBoardObjectType.Blue;
					break;
				case "violet_portal":
					type = PortalBoardObjectType.Violet;
					break;
				default:
					throw new System.NotImplementedException("portal type is not map to enum value");
			}
			// Flattens every cell's objects and keeps only the portals; objects that are not
			// PortalBoardObjectBehavior are skipped below.
			var portals = Matrix.Elements.SelectMany(x => x.Value.GetAllObjects()).Where(x => x.TypeId == BoardObjectTypeId.Portal);
			foreach (var portal in portals)
			{
				var p = portal as PortalBoardObjectBehavior;
				if (p == null) continue;
				if (p.PortalType != type) continue;
				return null;
			}
			var positions = new Int32Vector2[3];
			if (!TryGetBoardPositionsClosestToCamera(ref positions)) return null;
			var newBoardObject = SpawnerBehavior.PlacePortalBoardObject(DefaultEditorObjects.PortalBoardObject(positions[0], type, inventoryItem.IsFree), DefaultEditorObjects.PortalBoardObject(positions[1], type, inventoryItem.IsFree), DefaultEditorObjects.PortalKeyBoardObject(positions[2], type));
			BoardEditorInfo.Instance.AddObject(3);
			return newBoardObject;
		}

		/// <summary>
		/// Maps the shared tower names to a fire mode by suffix: no suffix gives Single, "2" gives
		/// Oposite and "4" gives All, for example "laser_tower2" gives Oposite. Any other name
		/// throws.
		/// </summary>
		private RotatingTowerFireDirectionMode GetFireDirectionModeFromName(string name)
		{
			RotatingTowerFireDirectionMode direction;
			switch (name)
			{
				case "cannon_tower":
				case "wood_tower":
				case "laser_tower":
					direction = RotatingTowerFireDirectionMode.Single;
					break;
				case "cannon_tower2":
				case "wood_tower2":
				case "laser_tower2":
					direction = RotatingTowerFireDirectionMode.Oposite;
					break;
				case "cannon_tower4":
				case "wood_tower4":
				case "laser_tower4":
					direction = RotatingTowerFireDirectionMode.All;
					break;
				default:
					throw new System.NotImplementedException("RotatingTowerFireDirectionMode is not map to enum value");
			}
			return direction;
		}

		/// <summary>
		/// Converts the main camera's world position into the board cell under it, which is the
		/// search center for all placements.
		/// </summary>
		private Int32Vector2 GetCameraBoardPosition()
		{
			var targetCameraPosition = Camera.main.transform.position;
			return targetCameraPosition.WorldPositionToBoardPosition();
		}

		/// <summary>
		/// Fills positions with free cells nearest the camera, closest rings first; see the method
		/// below for the search order.
		/// </summary>
		private bool TryGetBoardPositionsClosestToCamera(ref Int32Vector2[] positions)
		{
			return TryGetBoardPositionsClosestToPosition(ref positions, GetCameraBoardPosition());
		}

		/// <summary>
		/// Fills every slot of positions with distinct free cells ordered by ring distance from
		/// position, returning false after a popup when capacity or space runs out. The caller
		/// sizes the array to the number of cells the object needs.
		/// </summary>
		private bool TryGetBoardPositionsClosestToPosition(ref Int32Vector2[] positions, Int32Vector2 position)
		{
			// Refuses up front if placing this many cells would exceed the player's maximum object
			// capacity, for example capacity 10 with 9 placed and 2 requested.
			if (GameManager.Instance.Attribute.GetMaxObjectsCapacity() <
#pragma warning disable 252,253
			    BoardEditorInfo.Instance.ObjectsCount + positions.Count())
#pragma warning restore 252,253
			{
				Ui.ShowObjectsNotEnoughGoToCastleQuestionPopup(null);
				return false;
			}

			int objectIndex = 0;
			// The center cell itself is used first when it lies on the board and is free.
			if (Matrix.InRange(position) && Matrix[position].Count == 1)
			{
				positions[objectIndex++] = position;
			}
			// Single-cell objects stop here when the center was free.
			if (positions.Length == objectIndex) return true;

			var area = PassageBoardInfo.Current.GetStaticSolidBoundingArea();
			// When the center lies off the board, it is moved one step per axis toward the static
			// solid area until it is inside the matrix or both axes lie within the area. For
			// example, (-3, 5) with area X 0..10 and Y 0..10 moves right to (0, 5). Ring offsets
			// are then measured from this new center.
			if (!Matrix.InRange(position))
			{
				var sx = 0;
				var sy = 0;
				if (position.X > area.XMax) sx = -1;
				if (position.X < area.XMin) sx = 1;
				if (position.Y > area.YMax) sy = -1;
				if (position.Y < area.YMin) sy = 1;
				do
				{
					position.X += sx;
					position.Y += sy;
					// Each axis stops moving as soon as it enters the area range, so a diagonal
					// approach becomes straight once one axis fits.
					if (position.X >= area.XMin && position.X <= area.XMax) sx = 0;
					if (position.Y >= area.YMin && position.Y <= area.YMax) sy = 0;
				} while (!Matrix.InRange(position) && (sx != 0 || sy != 0));
			}

			// ad is the largest Chebyshev distance from the center to the area's edges, so rings
			// up to ad cover the whole area. For example, center (2, 5) in area 0..10 gives dx =
			// 8, dy = 5, ad = 8.
			var dx = System.Math.Max(System.Math.Abs(area.XMin - position.X), System.Math.Abs(area.XMax - position.X));
			var dy = System.Math.Max(System.Math.Abs(area.YMin - position.Y), System.Math.Abs(area.YMax - position.Y));
			var ad = System.Math.Max(dx, dy);
			var ray = 1;
			while (true)
			{
				// Searches ring by ring, so any cell found at a smaller ray is used before any
				// cell at a larger one.
				var dirs = GetDirections(ray);
				foreach (var dir in dirs)
				{
					var searchPosition = position + dir;
					// A ring cell is accepted only if it is on the board, free, and not already
					// taken by an earlier slot of positions.
					if (Matrix.InRange(searchPosition) && Matrix[searchPosition].Count == 1 && positions.Count(x => x == searchPosition) == 0)
					{
						positions[objectIndex++] = searchPosition;
						if (positions.Length == objectIndex) return true;
					}
				}
				ray++;
				// Once the ring passes ad without filling every slot, the area has no room left.
				if (ray > ad)
				{
					Ui.ShowFreeSpaceNotEnoughPopup(null);
					return false;
				}
			}
		}

		/// <summary>
		/// Returns the offsets of the square ring at Chebyshev distance ray. For ray 1 it uses
		/// Int32Vector2.Directions. For larger rays it lists 8 anchor points (the four axis points
		/// and the four corners) plus ray - 1 cells between each anchor and the next, which makes 8
		/// * ray offsets; ray 2 gives 16.
		/// </summary>
		private static IEnumerable<Int32Vector2> GetDirections(int ray)
		{
			if (ray == 1) return Int32Vector2.Directions;
			var directions = new List<Int32Vector2>();
			var up = Int32Vector2.Up * ray;
			var left = Int32Vector2.Left * ray;
			var down = Int32Vector2.Down * ray;
			var right = Int32Vector2.Right * ray;
			// If Right is +X and Up is +Y, the list walks the ring counter-clockwise: from the
			// right axis point up to the top-right corner, across the top, down the left side,
			// along the bottom, and back up toward the start.
			directions.Add(right);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(right.X, right.Y + i));
			var ur = new Int32Vector2(right.X, up.Y);
			directions.Add(ur);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(ur.X - i, ur.Y));
			directions.Add(up);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(up.X - i, up.Y));
			var ul = new Int32Vector2(left.X, up.Y);
			directions.Add(ul);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(ul.X, ul.Y - i));
			directions.Add(left);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(left.X, left.Y - i));
			var dl = new Int32Vector2(left.X, down.Y);
			directions.Add(dl);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(dl.X + i, dl.Y));
			directions.Add(down);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(down.X + i, down.Y));
			var dr = new Int32Vector2(right.X, down.Y);
			directions.Add(dr);
			for (int i = 1; i < ray; i++)
				directions.Add(new Int32Vector2(dr.X, dr.Y + i));
			return directions;
		}
	}
}
