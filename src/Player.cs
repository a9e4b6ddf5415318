/*
 * Runs one networked player: camera and music setup for the owning client, the day/night cycle
 * driven by the UpdateTurnInformation RPC, click-to-move within range at night, and RPCs that copy
 * trap, note and player-list changes to other clients. turnTime gates movement and trapping, and
 * canTrap allows one trap per night. lastPos carries the night position across each day, with
 * BeginDayPhase saving it and BeginNightPhase restoring it. RPCs identify scene objects by name
 * through GameObject.Find, so a name shared by several objects resolves to whichever match Find
 * returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Player : Photon.MonoBehaviour {
    public bool myTurn = false;
    public int moveRange;
    public List<GameObject> inRangeTiles = new List<GameObject>();
    public bool isDead = false;
    public GameObject tileSystemPrefab;
    public GameObject tileSystem;
    public PhotonView myPhotonView;

    public enum PlayerType { Betrayer, Innocent};
    public enum TurnElements { Day = 0, Night = 1};
    public LayerMask tileLayer;

    public int priority;
    public GameObject playerGameObject;
    public string playerName = "Player";
    public PlayerType playerType = PlayerType.Innocent;

    public List<string> playerSpawnPositions = new List<string>();
    public int myPlayerCount = 1;
    public List<string> playerRoles = new List<string>();
    public string mySpawnPos;
    public TurnElements turnTime;
    private bool moving = false;
    public Vector3 lastPos;
    public List<GameObject> listOfPlayers;
    public float yOffset;
    private Vector3 goalPos;
    private Vector3 startPos;
    public float smoothingSpeed;

    public Color dayColor;
    public Color nightColor;

    public float dayIntensity;
    public float nightIntensity;

    public GameObject dayAnnouncement;
    private GameObject dayObj;
    public GameObject nightAnnouncement;
    private GameObject nightObj;

    private AudioSource daySource;
    private AudioSource nightSource;
    public AudioClip mansionDay;
    public AudioClip mansionNight;

    public float audioVolume;
    public float fadeSpeed;

    private bool nightMusic;
    private bool dayMusic;

    private bool canTrap;

    /// <summary>
    /// Enables the child camera only on the client that owns this view, so each client renders
    /// through its own player. Two looping AudioSources are added here, and only the owner plays
    /// them; Update then crossfades their volumes.
    /// </summary>
    private void Awake() {

        myPhotonView = GetComponent<PhotonView>();

        if(photonView.isMine) {
            transform.Find("Camera").gameObject.GetComponent<Camera>().enabled = true;
        }
        else if(!photonView.isMine) {
            transform.Find("Camera").gameObject.GetComponent<Camera>().enabled = false;
        }

        daySource = gameObject.AddComponent<AudioSource>();
        daySource.loop = true;
        daySource.clip = mansionDay;
        if(photonView.isMine) {
            daySource.Play();
        }
        nightSource = gameObject.AddComponent<AudioSource>();
        nightSource.loop = true;
        nightSource.clip = mansionNight;
        if(photonView.isMine) {
            nightSource.Play();
        }
    }
    
    /// <summary>
    /// goalPos is seeded with the current position so the night-time MoveTowards stays put until a
    /// tile is clicked. lastPos is seeded so the first night starts from here.
    /// </summary>
    void Start () {
        goalPos = transform.position;
        lastPos = transform.position;

        dayObj = (GameObject)Instantiate(dayAnnouncement, dayAnnouncement.transform.position, Quaternion.identity);
        nightObj = (GameObject)Instantiate(nightAnnouncement, nightAnnouncement.transform.position, Quaternion.identity);

        dayObj.SetActive(true);
        nightObj.SetActive(false);

        // Starting with dayMusic set makes Update fade the day track in.
        dayMusic = true;
    }
    
    /// <summary>
    /// At night a click on a tile from inRangeTiles sets a new goal. GetTileObject returns null
    /// when nothing tagged Tile is hit, and that null is not in the list, so the click is ignored.
    /// </summary>
    void Update () {
        if(turnTime == TurnElements.Night) {
            if(Input.GetKeyDown(KeyCode.Mouse0)) {
                Debug.Log ("Mouse Down");
                GameObject clickedTile = GetTileObject();
                if(inRangeTiles.Contains(clickedTile)) {
                    startPos = transform.position;
                    // The goal is raised by yOffset so the player stands on the tile rather than
                    // inside it.
                    goalPos = new Vector3(clickedTile.transform.position.x, clickedTile.transform.position.y + yOffset, clickedTile.transform.position.z);
                }
            }
            // step is the distance moved this frame. For example, a smoothingSpeed of 5 with a
            // deltaTime of 0.02 gives 0.1 units, and MoveTowards never passes goalPos.
            float step = smoothingSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, goalPos, step);
        }

        // Volumes change by fadeSpeed each frame, not each second. For example, with a fadeSpeed
        // of 0.01 and an audioVolume of 0.5, the incoming track needs about 50 frames to reach
        // full level.
        if(nightMusic) {
            if(nightSource.volume < audioVolume) {
                nightSource.volume += fadeSpeed;
            }
            if(daySource.volume > 0) {
                daySource.volume -= fadeSpeed;
            }
        }

        if(dayMusic) {
            if(daySource.volume < audioVolume) {
                daySource.volume += fadeSpeed;
            }
            if(nightSource.volume > 0) {
                nightSource.volume -= fadeSpeed;
            }
        }

        // Runs every frame in both phases, not only at night.
        CastForHighlighting();
    }

    /// <summary>
    /// Returns the player to the saved night position and sets canTrap again, which allows one new
    /// trap this night. It then marks reachable tiles and switches the camera colour, sun, music
    /// and announcement to night.
    /// </summary>
    void BeginNightPhase() {
        transform.position = lastPos;

        canTrap = true;

        // Must run after the position is restored, because the overlap sphere is centred on
        // transform.position.
        inRangeTiles = CheckRangeOfTiles();

        UpdateTileInformation (inRangeTiles, true);

        transform.Find("Camera").gameObject.GetComponent<Camera>().backgroundColor = nightColor;

        GameObject.Find("Sun").GetComponent<Light>().intensity = nightIntensity;
        nightMusic = true;
        dayMusic = false;

        nightObj.SetActive(true);
        dayObj.SetActive(false);
        // The turn number comes from the TurnSystem on the object named GameManager(Clone).
        nightObj.GetComponent<Announcements>().UpdateTextureForTurnNumber(GameObject.Find("GameManager(Clone)").GetComponent<TurnSystem>().turnNumber);
    }

    /// <summary>
    /// Clears the highlight on the tiles marked at nightfall. The list is not recomputed, so
    /// exactly those tiles are reset.
    /// </summary>
    void BeginDayPhase() {
        UpdateTileInformation(inRangeTiles, false);

        transform.Find("Camera").gameObject.GetComponent<Camera>().backgroundColor = dayColor;

        GameObject.Find("Sun").GetComponent<Light>().intensity = dayIntensity;
        nightMusic = false;
        dayMusic = true;

        // Saved before the teleport, so the next night resumes where the player stopped rather
        // than at the spawn point.
        lastPos = transform.position;
        Vector3 spawnPos = GameObject.Find(mySpawnPos).transform.position;
        // Moves the player to the spawn marker named by mySpawnPos, raised by yOffset.
        transform.position = new Vector3(spawnPos.x, spawnPos.y + yOffset, spawnPos.z);
        nightObj.SetActive(false);
        dayObj.SetActive(true);
        dayObj.GetComponent<Announcements>().UpdateTextureForTurnNumber(GameObject.Find("GameManager(Clone)").GetComponent<TurnSystem>().turnNumber);
    }

    /// <summary>
    /// Each InRange assignment goes through the TileClass setter, which also swaps the tile
    /// material.
    /// </summary>
    public void UpdateTileInformation(List<GameObject> inRangeTiles, bool status) {
        foreach(GameObject tile in inRangeTiles) {
            tile.GetComponent<TileClass>().InRange = status;
        }
    }

    public void CallGameLogic() {
        // Buffered, so clients that join later also receive it. It is routed via the server, so
        // every client, the sender included, runs it in server order.
        myPhotonView.RPC ("BeginGameLogic", PhotonTargets.AllBufferedViaServer);
    }

    public void CallTurnUpdate(string correctTurnTime) {
        // Not buffered, so clients that join later do not receive earlier phase changes.
        myPhotonView.RPC ("UpdateTurnInformation", PhotonTargets.All, correctTurnTime);
    }

    [RPC]
    public void BeginGameLogic() {

    }

    [RPC]
    public void UpdateTurnInformation(string correctTurnTime)
    {
        // Only "Day" and "Night" match, which are the strings TurnSystem sends; any other value
        // does nothing. turnTime is assigned after the phase method, so during BeginDayPhase or
        // BeginNightPhase it still holds the previous phase.
        switch(correctTurnTime) {
            case "Day": {
                    BeginDayPhase();
                    GameObject.Find("ChatSceneScripts").GetComponent<TimeToggleScript>().BeginDayChat();
                    turnTime = TurnElements.Day;
                    break;
                }
            case "Night": {
                    BeginNightPhase();
                    GameObject.Find("ChatSceneScripts").GetComponent<TimeToggleScript>().BeginNightChat();
                    turnTime = TurnElements.Night;
                    break;
                }
        }
    }

    /// <summary>
    /// Casts up to 1000 units from this player's camera through the mouse position. Only the first
    /// collider hit counts, so an untagged collider in front of a tile yields null.
    /// </summary>
    GameObject GetTileObject() {
        GameObject tile = null;

        Camera mySceneCam = transform.FindChild("Camera").GetComponent<Camera>();
        
        RaycastHit hit;
        Ray ray = mySceneCam.ScreenPointToRay(Input.mousePosition);
        if(Physics.Raycast(ray, out hit, 1000)) {
            if(hit.collider.tag == "Tile") {
                tile = hit.transform.gameObject;
            }
        }
        return tile;
    }

    /// <summary>
    /// Uses the same ray as GetTileObject and calls Hover on a Searchable object every frame the
    /// pointer rests on it.
    /// </summary>
    void CastForHighlighting() {
        Camera mySceneCam = transform.FindChild("Camera").GetComponent<Camera>();

        
        RaycastHit hit;
        Ray ray = mySceneCam.ScreenPointToRay(Input.mousePosition);
        if(Physics.Raycast(ray, out hit, 1000)) {
            if(hit.collider.tag == "Searchable") {
                //Search Object
                hit.transform.gameObject.GetComponent<CSHighlighterController>().Hover();
                
            }
        }
    }

    void SetTrapHighlight(GameObject interactable) {
        interactable.transform.gameObject.GetComponent<CSHighlighterController>().SetOn();
    }

    void StopTrapHighlight(GameObject interactable) {
        interactable.transform.gameObject.GetComponent<CSHighlighterController>().SetOff();
    }

    /// <summary>
    /// A tile counts when its collider on tileLayer touches a sphere of radius moveRange around the
    /// player. For example, a moveRange of 3 selects any tile collider within 3 units.
    /// </summary>
    List<GameObject> CheckRangeOfTiles() {
        List<GameObject> returnList = new List<GameObject>();

        Collider[] tileColliders = Physics.OverlapSphere(transform.position, moveRange, tileLayer);
        foreach(Collider tileCollider in tileColliders) {
            returnList.Add(tileCollider.transform.gameObject);
        }

        return returnList;
    }

    /// <summary>
    /// Uses the first remaining spawn name and hands the position to NetworkCharacter through
    /// positionToSet and setPosition instead of moving the transform. If the list is empty, the
    /// index throws ArgumentOutOfRangeException.
    /// </summary>
    [RPC]
    public void SpawnPlayer() {
        mySpawnPos = playerSpawnPositions[0];
        GetComponent<NetworkCharacter>().positionToSet = GameObject.Find(playerSpawnPositions[0]).transform.position;
        GetComponent<NetworkCharacter>().setPosition = true;
    }

    [RPC]
    public void RemoveLowestSpawnPosition(int numberOfPlayers) {
        for(int i = 0; i < numberOfPlayers; i++) {
            playerSpawnPositions.RemoveAt(0);
        }
    }
    

    public void CallRemoveNoteFromObject(GameObject interactable) {
        string idString = interactable.name;

        // OthersBuffered means the calling client does not run this RPC, while clients that join
        // later still receive it.
        myPhotonView.RPC ("RemoveNoteFromObjects", PhotonTargets.OthersBuffered, idString);
    }

    #region private RPC functions
    [RPC]
    public void RemoveNoteFromObjects(string idString) {
        GameObject noteObject = null;
        Transform note = GameObject.Find(idString).transform.FindChild("Note");
        if(note != null)
        {
            noteObject = note.gameObject;
        }

        Destroy(noteObject);
    }
    #endregion

    /// <summary>
    /// Works only outside the day and while canTrap is set. It highlights the object locally,
    /// broadcasts the trap by name, and clears canTrap until BeginNightPhase sets it again.
    /// </summary>
    public void SetTrapObject(GameObject interactable) {
        if(turnTime != TurnElements.Day && canTrap) {
            SetTrapHighlight(interactable);
            string idString = interactable.name;
        
            myPhotonView.RPC ("SetTrapObjects", PhotonTargets.AllBuffered, idString);
            canTrap = false;
        }
    }

    /// <summary>
    /// Leaves canTrap unchanged, so removing a trap does not allow a second one in the same night.
    /// </summary>
    public void RemoveTrapObject(GameObject interactable) {
        if(turnTime != TurnElements.Day) {
            StopTrapHighlight(interactable);
            string idString = interactable.name;

            myPhotonView.RPC ("RemoveTrapObjects", PhotonTargets.AllBuffered, idString);
        }
    }

    #region private RPC functions
    [RPC]
    public void SetTrapObjects(string idString) {
        if(GameObject.Find(idString) != null) {
            GameObject.Find(idString).transform.gameObject.GetComponent<Interactable>().isTrap = true;
            // trappedTurn takes the turnNumber of this client's TurnSystem at the moment the RPC
            // runs.
            GameObject.Find(idString).transform.gameObject.GetComponent<Interactable>().trappedTurn = GameObject.Find("GameManager(Clone)").GetComponent<TurnSystem>().turnNumber;
        }
    }

    [RPC]
    public void RemoveTrapObjects(string idString) {
        if(GameObject.Find(idString) != null) {
            GameObject.Find(idString).transform.gameObject.GetComponent<Interactable>().isTrap = false;
        }
    }
    #endregion

    #region Add Players to Lists
    /// <summary>
    /// Buffered by object name so clients that join later rebuild the same list.
    /// </summary>
    public void UpdatePlayerList(GameObject _player) {
        string idString = _player.name;

        myPhotonView.RPC ("UpdatePlayerListOnClients", PhotonTargets.AllBuffered, idString);
    }

    #region private RPC functions
    [RPC]
    public void UpdatePlayerListOnClients(string idString) {
        if(GameObject.Find(idString) != null) {
            listOfPlayers.Add(GameObject.Find(idString).transform.gameObject);
        }
    }
    #endregion
    #endregion
}
