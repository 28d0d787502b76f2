/*
 * Maps board object types to their debris sprites and picks one at random on request. The single
 * instance is built during type initialization: it loads every sprite under one resources path,
 * then for each listed type collects a fixed number of sprites named from a prefix, the word
 * debris and an index. Several types share a prefix and therefore the same sprites. Any failure
 * during this setup, such as a missing sprite name, surfaces when Instance is first used.
 */
using Passage.Assets.Scripts.ResourcesLoading;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Passage.Assets.Scripts.PassageBoard
{
    public class DebrisSpriteResolver
    {
        public static readonly DebrisSpriteResolver Instance = new DebrisSpriteResolver().Initialize();

        public const string TowerSNPfx = "tower";
        public const string GoblinSNPfx = "goblin";
        public const string WatchmanSNPfx = "watchman";

        public const string CrateSNPfx = "crate";
        public const string BarrelSNPfx = "barrel";


        /// <summary>
        /// Holds one sprite array per registered type; types that Initialize does not register have
        /// no entry.
        /// </summary>
        private IDictionary<BoardObjectTypeId, Sprite[]> _sprites;


        private DebrisSpriteResolver()
        {
        }

        private DebrisSpriteResolver Initialize()
        {
            _sprites = new Dictionary<BoardObjectTypeId, Sprite[]>();

            IDictionary<string, Sprite> allSprites = SpritesSource.GetAll("Sprites/PassageBoard");

            /*
             * Each objects set can have as many debris as you want.
             * However, from view point performance matter, you should have as less objects as possible.
             * Each debris is determined by the sprite name. It should be: <name prefix>-debris-<number>. For instance: tower-debris-0, tower-debris-1.
             * Go to related SpritesSheet to see which debris sprites are there.
             */

            AddSprites(allSprites, BoardObjectTypeId.TowerCannon, 3);
            AddSprites(allSprites, BoardObjectTypeId.TowerHarmonic, 3);
            AddSprites(allSprites, BoardObjectTypeId.TowerLaser, 3);

            AddSprites(allSprites, BoardObjectTypeId.Goblin, 1);

            // Watchman, Wallman and Player all map to the watchman prefix, so each gets the single
            // sprite watchman-debris-0.
            AddSprites(allSprites, BoardObjectTypeId.Watchman, 1);
            AddSprites(allSprites, BoardObjectTypeId.Wallman, 1);
            AddSprites(allSprites, BoardObjectTypeId.Player, 1);

            AddSprites(allSprites, BoardObjectTypeId.Crate, 3);
            AddSprites(allSprites, BoardObjectTypeId.Barrel, 3);

            return this;
        }

        public Sprite Resolve(BoardObjectTypeId boardObjectTypeId)
        {
            Sprite[] candidates = _sprites[boardObjectTypeId];
            // Random.Range with integer bounds excludes the maximum, so with three candidates the
            // index is 0, 1 or 2. A type with no entry makes the dictionary lookup above throw
            // KeyNotFoundException.
            return candidates[UnityEngine.Random.Range(0, candidates.Length)];
        }

        private void AddSprites(IDictionary<string, Sprite> allSprites, BoardObjectTypeId boardObjectTypeId, int count)
        {
            // Dictionary.Add throws if the same type is registered twice.
            _sprites.Add(boardObjectTypeId, GetSprites(allSprites, boardObjectTypeId, count));
        }

        private Sprite[] GetSprites(IDictionary<string, Sprite> allSprites, BoardObjectTypeId boardObjectTypeId, int count)
        {
            var sprites = new Sprite[count];
            for (var i = 0; i < count; i++)
            {
                string spriteName = GetSpriteName(boardObjectTypeId, i);
                // Throws KeyNotFoundException if the loaded sprites hold fewer debris sprites for
                // this prefix than count asks for.
                sprites[i] = allSprites[spriteName];
            }
            return sprites;
        }

        private string GetSpriteName(BoardObjectTypeId boardObjectTypeId, int index)
        {
            string spriteNamePrefix = GetSpriteNamePrefix(boardObjectTypeId);
            // For TowerLaser and index 2, this yields tower-debris-2.
            return string.Format("{0}-debris-{1}", spriteNamePrefix, index);
        }

        private string GetSpriteNamePrefix(BoardObjectTypeId boardObjectTypeId)
        {
            // The three tower types share one prefix, so their arrays hold the same sprites; any
            // type not listed here throws.
            switch (boardObjectTypeId)
            {
                case BoardObjectTypeId.TowerCannon:
                case BoardObjectTypeId.TowerLaser:
                case BoardObjectTypeId.TowerHarmonic:
                    return TowerSNPfx;
                case BoardObjectTypeId.Goblin:
                    return GoblinSNPfx;
                case BoardObjectTypeId.Watchman:
                case BoardObjectTypeId.Wallman:
                case BoardObjectTypeId.Player:
                    return WatchmanSNPfx;
                case BoardObjectTypeId.Crate:
                    return CrateSNPfx;
                case BoardObjectTypeId.Barrel:
                    return BarrelSNPfx;
                default:
                    throw new ArgumentException("There is no sprite name prefix for this board object type id. Given object type is " + boardObjectTypeId);
            }
        }
    }
}
