/// <summary>
/// What a generated level puts in a cell; InfinityLevel turns each into its tile.
/// </summary>
public enum TileType
{
    NONE,
    WALKABLE,
    PLAYER,
    TORCH,
    LITTED_CANDLE,
    NOT_LITTED_CANDLE,
    GEYSER_ON,
    GEYSER_OFF,
    ICE,
    WALL,
    RUNAWAY_SPIRIT,
    GOLD_COIN,
    SPIRIT,
    SPIRIT_END
}
