/*
 * Builds random grid levels as two TileType arrays, one for floor and one for objects, held in
 * shared static state. init sizes both arrays from the static Width and Height and clears the list
 * of dug cells, so each GetLobbyLevel or Next call replaces the previous level. The returned data
 * must be used before the next call. Next digs a main lane from a random start with a random walk,
 * digs branches from random dug cells, then places the player, torch and either spirits or candles
 * on dug cells. IsOk checks the most recent level for a player standing on a walkable tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomLevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Both arrays are indexed [x, y] and sized from Width and Height at construction, so those
    /// must be set first.
    /// </summary>
    public class RandomLevelData
    {
        public TileType[,] RegularTiles;
        public TileType[,] ObjectTiles;


        public RandomLevelData()
        {
            RegularTiles = new TileType[Width, Height];
            ObjectTiles = new TileType[Width, Height];
        }
    }

    public static int Width = 30;
    public static int Height = 30;

    private static RandomLevelData _levelData;
    /// <summary>
    /// Every dug cell appears once here, in digging order; the main lane's start comes first and
    /// its end is the last entry before branches are dug.
    /// </summary>
    private static List<Position> _levelPositions = new List<Position>();

    public static RandomLevelData GetLobbyLevel(int maxLevelNumber)
    {
        Width = 4;
        // For example, maxLevelNumber 25 gives 25 / 10 = 2 pairs of rows, so Height is 6.
        Height = 2 + 2 * (maxLevelNumber / 10);
        init();

        var playerPos = new Position(0, 0, 0);
        var torchPos = new Position(3, 0, 0);

        putInRegularTiles(new Position(0, 0, 0), TileType.WALKABLE);
        putInRegularTiles(new Position(1, 0, 0), TileType.WALKABLE);
        putInRegularTiles(new Position(2, 0, 0), TileType.WALKABLE);
        putInRegularTiles(new Position(3, 0, 0), TileType.WALKABLE);

        putInObjectTiles(playerPos, TileType.PLAYER);
        putInObjectTiles(torchPos, TileType.TORCH);

        // Each ten levels add two rows: row 1 + 2i has two floor cells with a lit candle at x = 1,
        // and row 2 + 2i is full width with a torch at x = 3. For example, i = 0 fills rows 1 and
        // 2.
        for (int i = 0; i < maxLevelNumber / 10; i++)
        {
            // left part
            putInRegularTiles(new Position(0, 1 + 2 * i, 0), TileType.WALKABLE);
            putInRegularTiles(new Position(1, 1 + 2 * i, 0), TileType.WALKABLE);
            putInObjectTiles(new Position(1, 1 + 2 * i, 0), TileType.LITTED_CANDLE);

            // right part
            for (int j = 0; j < 4; j++)
            {
                putInRegularTiles(new Position(j, 2 + 2 * i, 0), TileType.WALKABLE);
                if (j == 3)
                {
                    putInObjectTiles(new Position(j, 2 + 2 * i, 0), TileType.TORCH);
                }
            }
        }

        return _levelData;
    }

    public static RandomLevelData Next(int width, int height, int mainLaneLength, int maxBranches, int minBranchLength, int maxBranchLength, bool isEndLevel, int safetyCounterMax = 1000)
    {
        Width = width;
        Height = height;
        init();

        var playerPos = new Position(UnityEngine.Random.Range(0, Width), UnityEngine.Random.Range(0, Height), 0);
        dig(mainLaneLength, playerPos, safetyCounterMax);

        // Read before branches append cells, so the torch sits at the far end of the main lane.
        var torchPos = _levelPositions[_levelPositions.Count - 1];

        for (int i = 0; i < maxBranches; i++)
        {
            var randomMainLanePos = _levelPositions[UnityEngine.Random.Range(0, _levelPositions.Count)];
            // Unity's integer Random.Range excludes its upper bound, hence the + 1 that makes
            // maxBranchLength reachable; the branch start is already listed, so it is not added
            // again.
            dig(UnityEngine.Random.Range(minBranchLength, maxBranchLength + 1), randomMainLanePos, safetyCounterMax, isInsertFirstPosToDiggingPositions: false);
        }

        putInObjectTiles(playerPos, TileType.PLAYER);

        if (isEndLevel == false)
        {
            putInObjectTiles(torchPos, TileType.TORCH);
            // Draws cells from the whole grid until one has no object, so the runaway spirit can
            // land on a cell that was never dug.
            putRunawaySpiritInFreeObjectTile();
        }

        if (isEndLevel)
        {
            Position posForItem;
            // An end level gets six unlit candles, a spirit and a spirit end, each on a distinct
            // dug cell with no object.
            for (int i = 0; i < 6; i++)
            {
                posForItem = getFreeWalkableObjectPosition();
                _levelData.ObjectTiles[posForItem.X, posForItem.Y] = TileType.NOT_LITTED_CANDLE;
            }

            posForItem = getFreeWalkableObjectPosition();
            _levelData.ObjectTiles[posForItem.X, posForItem.Y] = TileType.SPIRIT;

            posForItem = getFreeWalkableObjectPosition();
            _levelData.ObjectTiles[posForItem.X, posForItem.Y] = TileType.SPIRIT_END;
        }
        else
        {
            // Makes maxBranches attempts; a drawn cell that already holds an object is skipped, so
            // fewer coins may appear.
            for (int i = 0; i < maxBranches; i++)
            {
                var randomLevelPos = _levelPositions[UnityEngine.Random.Range(0, _levelPositions.Count)];

                if (_levelData.ObjectTiles[randomLevelPos.X, randomLevelPos.Y] == TileType.NONE)
                {
                    _levelData.ObjectTiles[randomLevelPos.X, randomLevelPos.Y] = TileType.GOLD_COIN;
                }
            }
        }

        return _levelData;
    }

    private static Position getFreeWalkableObjectPosition()
    {
        while (true)
        {
            var pos = _levelPositions[UnityEngine.Random.Range(0, _levelPositions.Count)];

            if (_levelData.ObjectTiles[pos.X, pos.Y] == TileType.NONE)
            {
                return pos;
            }
        }
    }

    private static void putInRegularTiles(Position pos, TileType tileType)
    {
        _levelData.RegularTiles[pos.X, pos.Y] = tileType;
    }

    private static void putInObjectTiles(Position pos, TileType tileType)
    {
        _levelData.ObjectTiles[pos.X, pos.Y] = tileType;
    }

    private static void putRunawaySpiritInFreeObjectTile()
    {
        while (true)
        {
            int x = UnityEngine.Random.Range(0, Width);
            int y = UnityEngine.Random.Range(0, Height);

            if (_levelData.ObjectTiles[x, y] == TileType.NONE)
            {
                _levelData.ObjectTiles[x, y] = TileType.RUNAWAY_SPIRIT;
                break;
            }
        }
    }

    private static void dig(int length, Position startPos, int safetyCounterMax, bool isInsertFirstPosToDiggingPositions = true)
    {
        // safetyCounter counts every pass, including those with no legal neighbour, while length
        // drops only on a real step, so the loop ends after safetyCounterMax passes at most.
        int safetyCounter = 0;
        var fromPos = startPos;

        if (isInsertFirstPosToDiggingPositions)
        {
            _levelPositions.Add(fromPos);
            putInRegularTiles(fromPos, TileType.WALKABLE);
        }

        while (length > 0 && safetyCounter < safetyCounterMax)
        {
            safetyCounter++;
            var legalDigPositions = legalPositionsToDig(fromPos);
            if (legalDigPositions.Count <= 0)
            {
                continue;
            }

            length--;

            var pos = legalDigPositions[UnityEngine.Random.Range(0, legalDigPositions.Count)];
            fromPos = pos;
            _levelPositions.Add(fromPos);
            putInRegularTiles(fromPos, TileType.WALKABLE);
        }
    }

    private static List<Position> legalPositionsToDig(Position fromPosition)
    {
        var allowedPos = new List<Position>();

        if (isLegalPositionToDig(fromPosition.North))
        {
            allowedPos.Add(fromPosition.North);
        }

        if (isLegalPositionToDig(fromPosition.South))
        {
            allowedPos.Add(fromPosition.South);
        }

        if (isLegalPositionToDig(fromPosition.West))
        {
            allowedPos.Add(fromPosition.West);
        }

        if (isLegalPositionToDig(fromPosition.East))
        {
            allowedPos.Add(fromPosition.East);
        }

        return allowedPos;
    }

    private static bool isLegalPositionToDig(Position pos)
    {
        if (pos.IsOutsideArea)
        {
            return false;
        }

        if (_levelData.RegularTiles[pos.X, pos.Y] != TileType.NONE)
        {
            return false;
        }

        // This requirement keeps corridors from touching sideways: the candidate may have only one
        // dug neighbour. For example, a cell on the grid's left edge has three in-bounds
        // neighbours, and one is the dug cell it is reached from, so it has at most two free sides
        // and is never dug.
        if (!positionHas3DirectionsOfAir(pos))
        {
            return false;
        }

        return true;
    }

    private static bool positionHas3DirectionsOfAir(Position pos)
    {
        int freeRoads = 0;

        if (isFreeTile(pos.North))
        {
            freeRoads++;
        }

        if (isFreeTile(pos.South))
        {
            freeRoads++;
        }

        if (isFreeTile(pos.East))
        {
            freeRoads++;
        }

        if (isFreeTile(pos.West))
        {
            freeRoads++;
        }

        // Neighbours outside the area do not count as free, so exactly three free sides means four
        // in-bounds neighbours, only one of them dug.
        return freeRoads == 3;
    }

    private static bool isFreeTile(Position pos)
    {
        if (pos.IsOutsideArea)
        {
            return false;
        }

        return _levelData.RegularTiles[pos.X, pos.Y] == TileType.NONE;
    }

    private static void init()
    {
        // Fresh arrays are sized from the current Width and Height, which each caller sets just
        // before calling init.
        _levelData = new RandomLevelData();
        _levelPositions.Clear();

        for (int y = 0; y < Height; y++)
        {
            for (int x = 0; x < Width; x++)
            {
                _levelData.RegularTiles[x, y] = TileType.NONE;
                _levelData.ObjectTiles[x, y] = TileType.NONE;
            }
        }
    }

    public static bool IsOk()
    {
        for (int y = 0; y < Height; y++)
        {
            for (int x = 0; x < Width; x++)
            {
                // Scans the most recently generated level for a cell holding the player on a
                // walkable floor tile.
                if (_levelData.ObjectTiles[x, y] == TileType.PLAYER && _levelData.RegularTiles[x, y] == TileType.WALKABLE)
                {
                    return true;
                }
            }
        }
        Debug.LogError("WOOOOOOOOO, DAMN!");
        return false;
    }
}
