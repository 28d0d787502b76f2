/*
 * Describes an inclusive rectangle of integer board cells by its bottom-left and top-right
 * corners. It offers bounds, sizes, containment, cell enumeration in two orders, and conversion of
 * each bound through BW.BoardPositionToWorldPosition into a RectArea.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard
{

    public struct Int32RectArea
    {
        public readonly Int32Vector2 TopRight;
        public readonly Int32Vector2 BottomLeft;

        /// <summary>
        /// Arguments come in the order xMin, xMax, yMin, yMax, not as x/y pairs.
        /// </summary>
        public Int32RectArea(int xMin, int xMax, int yMin, int yMax)
        {
            TopRight = new Int32Vector2(xMax, yMax);
            BottomLeft = new Int32Vector2(xMin, yMin);
        }

        public int XMin
        {
            get { return BottomLeft.X; }
        }


        public int XMax
        {
            get { return TopRight.X; }
        }


        public int YMin
        {
            get { return BottomLeft.Y; }
        }


        public int YMax
        {
            get { return TopRight.Y; }
        }

        public int Width
        {
            // Bounds are inclusive, so the count adds one: xMin 2 and xMax 4 give Width 3.
            get { return XMax - XMin + 1; }
        }

        public int Height
        {
            get { return YMax - YMin + 1; }
        }

        public bool Overlaps(Int32Vector2 position)
        {
            return position.X >= XMin && position.X <= XMax && position.Y >= YMin && position.Y <= YMax;
        }

        /// <summary>
        /// Goes row by row: cells 0..1 by 0..1 yield (0,0), (1,0), (0,1), (1,1). AllPositionCR goes
        /// column by column, giving (0,0), (0,1), (1,0), (1,1). A min above its max yields nothing.
        /// </summary>
        public IEnumerable<Int32Vector2> AllPositionRC()
        {
            for (int y = YMin; y <= YMax; y++)
                for (int x = XMin; x <= XMax; x++)
                    yield return new Int32Vector2(x, y);
        }

        public IEnumerable<Int32Vector2> AllPositionCR()
        {
            for (int x = XMin; x <= XMax; x++)
                for (int y = YMin; y <= YMax; y++)
                    yield return new Int32Vector2(x, y);
        }

        public static RectArea ToRectArea(Int32RectArea int32RectArea)
        {
            return new RectArea(BW.BoardPositionToWorldPosition(int32RectArea.XMin),
                                BW.BoardPositionToWorldPosition(int32RectArea.XMax),
                                BW.BoardPositionToWorldPosition(int32RectArea.YMin),
                                BW.BoardPositionToWorldPosition(int32RectArea.YMax));
        }
    }
}
