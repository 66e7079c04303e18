// Level scenes (1..4), the combat part: the spawner's enemy, zombies in the arena, the player's
// collider (its CharacterController) and the project's layer matrix: pickups touch only the player,
// the local avatar (layer 30) nothing of the default layer.
using System.Linq;
using System.Reflection;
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

	// For the host's `send PATH METHOD NUMBER...`: a [PunRPC] method of that name on the object
	// is called through its PhotonView, as a message from the network, the numbers taking the
	// method's parameter types. False when there is none (then it is a SendMessage).
	public static bool SendRpc(GameObject go, string method, string[] numbers)
	{
		MethodInfo m = go.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(x => x.Name == method && x.IsDefined(typeof(PunRPC), true) && x.GetParameters().Length == numbers.Length);
		PhotonView view = go.GetComponent<PhotonView>();
		if (m == null || view == null) return false;
		view.RPC(method, PhotonTargets.All, m.GetParameters().Select((p, i) => System.Convert.ChangeType(float.Parse(numbers[i]), p.ParameterType)).ToArray());
		return true;
	}
}
