/*
 * Brings a wall info container in line with a set of floor cells inside a bounding box. Every
 * non-floor position in the box is treated as a wall. An existing wall info there has its contacts
 * recomputed and is updated only if a flag changed; where none exists, one is created and added.
 * Floor positions that still hold a wall info are removed, and positions outside the box are left
 * untouched.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.Wall.RawData
{
    public class WallInfoGenerator
    {
        public WallInfoGenerator()
        {

        }

        public void Generate(IWallInfoContainer wallInfoContainer, HashSet<Int32Vector2> floorFields, Int32RectArea wallBoundingBox)
        {
            foreach (var wallPosition in wallBoundingBox.AllPositionRC())
            {
                if (!floorFields.Contains(wallPosition))
                {
                    WallInfo wallInfo = wallInfoContainer.Get(wallPosition);
                    if (wallInfo != null)
                    {
                        // UpdateContacts changes the stored object in place, and Update is called
                        // only when some flag flipped, so unchanged walls raise no event.
                        bool needUpdate = UpdateContacts(wallInfo, wallPosition, floorFields);
                        if (needUpdate)
                        {
                            wallInfoContainer.Update(wallInfo);
                        }
                    }
                    else
                    {
                        wallInfo = CreateWallInfo(wallPosition, floorFields);
                        wallInfoContainer.Add(wallInfo);
                    }
                }
                else if (wallInfoContainer.Contains(wallPosition))
                {
                    wallInfoContainer.Remove(wallPosition);
                }
            }
        }

        /// <summary>
        /// Create a <see cref="WallInfo"/> at <paramref name="boardPosition"/> containing its contacts with floor fields given in <paramref name="floorFields"/>.
        /// </summary>
        protected WallInfo CreateWallInfo(Int32Vector2 boardPosition, HashSet<Int32Vector2> floorFields)
        {
            WallInfo wallInfo = new WallInfo(boardPosition);

            // The changed flag is ignored here because a new wall info is always added.
            UpdateContacts(wallInfo, boardPosition, floorFields);

            return wallInfo;
        }

        /// <summary>
        /// Updates contacts of wall info at <paramref name="boardPosition"/>. Returns if something has been updated. Floor fields are given in <paramref name="floorFields"/>.
        /// </summary>
        private bool UpdateContacts(WallInfo wallInfo, Int32Vector2 boardPosition, HashSet<Int32Vector2> floorFields)
        {
            bool[] contacts = wallInfo.Contacts;
            bool updated = false;

            for (byte i = 0; i < Int32Vector2.Directions.Length; i++)
            {
                Int32Vector2 direction = Int32Vector2.Directions[i];
                // Contact i is set when the neighbour in Directions[i] is a floor cell; for
                // example, a wall at (2,2) with floor at (2,3) gets the flag for direction (0,1).
                bool isContact = floorFields.Contains(boardPosition + direction);
                bool isAlreadyContact = contacts[i];
                if (isContact != isAlreadyContact)
                {
                    contacts[i] = isContact;
                    updated = true;
                }
            }

            return updated;
        }
    }
}
