/*
 * Counts seconds with a repeating Timer. When the current element's length in TurnElementLengths
 * runs out, it advances to the next element, wrapping to 0 and adding one to turnNumber after the
 * last. It then tells the Player on MasterClient to broadcast Day or Night. It also updates the
 * countdown, turn and status GUIText and plays a tick or chime. Element 0 maps to Day and 1 to
 * Night; any other index starts no phase.
 */
using UnityEngine;

public class TurnSystem : MonoBehaviour {
    public int turnNumber;
    public enum CorrectTurnElements { Day = 0, Night = 1 }
    public CorrectTurnElements correctTurnTime;
    /// <summary>
    /// Starts true to match the Day text that Start displays.
    /// </summary>
    private bool day = true;
    public int gameTime;
    public int currentTurnElement;
    public int[] TurnElementLengths;
    GameObject timerText;
    GameObject turnText;
    GameObject statusText;
    private AudioSource clockTickSource;
    public AudioClip clockTick;
    public AudioClip clockChime;

    void Start () {
        // Timer first fires after one second, so the text lookups below have finished before it
        // runs.
        InvokeRepeating("Timer", 1, 1);
        timerText = GameObject.Find("Timer").transform.FindChild("Time").gameObject;
        turnText = GameObject.Find("Timer").transform.FindChild("Turn").gameObject;
        statusText = GameObject.Find("Timer").transform.FindChild("Status").gameObject;

        clockTickSource = gameObject.AddComponent<AudioSource>();
        clockTickSource.clip = clockTick;

        UpdateTurnText();
    }
    
    void Update () {
    }

    void BeginDayPhase() {
        GameObject.Find("MasterClient").GetComponent<Player>().CallTurnUpdate("Day");
        day = true;
    }

    void BeginNightPhase() {
        GameObject.Find("MasterClient").GetComponent<Player>().CallTurnUpdate("Night");
        day = false;
    }

    /// <summary>
    /// For example, with lengths [60,30]: at gameTime 50 the display shows 10 and ticks, and at 60
    /// it shows 0 and chimes. The index then moves to 1, night begins, and gameTime resets.
    /// </summary>
    void Timer() {
        gameTime++;

        timerText.GetComponent<GUIText>().text = (TurnElementLengths[currentTurnElement] - gameTime).ToString();

        if(TurnElementLengths[currentTurnElement] - gameTime == 0) {
            clockTickSource.PlayOneShot(clockChime);
        }
        else if(TurnElementLengths[currentTurnElement] - gameTime <= 10) {
            clockTickSource.PlayOneShot(clockTick);
        }

        if(gameTime >= TurnElementLengths[currentTurnElement]) {
            currentTurnElement += 1;
            // Past the last element the index wraps to 0, so each new turn begins with Day.
            if(currentTurnElement > TurnElementLengths.Length - 1) {
                currentTurnElement = 0;
                turnNumber += 1;
            }

            switch(currentTurnElement) {
                case (int)CorrectTurnElements.Day: {
                        correctTurnTime = CorrectTurnElements.Day;
                        BeginDayPhase();
                        // Runs after BeginDayPhase because UpdateTurnText reads the day flag set
                        // there.
                        UpdateTurnText();
                        break;
                    }
                case (int)CorrectTurnElements.Night: {
                        correctTurnTime = CorrectTurnElements.Night;
                        BeginNightPhase();
                        UpdateTurnText();
                        break;
                    }
            }
            // Reset after the switch so the next element counts from zero.
            gameTime = 0;
        }
    }

    void UpdateTurnText() {
        if(day) {
            // turnNumber starts at 0, so adding 1 makes the first turn read Day 1.
            turnText.GetComponent<GUIText>().text = "Day " + (turnNumber + 1);
            statusText.GetComponent<GUIText>().text = "Meet with Players";
        }
        else {
            turnText.GetComponent<GUIText>().text = "Night " + (turnNumber + 1);
            // The night status depends on the role of the Player on MasterClient.
            if(GameObject.Find("MasterClient").GetComponent<Player>().playerType == Player.PlayerType.Betrayer) {
                statusText.GetComponent<GUIText>().text = "Set Traps";
            }
            else {
                statusText.GetComponent<GUIText>().text = "Search for Clues";
            }
        }
    }
}
