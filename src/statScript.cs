/*
 * Keeps per-match player statistics and switches the statistics camera, tutorial screen and mobile
 * input around them. Game over is spread to every client by RPC and then opens the statistics view
 * with the synced scores.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class statScript : Photon.MonoBehaviour
{
    public GameObject BackBtn;
    public GameObject stGameOver;
    public string nameAndLevel;
    public GameObject tutorialScreen;
    static bool ingameHelpDidShow = false;

    public struct playerStats
    {
        public int playerID;
        public string name;
        public int score;
        public int gold;
        public int fullFrag;
        public int frag;
    }

    /// <summary>
    /// Index 0 holds this player's stats; plusFrag copies thisPlayerStats into it.
    /// </summary>
    public playerStats[] everyPlayerStats;
    public playerStats thisPlayerStats;

    public vp_InputMobile vpfpims;
    public StatisticsView sv;

    //this way we can't open st before pressing gameover or sg.
    bool gameOverOn = false;

    public GameObject stCam;

    public Texture2D[] voiceChatTextures;
    public Renderer voiceChatButton;

    void Start()
    {
        if (DataHolder.isFirstRun && !ingameHelpDidShow)
        {
            ingameHelpDidShow = true;
        }

    }

    /// <summary>
    /// Raises both the lifetime frag count, saved to PlayerPrefs at once, and the per-match count.
    /// </summary>
    public void plusFrag()
    {
        thisPlayerStats.fullFrag++;
        PlayerPrefs.SetInt("fullFrag", thisPlayerStats.fullFrag);
        PlayerPrefs.Save();
        Debug.Log("Full frag: " + thisPlayerStats.fullFrag);

        thisPlayerStats.frag++;
        everyPlayerStats[0] = thisPlayerStats;
    }

    public void plusGold()
    {
    }

    public void statOff()
    {
        vpfpims.enabled = true;
        stCam.SetActive(false);
    }

    public void tutorialScreenOn()
    {
        this.tutorialScreen.SetActive(true);
        vpfpims.enabled = false;
    }

    public void tutorialScreenOff()
    {
        this.tutorialScreen.SetActive(false);
        vpfpims.enabled = true;
    }

    public void goToMenu()
    {
        Debug.Log("gotomenu");
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// The guard stops the echo: each receiver sets gameOverOn before rebroadcasting to others,
    /// whose repeat call then returns here, so the RPC stops after one round.
    /// </summary>
    [PunRPC]

    public void gameOver()
    {
        if (this.gameOverOn == true)
        {
            return;
        }
        this.gameOverOn = true;
        Destroy(this.BackBtn);
        this.statOn();
        this.photonView.RPC("gameOver", PhotonTargets.Others);
    }

    MainCountdownAndOtherNetworkStuff mcaons;

    /// <summary>
    /// Does nothing until the synced script holder with MainCountdownAndOtherNetworkStuff is found;
    /// when shown, mobile input is off and the game-over panel appears only after gameOver.
    /// </summary>
    public void statOn()
    {
        if (this.mcaons == null)
        {
            this.mcaons = GameObject.Find("syncedScriptHolder").GetComponent<MainCountdownAndOtherNetworkStuff>();
        }
        if (this.mcaons == null)
        {
            return;
        }

        this.vpfpims.enabled = false;

        Debug.Log("STATON");
        stCam.SetActive(true);
        this.stGameOver.SetActive(this.gameOverOn);
        this.sv.Init(ZALVITIAScoreSyncer.Instance.playerScores, this.gameOverOn);
    }

    public void ToggleVoiceChat()
    {
    }
}
