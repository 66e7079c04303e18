/*
 * Keeps up to ten player transforms in fixed slots and lets callers count them or fetch them by
 * position.
 */
using UnityEngine;

public class aiHelper : MonoBehaviour {
	public Transform[] players = new Transform[10];

	/// <summary>
	/// Fills the first empty slot; when all ten are taken, the new player is silently dropped.
	/// </summary>
	public void newPlayer( Transform t ) {
		for ( int i = 0; i < players.Length; i++ ) {
			if ( players[i] == null ) {
				players[i] = t;
				break;
			}
		}
	}

	/// <summary>
	/// A destroyed Unity object compares equal to null, so its slot is not counted.
	/// </summary>
	public int numberOfPlayers() {
		int tm = 0;
		for ( int i = 0; i < players.Length; i++ ) {
			if ( players[i] != null )
				tm++;
		}
		return tm;
	}

	/// <summary>
	/// n counts only filled slots: with slots [A, null, B], n = 1 returns B. An out-of-range n
	/// returns null.
	/// </summary>
	public Transform nthPlayer( int n ) {
		int tm = 0;
		for ( int i = 0; i < players.Length; i++ ) {
			if ( players[i] != null ) {
				if ( tm == n ) {
					return players[i];
				} else {
					tm++;
				}
			}
		}
		return null;
	}
}
