/*
 * A collectible treasure tile: at Start it rolls a random sprite and Value and begins an endless
 * shake; stepping on it stops the shake, shows it fully lit, flies it to the coin display in 0.15
 * seconds and only then adds Value to the saved gold, refreshes the display, plays the sound and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;
public class GoldCoin : LevelObject
{
    [SerializeField] private AudioClip _goldCollectedSound = null;
    [SerializeField] private AffectedByLight affectedByLight = null;
    [SerializeField] private SpriteRenderer _spriteRenderer = null;
    [SerializeField] private Sprite _goldCoinSprite = null;
    [SerializeField] private Sprite _goldBarSprite = null;
    [SerializeField] private Sprite _goldSackSprite = null;
    [SerializeField] private Sprite _goldenRingSprite = null;
    [SerializeField] private Sprite _goldenChaliceSprite = null;
    [SerializeField] private Sprite _goldenCrownSprite = null;
    [SerializeField] private Sprite _diamondSprite = null;
    [SerializeField] private Sprite _goldenTurtleSprite = null;
    [SerializeField] private Sprite _goldenDuckbearSprite = null;

    public int Value = 1;

    public override void Init(TileBase tile)
    {
        base.Init(tile);
    }

    private void Start()
    {
        setSpriteAndValue();
        transform.DOShakePosition(2.5f, 1f, 10, 90, false, false).SetLoops(-1);
    }

    private void setSpriteAndValue()
    {
        // Range(0, 1000) yields 0 through 999, so the branches below cover every roll: 601 in 1000
        // give a coin worth 1, 250 a bar worth 5, 100 a sack worth 10, 10 a ring, 25 a chalice, 5
        // a crown, 4 a diamond, 3 a turtle and 2 the top prize worth 500.
        var random = UnityEngine.Random.Range(0, 1000);

        if (random <= 600)
        {
            _spriteRenderer.sprite = _goldCoinSprite;
            Value = 1;
        }
        else if (random <= 850)
        {
            _spriteRenderer.sprite = _goldBarSprite;
            Value = 5;
        }
        else if (random <= 950)
        {
            _spriteRenderer.sprite = _goldSackSprite;
            Value = 10;
        }
        else if (random <= 960)
        {
            // For example a roll of 955 fails the 950 check and lands here as a ring worth 20.
            _spriteRenderer.sprite = _goldenRingSprite;
            Value = 20;
        }
        else if (random <= 985)
        {
            _spriteRenderer.sprite = _goldenChaliceSprite;
            Value = 30;
        }
        else if (random <= 990)
        {
            _spriteRenderer.sprite = _goldenCrownSprite;
            Value = 40;
        }
        else if (random <= 994)
        {
            _spriteRenderer.sprite = _diamondSprite;
            Value = 50;
        }
        else if (random <= 997)
        {
            _spriteRenderer.sprite = _goldenTurtleSprite;
            Value = 100;
        }
        else if (random <= 999)
        {
            _spriteRenderer.sprite = _goldenDuckbearSprite;
            Value = 500;
        }
    }

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();
        Debug.Log("Gold coin found!");
        // Kills the looping shake first so it does not fight the move tween.
        transform.DOKill();
        affectedByLight.enabled = false;
        affectedByLight.SetAlpha(1);
        transform.DOMove(GoldCoinsDisplayer.Instance.transform.position, 0.15f).OnComplete(() =>
        {
            DataManager.Instance.GoldCoins += Value;
            GoldCoinsDisplayer.Instance.UpdateAmount();
            GoldCoinsDisplayer.Instance.Punch();
            SoundManager.Instance.Play(_goldCollectedSound, 0.25f);
            Destroy(this.gameObject);
        });
    }
}
