/*
 * Holds the shared sound clips and prefabs in one asset and exposes them through static accessors
 * and spawn helpers. Every static member reads through singleton, so singleton must be assigned
 * before any of them is called.
 */
using UnityEngine;

[CreateAssetMenu]
public class AssetsTable : ScriptableObject {

    public static AssetsTable singleton;

    [Header("Effects")]
    public AudioClip _sfxCoin;
    /// <summary>
    /// Arrow and bat sounds are arrays so that each request can pick a variant.
    /// </summary>
    public AudioClip[] _sfxArrow;
    public AudioClip[] _sfxBat;

    [Header("Prefabs")]
    public GameObject _prefCoin;
    public GameObject _prefHeart;
    public GameObject _prefCap;
    public GameObject _prefSplash;
    public SpriteRenderer _prefHit;

    #region SFX

    public static AudioClip sfxCoin {
        get { return singleton._sfxCoin; }
    }

    public static AudioClip sfxArrow {
        // The int overload of Random.Range excludes its upper bound, so with three clips this
        // returns index 0, 1 or 2.
        get { return singleton._sfxArrow[Random.Range(0, singleton._sfxArrow.Length)]; }
    }
    
    public static AudioClip sfxBat {
        get { return singleton._sfxBat[Random.Range(0, singleton._sfxBat.Length)]; }
    }

    #endregion //SFX

    #region INSTANTIATE

    /// <summary>
    /// Spawns num coins stacked at the same position and returns only the last one. If num is zero
    /// or negative, nothing is spawned and the result is null.
    /// </summary>
    public static GameObject instantiateCoin(Vector3 pos, Transform parent, int num) {
        GameObject obj = null;

        for (int i = 0; i < num; i++) {
            obj = Instantiate(singleton._prefCoin, pos, Quaternion.identity, parent);
        }

        return obj;
    }

    public static GameObject instantiateHeart(Vector3 pos, Transform parent) {
        return Instantiate(singleton._prefHeart, pos, Quaternion.identity, parent);
    }

    public static GameObject instantiateCap(Vector3 pos, Transform parent) {
        return Instantiate(singleton._prefCap, pos, Quaternion.identity, parent);
    }

    public static GameObject instantiateSplash(Vector3 pos, Transform parent) {
        return Instantiate(singleton._prefSplash, pos, Quaternion.identity, parent);
    }

    /// <summary>
    /// Returns the SpriteRenderer component so that callers can tint the hit effect, as
    /// Player.onHit does.
    /// </summary>
    public static SpriteRenderer instantiateHit(Vector3 pos, Transform parent) {
        return Instantiate(singleton._prefHit, pos, Quaternion.identity, parent);
    }

    #endregion //INSTANTIATE
}
