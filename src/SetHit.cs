/*
 * Deals dano hits, credited to pawn, to each collider with a GetHit that enters this trigger.
 */
using UnityEngine;

public class SetHit : MonoBehaviour {
    
    public Pawn pawn;
    public int dano = 1;

    private void OnTriggerEnter2D(Collider2D col) {
        GetHit getHit = col.GetComponent<GetHit>();
        if (getHit != null) {
            getHit.addHit(pawn, dano);
        }
    }
}
