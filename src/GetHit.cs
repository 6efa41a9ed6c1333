/*
 * Forwards a hit of n to callback, read as IAddHit, and returns its answer.
 */
using UnityEngine;

public class GetHit : MonoBehaviour {

    public Behaviour callback;
    
    public bool addHit(Pawn pawn, int n) {
        return (callback as IAddHit).onAddHit(n);
    }
}
