/*
 * Callback contract for reacting to being hit and to dying.
 */
using UnityEngine;

public interface IStatus  {
	void onHit ();
	void onDie ();
}
