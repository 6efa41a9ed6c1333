/*
 * Asset holding arrays of sound clips. Static properties return one clip at random per read
 * through the static singleton, which has to hold an instance before any read. Random.Range with
 * int bounds excludes the upper bound, so an array of three clips yields indices 0 to 2.
 */
using UnityEngine;

[CreateAssetMenu]
public class PlayerTable : ScriptableObject {

    public static PlayerTable singleton;

    public static AudioClip sfxHit {
        get {
            return singleton._sfxHit[Random.Range(0, singleton._sfxHit.Length)];
        }
    }

    public static AudioClip sfxHeart {
        get {
            return singleton._sfxHeart[Random.Range(0, singleton._sfxHeart.Length)];
        }
    }

    public static AudioClip sfxJump {
        get {
            return singleton._sfxJump[Random.Range(0, singleton._sfxJump.Length)];
        }
    }

    public static AudioClip sfxJumpLanding {
        get {
            return singleton._sfxJumpLanding[Random.Range(0, singleton._sfxJumpLanding.Length)];
        }
    }

    public static AudioClip sfxJumpWater {
        get {
            return singleton._sfxJumpWater[Random.Range(0, singleton._sfxJumpWater.Length)];

        }
    }

    public AudioClip[] _sfxHit, _sfxHeart, _sfxJump, _sfxJumpLanding, _sfxJumpWater;
}
