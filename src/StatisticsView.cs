/*
 * Rebuilds every row on each Init. Row order follows the Hashtable's enumeration, not the scores.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scoreboard: one row "name  frags  gold" per ZALVITIAScoreSyncer.PlayerScoreStats.
/// </summary>
public class StatisticsView : MonoBehaviour {
	public Text      labelPrefab;
	public Transform content;

	public void Init( Hashtable scores, bool gameOver ) {
		foreach ( Transform child in content ) {
			// Destroy waits until the frame ends, so old rows are still children while the new
			// ones are added.
			Destroy( child.gameObject );
		}
		foreach ( ZALVITIAScoreSyncer.PlayerScoreStats stats in scores.Values ) {
			Text row = Instantiate( labelPrefab );
			row.transform.SetParent( content, false );
			row.text = stats.name + "  " + stats.frag + "  " + stats.gold;
		}
	}
}
