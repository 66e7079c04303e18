/*
 * Menu screen for setting up and creating a Photon room. When the screen opens, it finds the
 * NetworkMenu and picks the game mode from the current lobby's name. The mode toggles change the
 * mode and ask NetworkMenu to join the matching lobby. A horizontal carousel of maps scrolls one
 * cell per button press by tweening its anchored X position. A UI raycast at the "CompareMiddle"
 * marker then picks the map under it as currentMap. OpenCreateGame packs the entered name, that
 * map's mapID and the mode into RoomOptions, so Start's geometry and a successful raycast must
 * come before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ORUI;
using DG.Tweening;
using ExitGames.Client.Photon;

public class CreateGameViewController : ORUIViewController<CreateGameViewController>
{
    private GameModes _currentGameMode;
    public Text playersOnlineLabel;

    public GameModes CurrentGameMode { get { return _currentGameMode; } set { _currentGameMode = value; } }
    public void OpenInventory()
    {
        InventoryViewController.Instance.PresentViewController();
    }

    protected override void OnViewControllerOpened()
    {
        base.OnViewControllerOpened();

        // The toggle handlers below call into this reference, so the view must have opened before
        // any toggle fires.
        network = GameObject.Find("Menu").GetComponent<NetworkMenu>();
        print("@OnViewControllerOpened current lobby name : " + PhotonNetwork.lobby.Name);

        // Any lobby name other than these two, including an unknown one, falls through to Zombies.
        if(PhotonNetwork.lobby.Name == "Free-For-All Lobby")
        {
            CurrentGameMode = GameModes.DeathMatch;
        }
        else if (PhotonNetwork.lobby.Name == "Team DeathMatch Lobby")
        {
            CurrentGameMode = GameModes.TeamDeathMatch;
        }
        else
        {
            CurrentGameMode = GameModes.Zombies;
        }
    }

    NetworkMenu network;
    /// <summary>
    /// Only a true state acts; a false call (toggle switched off) leaves the mode and lobby
    /// unchanged.
    /// </summary>
    public void SetGameDeathMatch(bool toggleState)
    {
        if (toggleState)
        {
            CurrentGameMode = GameModes.DeathMatch;
			network.JoinDMLobby();
        }
        
    }

    public void SetGameTeamDeathMatch(bool toggleState)
    {
        if (toggleState)
        {
            CurrentGameMode = GameModes.TeamDeathMatch;
			network.JoinTDMLobby();
        }
    }

    public void SetGameZombies(bool toggleState)
    {
        if (toggleState)
        {
            CurrentGameMode = GameModes.Zombies;
			network.JoinDefLobby ();
        }
    }

    public GridLayoutGroup mapContainer;
    public GameObject nextBtn;
    public GameObject previousBtn;

    public InputField inputField;
    public MapListElement[] mapList;

    private float xOffset;
    private RectTransform mapTransform;

    private float startAnchoredPos;
    private int childCount;

    public void SetInputName(string input)
    {
        // The cleaned string is written back into the field, so what the player sees matches the
        // room name that is sent.
        inputName = Extensions.RemoveSpecialCharacters(input);
        print("input " + inputName);
        inputField.text = inputName;
    }

    void Start()
    {
        float cellXSize = mapContainer.cellSize.x;
        float spacing = mapContainer.spacing.x;
        // One scroll step equals cell width plus spacing; for example, a 300 cell with 20 spacing
        // gives a step of 320.
        xOffset = cellXSize + spacing;

        mapTransform = mapContainer.GetComponent<RectTransform>();
        startAnchoredPos = mapTransform.anchoredPosition.x;

        // childCount counts every child of the grid, and it sets how far Next may scroll.
        childCount = mapContainer.transform.childCount;
        compareMiddle = GameObject.FindGameObjectWithTag("CompareMiddle");

        print("childcountstart" + childCount);
        print("startAnchoredPos" + startAnchoredPos);
        print("xOffset" + xOffset);
        print("nextButtonCheck" + ((startAnchoredPos - (childCount - 1) * xOffset) + 30));
        print("compareMiddle.transform.position.x: " + compareMiddle.transform.position.x);

    }

    MapListElement currentMap;
    GameObject compareMiddle;
    bool isFirstRaycastCalled = false;

    /// <summary>
    /// updateTimer holds the next refresh time, so the online count updates at most every
    /// updateFreq (5) seconds.
    /// </summary>
    float updateTimer = 0;
    float updateFreq = 5f;

    string inputName;
    int mapID;
    void Update()
    {
        if(updateTimer < Time.time)
        {
            updateTimer = Time.time + updateFreq;
            playersOnlineLabel.text = "Players Online: " + PhotonNetwork.countOfPlayers;
        }

        NextBtn_SetActiveCheck();
        PreviousBtn_SetActiveCheck();

        // The raycast is retried every frame until one hits a "mapBtn", which guarantees
        // currentMap gets set at least once.
        if (!isFirstRaycastCalled)
        {
            RaycastMapListElement();
        }
    }

    public void OpenShop()
    {
        StoreViewController.Instance.PresentViewController();
    }

    public void OpenFindGameViewController()
    {
        FindGameViewController.Instance.PresentViewController();
    }

    public void OpenCreateGame()
    {
        if (!string.IsNullOrEmpty(inputName))
        {
            RoomOptions rm = new RoomOptions();
            rm.MaxPlayers = 6;
            rm.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
            // This reads currentMap, which only a successful RaycastMapListElement assigns.
            rm.CustomRoomProperties.Add("mapID", currentMap.mapID);
            rm.CustomRoomProperties.Add("gmod", (int)CurrentGameMode);
            // Rooms in any other mode are listed and joinable; Zombies rooms are created hidden
            // and closed.
            if (CurrentGameMode != GameModes.Zombies)
            {
                print("Setting room open");
                rm.IsVisible = true;
                rm.IsOpen = true;
            }
            else
            {
                print("Setting room closed");
                rm.IsVisible = false;
                rm.IsOpen = false;
            }

            // These two keys are exposed in lobby room listings, so clients browsing rooms can
            // read map and mode without joining.
            rm.CustomRoomPropertiesForLobby = new string[] { "mapID", "gmod" };

            // On a false return the view stays open and no loading message appears.
            if (PhotonNetwork.CreateRoom(inputName, rm, null))
            {
                CloseViewController(false);
                NetworkMessageViewController.Instance.PresentViewController("LOADING...", false);
                Debug.Log("Created Room in " + PhotonNetwork.lobby.Name + " lobby ");
            }
        }

        else
        {
            ORAlertViewController.Instance.PresentAlertView("Enter Game Name first!");
        }
    }

    public void NextBtn()
    {
        // The current map shrinks first; when the scroll tween finishes, the raycast picks the new
        // centred map and grows it back to 1.
        currentMap.transform.DOScale(0.8f, 0.1f);
        mapTransform.DOAnchorPosX(mapTransform.anchoredPosition.x - xOffset, 0.1f).SetEase(Ease.OutQuint).OnComplete(RaycastMapListElement);
    }

    public void PressedQuickPlay()
    {
        NetworkMessageViewController.Instance.PresentViewController("LOADING...", false);
        // Attempt to join a random room
        PhotonNetwork.JoinRandomRoom();
    }

    public void PreviousBtn()
    {
        currentMap.transform.DOScale(0.8f, 0.1f);
        mapTransform.DOAnchorPosX(mapTransform.anchoredPosition.x + xOffset, 0.1f).SetEase(Ease.OutQuint).OnComplete(RaycastMapListElement);
    }

    private void NextBtn_SetActiveCheck()
    {
        // With start 0, five children and a step of 320, the limit is -1280 + 30 = -1250, so Next
        // hides once the last slot (-1280) is reached.
        if(mapTransform.anchoredPosition.x < (startAnchoredPos - (childCount - 1) * xOffset + 30))
        {
            nextBtn.SetActive(false);
        }
        else
        {
            nextBtn.SetActive(true);
        }
    }

    private void PreviousBtn_SetActiveCheck()
    {
        // The 30-unit margin hides Previous while the carousel sits at or near its first slot.
        if(mapTransform.anchoredPosition.x > (startAnchoredPos - 30f))
        {
            previousBtn.SetActive(false);
        }
        else
        {
            previousBtn.SetActive(true);
        }
    }

    private void RaycastMapListElement()
    {
        print("RaycastMapListElement");
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        print("pointerData added");
        // The marker's transform position is used directly as the pointer's screen position.
        pointerData.position = compareMiddle.transform.position;
        print("pointerData position changed");
        List<RaycastResult> results = new List<RaycastResult>();
        print("new List added");
        EventSystem.current.RaycastAll(pointerData, results);

        if (results.Count > 0)
        {
            print("results.Count > 0");
            // Every "mapBtn" hit is scaled up, and if several are hit, the last one in the results
            // becomes currentMap.
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i].gameObject.tag == "mapBtn")
                {
                    print("results elem: " + results[i].gameObject.name);
                    currentMap = results[i].gameObject.GetComponent<MapListElement>();
                    print("currentMap: " + currentMap.name);
                    currentMap.transform.DOScale(1f, 0.3f).SetEase(Ease.InOutBack);
                    isFirstRaycastCalled = true;
                }
            }
        }
    }
}
