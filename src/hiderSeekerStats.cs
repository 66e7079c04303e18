/*
 * Keeps a static ten-row table of player ID and role for hide-and-seek and recounts hiders and
 * seekers periodically. Rows with ID -1 are free; role -1 means not yet assigned and 1 counts as a
 * seeker. Awake rebuilds the table and registers every other player. Photon connect and disconnect
 * callbacks add and free rows, and setPlayerCampouflageState writes roles.
 */
using UnityEngine;

public class hiderSeekerStats : MonoBehaviour {

	public static string whatAmI = string.Empty;
	public static string seekerCountdown = string.Empty;

	public static int numberOfHiders = -1;
	public static int numberOfSeekers = -1;
	public static int prevNumberOfHiders = -1;
	public static int prevNumberOfSeekers = -1;

	static int[][] hiderSeekerNumber;

	int recountTimer;

	private void Awake()
	{

		// Rebuilding the static table discards rows from any earlier instance.
		createArray();

	// otherPlayers leaves out the local player, so that ID gets no row here.
	foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
		{
			newPlayerID(p.ID);
		}

	}

	public static bool isHider(int id)
	{
		for (int i=0;i<hiderSeekerNumber.Length;i++)
		{
			if (hiderSeekerNumber[i][0] == id)
			{
				// Only role 0 counts as a hider here; an unknown ID returns false.
				return (hiderSeekerNumber[i][1] == 0);
			}
		}

		return false;

	}

	public static bool sameCast(int id, int id2)
	{
		// an id missing from the table keeps its own value and matches nobody
		int id1IsA = -2;
		// Matches when both IDs have the same role, for example both 1.
		int id2IsA = -3;
		for (int i = 0; i < hiderSeekerNumber.Length; i++)
		{
			if (hiderSeekerNumber[i][0] == id)
			{
				id1IsA = hiderSeekerNumber[i][1];
			}
			if (hiderSeekerNumber[i][0] == id2)
			{
				id2IsA = hiderSeekerNumber[i][1];
			}
		}

		return (id1IsA == id2IsA);

	}

	static void createArray()
	{
		hiderSeekerNumber = new int[10][];
		for (int i=0;i<hiderSeekerNumber.Length;i++)
		{
			hiderSeekerNumber[i] = new int[2];
			hiderSeekerNumber[i][0] = -1;

		}
	}
	public static void setPlayerCampouflageState(int playerID, playerScript.camouflageState state)
	{
		for (int i=0;i<hiderSeekerNumber.Length;i++)
		{
			if (hiderSeekerNumber[i][0] == playerID)
			{


				Debug.Log("iii2 " +i);
				// The camouflage state's enum value becomes the role; an unknown ID changes
				// nothing.
				hiderSeekerNumber[i][1] = (int)state;
				break;
			}
		}
	}


	void FixedUpdate()
	{
		if (recountTimer>0)
		{
			recountTimer--;
		}
		else
		{
		// The recount runs once every 51 fixed steps: 50 countdown steps and then the recount
		// step. The previous totals are kept for comparison first.
		recountTimer = 50;
		prevNumberOfSeekers = numberOfSeekers;
		prevNumberOfHiders = numberOfHiders;
		numberOfHiders = numberOfSeekers = 0;
	
		
			for (int i=0;i<hiderSeekerNumber.Length;i++)
		{
			if (hiderSeekerNumber[i][0] > -1)
			{
				if (hiderSeekerNumber[i][1] == -1)
				{
				}
				else if (hiderSeekerNumber[i][1] == 1)
				{
					numberOfSeekers++;
				}
				else
				{
					// Any assigned role other than 1 counts as a hider, which includes values
					// isHider would reject.
					numberOfHiders++;
				}
			}
		}
		}
		
	}

	public static void newPlayerID(int newPlayerID)
	{
		print("playerid=" + newPlayerID);
		for (int i=0;i<hiderSeekerNumber.Length;i++)
		{
			// Takes the first free row with role -1; when all ten rows are used, the ID is
			// ignored.
			if (hiderSeekerNumber[i][0] < 0)
			{

				Debug.Log("iii " +i);
				hiderSeekerNumber[i][0] = newPlayerID;
				hiderSeekerNumber[i][1] = -1;
				
				break;
			}
		}
	}

	public void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		newPlayerID(player.ID);
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		for (int i = 0; i < hiderSeekerNumber.Length; i++)
		{
			if (hiderSeekerNumber[i][0] == player.ID)
			{
				// Frees the row for reuse by newPlayerID.
				hiderSeekerNumber[i][0] = -1; hiderSeekerNumber[i][1] = -1;
				break;
			}
		}
	}
}
