/*
 * Builds and caches player customization sprites (caps, emblems, belts, buckles and hair parts)
 * cut from one texture atlas, using rectangles read once from a JSON configuration asset. Get and
 * GetHairSprite map a direction index to a DirectionOption and check a per-direction cache. On a
 * miss they look up the element's rectangle in Data, create the sprite and store it. Hair lookups
 * first resolve the cap name through HairCutsForCaps to a hair cut. All caches and the parsed
 * configuration are static and built lazily on first use.
 */
using System;
using System.Collections.Generic;

using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.ResourcesLoading;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationSprites
{
	public static class PlayerCustomizationSpritesDataProvider
	{
		/// <summary>
		/// Sprite cache keyed by direction, then element type, then element name, filled on demand
		/// by Get.
		/// </summary>
		private static IDictionary<DirectionOption, IDictionary<PlayerCustomizationElementType, IDictionary<string, Sprite>>> _sprites;
		private static IDictionary<DirectionOption, IDictionary<PlayerHairCut, IDictionary<string, Sprite>>> _hairSprites;
		private static PlayerCustomizationSpritesData _data;
		private static IDictionary<string, PlayerHairCut> _hairCutsForCaps;

		public static Sprite Get(PlayerCustomizationElementType elementType, string elementName, int directionIndex)
		{
			// Only 1 (up), 2 (horizontal) and 3 (down) pass this check, even though
			// GetDirectionOption would also map 0 to horizontal.
			if (string.IsNullOrEmpty(elementName) ||
				directionIndex < 1 ||
				directionIndex > 3)
			{
				return null;
			}

			if (_sprites == null)
			{
				InitializeSpritesDictionary();
			}

			var directionOption = GetDirectionOption(directionIndex);

			Sprite sprite;
			// These indexers expect a bucket for this element type, and
			// InitializeSpritesDictionary creates buckets only for Cap, Emblem, Belt and
			// BeltBuckle.
			if (!_sprites[directionOption][elementType].TryGetValue(elementName, out sprite))
			{
				PlayerCustomizationModelSpritesGroups directionData;
				if (!Data.Models.TryGetValue(directionOption, out directionData))
				{
					return null;
				}

				PlayerCustomizationSpritesGroup elementTypeData;
				if (!directionData.TryGetValue(elementType, out elementTypeData))
				{
					return null;
				}

				// A name absent from the configuration gives null, and that null is cached too, so
				// later calls for the same name return null from the cache.
				sprite = CreateSprite(elementTypeData, elementName);
				_sprites[directionOption][elementType].Add(elementName, sprite);
			}

			return sprite;
		}

		private static Sprite CreateSprite(
			PlayerCustomizationSpritesGroup spritesGroupData,
			string elementName)
		{
			PlayerCustomizationSpriteInfo spriteInfo;
			if (!spritesGroupData.Values.TryGetValue(elementName, out spriteInfo))
			{
				return null;
			}

			return CreateSprite(spritesGroupData, spriteInfo);
		}

		private static Sprite CreateSprite(
			PlayerCustomizationSpritesGroup spritesGroupData,
			PlayerCustomizationSpriteInfo spriteInfo)
		{
			const string PLAYER_CUSTOMIZATION_SPRITES_PATH = "Sprites/PassageBoard";

			// Every sprite is cut from the texture named atlas_3 under Sprites/PassageBoard.
			var texture = TexturesSource.GetAll(PLAYER_CUSTOMIZATION_SPRITES_PATH)["atlas_3"];

			// The rectangle starts at the element's own atlas position and takes the group's
			// shared size, so position (64, 128) with size (32, 32) covers x 64 to 96 and y 128 to
			// 160. Unity reads the pivot as a fraction of that rectangle.
			return Sprite.Create(texture, new Rect(Convert(spriteInfo.Position), Convert(spritesGroupData.RectSize)), Convert(spritesGroupData.Pivot));
		}

		private static void InitializeSpritesDictionary()
		{
			_sprites = new Dictionary<DirectionOption, IDictionary<PlayerCustomizationElementType, IDictionary<string, Sprite>>>();
			// Indexes 1 to 3 give Up, Horizontal and Down, one bucket for each DirectionOption.
			for (int directionIndex = 1; directionIndex < 4; directionIndex++)
			{
				var directionDictionary = new Dictionary<PlayerCustomizationElementType, IDictionary<string, Sprite>>();
				_sprites.Add(GetDirectionOption(directionIndex), directionDictionary);

				directionDictionary.Add(PlayerCustomizationElementType.Cap, new Dictionary<string, Sprite>());
				directionDictionary.Add(PlayerCustomizationElementType.Emblem, new Dictionary<string, Sprite>());
				directionDictionary.Add(PlayerCustomizationElementType.Belt, new Dictionary<string, Sprite>());
				directionDictionary.Add(PlayerCustomizationElementType.BeltBuckle, new Dictionary<string, Sprite>());
			}
		}

		public static Sprite GetHairSprite(string hairPartName, string capName, int directionIndex)
		{
			const string DEFAULT_CAP_NAME = "NULL";

			if (string.IsNullOrEmpty(hairPartName))
			{
				return null;
			}

			// A missing cap is looked up under the name NULL, so the configuration must list that
			// name under some cut, or the HairCutsForCaps indexer below throws.
			capName = capName ?? DEFAULT_CAP_NAME;

			if (_hairSprites == null)
			{
				InitializeHairSpritesDictionary();
			}

			// Unlike Get, this method has no range check: 0 and 2 both give Horizontal, and
			// anything outside 0 to 3 throws ArgumentOutOfRangeException.
			var directionOption = GetDirectionOption(directionIndex);
			// Hair sprites are cached per cut, so the same hair part can come from a different
			// atlas group depending on which cap covers it.
			var cutType = HairCutsForCaps[capName];

			Sprite sprite;
			if (!_hairSprites[directionOption][cutType].TryGetValue(hairPartName, out sprite))
			{
				PlayerCustomizationHairModelSpritesGroups directionData;
				if (!Data.HairModels.TryGetValue(directionOption, out directionData))
				{
					return null;
				}

				PlayerCustomizationSpritesGroup elementTypeData;
				if (!directionData.TryGetValue(cutType, out elementTypeData))
				{
					return null;
				}

				sprite = CreateSprite(elementTypeData, hairPartName);
				_hairSprites[directionOption][cutType].Add(hairPartName, sprite);
			}

			return sprite;
		}

		private static void InitializeHairSpritesDictionary()
		{
			_hairSprites = new Dictionary<DirectionOption, IDictionary<PlayerHairCut, IDictionary<string, Sprite>>>();
			for (int directionIndex = 1; directionIndex < 4; directionIndex++)
			{
				var directionDictionary = new Dictionary<PlayerHairCut, IDictionary<string, Sprite>>();
				_hairSprites.Add(GetDirectionOption(directionIndex), directionDictionary);

				// Creates buckets for hair cut values 0, 1 and 2 in each direction.
				for (int hairCutType = 0; hairCutType < 3; hairCutType++)
				{
					directionDictionary.Add((PlayerHairCut)hairCutType, new Dictionary<string, Sprite>());
				}
			}
		}

		private static Vector2 Convert(PlayerCustomizationSpriteVector2 spriteVector2)
		{
			return new Vector2(spriteVector2.X, spriteVector2.Y);
		}

		private static DirectionOption GetDirectionOption(int directionIndex)
		{
			// Indexes 0 and 2 both map to Horizontal and so share one set of sprites.
			switch (directionIndex)
			{
				case 2:
				case 0:
					return DirectionOption.Horizontal;
                case 1:
					return DirectionOption.Up;
                case 3:
					return DirectionOption.Down;
                default:
					throw new ArgumentOutOfRangeException("directionIndex");
			}
		}

		private static PlayerCustomizationSpritesData Data
		{
			get
			{
				if (_data == null)
				{
					// Reads the PlayerCustomizationSpritesData text asset from the
					// SpritesConfiguration resources and deserializes it once; later reads reuse
					// _data.
					var jsonContent = ResourcesCachedSource<TextAsset>.Instance.GetAll("SpritesConfiguration")["PlayerCustomizationSpritesData"].text;

					var serializer = new GameManagment.JsonSerializer();
					
					_data = serializer.Deserialize<PlayerCustomizationSpritesData>(jsonContent);
				}

				return _data;
			}
		}

		public static IDictionary<string, PlayerHairCut> HairCutsForCaps
		{
			get
			{
				if (_hairCutsForCaps == null)
				{
					_hairCutsForCaps = new Dictionary<string, PlayerHairCut>();

					// Each cut's cap list is copied in turn. Add throws if a cap name appears
					// under two cuts, and the source indexer throws if a cut has no entry.
					FillHairCutsForCaps(_hairCutsForCaps, Data.HairCutsForCaps, PlayerHairCut.Uncut);
					FillHairCutsForCaps(_hairCutsForCaps, Data.HairCutsForCaps, PlayerHairCut.CutA);
					FillHairCutsForCaps(_hairCutsForCaps, Data.HairCutsForCaps, PlayerHairCut.CutB);
				}

				return _hairCutsForCaps;
			}
		}

		private static void FillHairCutsForCaps(IDictionary<string, PlayerHairCut> target, IDictionary<PlayerHairCut, string[]> source, PlayerHairCut cut)
		{
			foreach (var cap in source[cut])
			{
				target.Add(cap, cut);
			}
		}
	}

	/// <summary>
	/// Root of the JSON configuration: sprite groups per direction and element type, hair sprite
	/// groups per direction and cut, and the cap names listed under each cut.
	/// </summary>
	[Serializable]
	public class PlayerCustomizationSpritesData
	{
		public PlayerCustomizationSpritesData()
		{
		}

		public Dictionary<DirectionOption, PlayerCustomizationModelSpritesGroups> Models { get; set; }
		public Dictionary<DirectionOption, PlayerCustomizationHairModelSpritesGroups> HairModels { get; set; }
		public Dictionary<PlayerHairCut, string[]> HairCutsForCaps { get; set; }
	}

	[Serializable]
	public class PlayerCustomizationModelSpritesGroups : 
		Dictionary<PlayerCustomizationElementType, PlayerCustomizationSpritesGroup>
	{
		public PlayerCustomizationModelSpritesGroups ()
		{
		}
	}

	[Serializable]
	public class PlayerCustomizationHairModelSpritesGroups : 
		Dictionary<PlayerHairCut, PlayerCustomizationSpritesGroup>
	{
		public PlayerCustomizationHairModelSpritesGroups ()
		{
		}
	}

	/// <summary>
	/// One group shares a rectangle size and pivot across its elements, while Values gives each
	/// element name its own atlas position.
	/// </summary>
	[Serializable]
	public class PlayerCustomizationSpritesGroup
	{
		public PlayerCustomizationSpritesGroup()
		{
		}

		public PlayerCustomizationSpriteVector2 RectSize { get; set; }
		public PlayerCustomizationSpriteVector2 Pivot { get; set; }
		public Dictionary<string, PlayerCustomizationSpriteInfo> Values { get; set; }
	}

	[Serializable]
	public class PlayerCustomizationSpriteInfo
	{
		public PlayerCustomizationSpriteInfo()
		{
		}

		public PlayerCustomizationSpriteVector2 Position { get; set; }
	}

	[Serializable]
	public class PlayerCustomizationSpriteVector2
	{
		public PlayerCustomizationSpriteVector2()
		{
		}

		public float X { get; set; }
		public float Y { get; set; }
	}
}
