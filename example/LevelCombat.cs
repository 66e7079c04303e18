// Level scenes (1..4), the combat part: the spawner's enemy, zombies in the arena, the player's
// collider (its CharacterController) and the project's layer matrix: pickups touch only the player,
// the local avatar (layer 30) nothing of the default layer.
using UnityEngine;

public static partial class Scenes
{
	public const int PickupLayer = 8, PlayerLayer = 9;

	static partial void LevelCombat(int index)
	{
		ScriptHolder.GetComponent<spawner>().enemyPrefab = Resources.Load<GameObject>("Enemy");
		Player.layer = PlayerLayer;
		BoxCollider body = Player.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(1, 2, 1);
		Player.AddComponent<Rigidbody>();
		Physics.IgnoreLayerCollision(PickupLayer, 0);
		Physics.IgnoreLayerCollision(PickupLayer, PickupLayer);
		Physics.IgnoreLayerCollision(0, 30);
		foreach (float x in new[] { -4f, 4f })
			Object.Instantiate(Resources.Load<GameObject>("Zombie"), new Vector3(x, 0, -x), Quaternion.identity);
	}
}
