/*
 * Status that mirrors hp to the HUD hearts and counts coins and caps. Each 100 coins are traded
 * for one point of health, or for a heart pickup when health is full, and each cap is worth ten
 * coins.
 */
using UnityEngine;

public class StatusHud : Status, IAddHit
{
    /// <summary>
    /// Static, so the coin count is shared by every instance and kept when a new player object is
    /// created.
    /// </summary>
    static int numCoins = 0;
    [HideInInspector]
    public int numCaps = 0;
    
    [Header("References")]
    public HUD hud;

    public bool onAddHit(int n)
    {
        return addHit(n);
    }

    public override void changeHp()
    {
        if (hud)
        {
            hud.setHeart(hp);
        }
    }

    public void addCoin(int n)
    {
        numCoins += n;
        // Only one 100 is removed per call, so adding 250 at 0 leaves 150.
        if (numCoins >= 100)
        {
            numCoins -= 100;
            GameAssets.playSfx(PlayerTable.sfxHeart, 0.6f);
            if (!addHp(1))
            {
                AssetsTable.instantiateHeart(transform.position + Vector3.up*0.5f, null);
            }
        }
        hud.setCoin(numCoins);
    }

    public void addCap(int n)
    {
        addCoin(n * 10);
        numCaps += n;
        hud.setCaps(numCaps);
    }
}
