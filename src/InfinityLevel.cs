/*
 * Builds a randomly generated level into the scene when it loads. Awake reads the current
 * Present's level from DataManager, derives generator sizes from it, and repeats generation until
 * RandomLevelGenerator.IsOk passes. It then writes each cell's regular and object tile into the
 * two tilemaps at (x, -y). Torch cells also spawn level-jump torches, up to a budget set by the
 * best level reached, and every torch after the first gets a gold cost and a caption.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = UnityEngine.Random;

public class InfinityLevel : MonoBehaviour
{
    [SerializeField] private GameObject _levelTorchPrefab;
    [SerializeField] private GameObject _goldCostCaptionPrefab;
    
    [SerializeField] private Tilemap _tilemap;
    [SerializeField] private Tilemap _objectsMap;
    [SerializeField] private TileBase _playerTile;
    [SerializeField] private TileBase _walkableTile;
    [SerializeField] private TileBase _littedCandleTile;
    [SerializeField] private TileBase _geyserOnTile;
    [SerializeField] private TileBase _geyserOffTile;
    [SerializeField] private TileBase _iceTile;
    [SerializeField] private TileBase _wallTile;
    [SerializeField] private TileBase _runawaySpirit;
    [SerializeField] private TileBase _goldCoinTile;
    [SerializeField] private TileBase _spiritTile;
    [SerializeField] private TileBase _spiritEndTile;
    [SerializeField] private TileBase _notLittedCandle;

    /// <summary>
    /// Counts the torches placed so far; it sets each torch's target level and cost, and zero marks
    /// the first torch, which has no cost.
    /// </summary>
    private int _torchCounter;
    /// <summary>
    /// Torch budget is 1 plus the best level divided by 10, so best level 25 allows 3 torches;
    /// TORCH cells beyond it get no torch object.
    /// </summary>
    private int _numberOfTorchesAllowedInLobby;
    
    private void Awake()
    {
        // Outside Present1 this reads Present2's level; the cap below stops the sizes from growing
        // past PRESENT_MAX_LEVEL_FACTOR.
        var infinityLevel = LevelManager.IsInPresent1 ? DataManager.Instance.Present1Level : DataManager.Instance.Present2Level;

        if (infinityLevel >= DataManager.PRESENT_MAX_LEVEL_FACTOR)
            infinityLevel = DataManager.PRESENT_MAX_LEVEL_FACTOR;

        // For infinityLevel 5: size 15, mainLaneLength 25, minBranchLength 2 by integer division,
        // maxBranchLength 50.
        var size = 10 + infinityLevel;
        var mainLaneLength = 20 + infinityLevel;
        var maxBranches = infinityLevel;
        var minBranchLength = mainLaneLength / 10;
        var maxBranchLength = mainLaneLength * 2;

        // Compares the stored level itself, not the capped infinityLevel.
        var isLastLevel = LevelManager.IsInPresent1 && DataManager.Instance.Present1Level == DataManager.PRESENT_1_LEVELS_AMOUNT ||
                          LevelManager.IsInPresent2 && DataManager.Instance.Present2Level == DataManager.PRESENT_2_LEVELS_AMOUNT;

        // Level 1 of either Present takes the fixed layout from GetLobbyLevel and keeps the light
        // permanently on.
        var isFirstLobbyLevel = LevelManager.IsInPresent1 && DataManager.Instance.Present1Level == 1 ||
                                LevelManager.IsInPresent2 && DataManager.Instance.Present2Level == 1;

        
        // Stays 0 when neither Present flag is set.
        var levelsAmount = 0;
        if (LevelManager.IsInPresent1)
            levelsAmount = DataManager.PRESENT_1_LEVELS_AMOUNT;
            
        if (LevelManager.IsInPresent2)
            levelsAmount = DataManager.PRESENT_2_LEVELS_AMOUNT;

        _numberOfTorchesAllowedInLobby = LevelManager.IsInPresent1 ? 1 + DataManager.Instance.Present1BestLevel / 10 : 1 + DataManager.Instance.Present2BestLevel / 10;

        if (isFirstLobbyLevel)
            GameLight.Instance.StayAlwaysOn();
        
        RandomLevelGenerator.RandomLevelData genResult;

        // Success is reported through the static IsOk rather than the result, so the loop reruns
        // generation until it passes; the lobby branch is checked the same way.
        do
        {
            genResult = isFirstLobbyLevel
                ? RandomLevelGenerator.GetLobbyLevel(levelsAmount)
                : RandomLevelGenerator.Next(size, size, mainLaneLength, maxBranches, minBranchLength, maxBranchLength, isLastLevel, 1000);
        } while (!RandomLevelGenerator.IsOk());
        
        // The bounds come from the generator's static Width and Height, which describe its latest
        // run; row y goes downward to tilemap row -y.
        for (int y = 0; y < RandomLevelGenerator.Height; ++y)
        {
            for (int x = 0; x < RandomLevelGenerator.Width; ++x)
            {
                var type = genResult.RegularTiles[x, y];
                var objectType = genResult.ObjectTiles[x, y];
                
                // Each placed torch uses one unit of the budget. TORCH has no case in
                // GetTileBaseByType, so the torch object is all that marks such a cell.
                if (objectType == TileType.TORCH && _numberOfTorchesAllowedInLobby > 0)
                {
                    _numberOfTorchesAllowedInLobby--;
                    putLevelTorch(x, -y);
                }
                
                var tileBase = GetTileBaseByType(type);
                var objectBase = GetTileBaseByType(objectType);

                // Types that map to null are skipped rather than set.
                if (tileBase != null)
                    _tilemap.SetTile(new Vector3Int(x, -y, 0), tileBase);

                if (objectBase != null)
                    _objectsMap.SetTile(new Vector3Int(x, -y, 0), objectBase);
            }
        }
    }

    /// <summary>
    /// Spawns one level-jump torch under the objects map at cell (posX, posY) and sets its target
    /// level. Every torch after the first also gets a gold cost and a pulsing caption. Calls must
    /// come in placement order, because _torchCounter drives the level, the cost and whether a
    /// caption appears.
    /// </summary>
    private void putLevelTorch(int posX, int posY)
    {
        var torch = Instantiate(_levelTorchPrefab);

        torch.transform.parent = _objectsMap.transform;

        var torchScript = torch.GetComponent<LevelTorch>();

        var presentLevelName = LevelManager.IsInPresent1 ? "Present1" : "Present2";
        var nextLevel = LevelManager.IsInPresent1 ? DataManager.Instance.Present1Level + 1 : DataManager.Instance.Present2Level + 1;
        // With current level 7, torch 0 targets 8, torch 1 targets 8 + 10 - 2 = 16, and torch 2
        // targets 8 + 20 - 2 = 26.
        torchScript.SetParams(LevelManager.GameMode.Custom, nextLevel + _torchCounter * 10 - (_torchCounter != 0 ? 2 : 0), presentLevelName); // -2 для того, чтобы левелы на факелах не повторялись
        
        // The cell position is shifted by 1.5 units down and left and then used as a local
        // position under the objects map.
        torch.transform.localPosition = _tilemap.CellToWorld(new Vector3Int(posX, posY, 0)) - new Vector3(1.5f, 1.5f);

        if (_torchCounter != 0)
        {
            // Torch 1 costs 50 gold and torch 2 costs 100.
            torchScript.GoldCost = _torchCounter * 10 * 5; // 10 это потому что прибавляется сразу 10 уровней, а 5 - коэффициент, который подходит к синку
            
            // Created at a world offset of (13, 1) from the torch and then parented to it; the
            // yoyo scale loop repeats without end.
            var caption = Instantiate(_goldCostCaptionPrefab, torch.transform.position + new Vector3(13, 1), Quaternion.identity);
            caption.transform.parent = torch.transform;
            caption.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
            var captionScript = caption.GetComponent<GoldCostToJumpLevelCaption>();
            // The caption's Level is the counter times 10 (10 for torch 1), not the target level
            // set on the torch above.
            captionScript.Level = _torchCounter * 10; // 10 это потому что прибавляется сразу 10 уровней
            captionScript.Cost = torchScript.GoldCost;
        }
        
        _torchCounter++;
    }

    /// <summary>
    /// Maps a generator tile type to its serialized tile asset; types without a case, TORCH among
    /// them, return null, and the caller skips those cells.
    /// </summary>
    [CanBeNull]
    private TileBase GetTileBaseByType(TileType tileType)
    {
        switch (tileType)
        {
            case TileType.WALKABLE:
                return _walkableTile;
            case TileType.PLAYER:
                return _playerTile;
            case TileType.LITTED_CANDLE:
                return _littedCandleTile;
            case TileType.GEYSER_ON:
                return _geyserOnTile;
            case TileType.GEYSER_OFF:
                return _geyserOffTile;
            case TileType.ICE:
                return _iceTile;
            case TileType.WALL:
                return _wallTile;
            case TileType.RUNAWAY_SPIRIT:
                return _runawaySpirit;
            case TileType.GOLD_COIN:
                return _goldCoinTile;
            case TileType.SPIRIT:
                return _spiritTile;
            case TileType.SPIRIT_END:
                return _spiritEndTile;
            case TileType.NOT_LITTED_CANDLE:
                return _notLittedCandle;
            default:
                return null;
        }
    }
}
