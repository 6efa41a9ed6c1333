/*
 * Health component: hp starts at maxHp in Start, addHit removes health and addHp restores it, both
 * clamped to 0..maxHp and followed by the overridable changeHp. After a hit, isVulnerable stays
 * false for tInvulnerable seconds. Reaching zero marks the object dead and calls onDie on
 * callback, otherwise onHit, so callback must implement IStatus.
 */
using UnityEngine;
using UnityEngine.Events;

public class Status : MonoBehaviour, IAddHit
{
    [HideInInspector]
    public bool vulnerable = true;
    public int maxHp = 3;
    [HideInInspector]
    public int hp;
    public float tInvulnerable = 1;

    [Header("References")]
    public SpriteRenderer render;
    public Behaviour callback;
    float tHit;
    bool alive = true;

    public bool isVulnerable
    {
        // With tInvulnerable = 1 and a hit at time 5, further hits are refused until just after 6.
        get { return vulnerable && Time.time > tHit + tInvulnerable; }
    }
    public bool isAlive
    {
        get { return alive; }
    }

    void Start()
    {
        hp = maxHp;
        changeHp();
    }

    public bool onAddHit(int n)
    {
        return addHit(n);
    }

    public virtual void changeHp()
    {
    }

    public bool addHit(int n)
    {
        // Zero or negative amounts are rejected, so addHit cannot heal.
        if (!alive || !isVulnerable || hp <= 0 || n <= 0)
        {
            return false;
        }
        tHit = Time.time;
        // hp 2 taking 5 clamps to 0 rather than -3.
        hp = Mathf.Clamp(hp - n, 0, maxHp);
        changeHp();
        if (hp <= 0)
        {
            alive = false;
            (callback as IStatus).onDie();
        }
        else
        {
            (callback as IStatus).onHit();
        }
        return true;
    }

    /// <summary>
    /// Returns false when dead or already full, so the caller can react; StatusHud drops a heart
    /// pickup in that case.
    /// </summary>
    public bool addHp(int n)
    {
        if (!alive || hp >= maxHp || n <= 0)
        {
            return false;
        }
        hp = Mathf.Clamp(hp + n, 0, maxHp);
        changeHp();
        return true;
    }
}
