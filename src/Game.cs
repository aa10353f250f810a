using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;



/// <summary>
/// Drives one playthrough: shows events, applies choice effects to the power bars, advances the
/// date and records endings reached.
/// </summary>
public class Game : Common
{

    #region Singleton

    public static Game Instance;

    /// <summary>
    /// Keeps only the first instance; a later copy destroys itself before it can overwrite
    /// Instance.
    /// </summary>
    void Awake()
	{
        if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
	}

    #endregion Singleton

    #region Events

    public enum GameState
    {
        PLAYING,
        PAUSED ,
        GAMEOVER
    }

    public delegate void CurrentGameState(GameState newState);
    public static event CurrentGameState OnCurrentGameStateChanged;

    #endregion Events

    #region Interface Elements
    [Header("Date Interface References")]
    [SerializeField]
    private Text monthsText;
    [SerializeField]
    private Text currentMonthAndYearText;
    [SerializeField]
    private Text initialMonthAndYearText;

    [Header("Main Interface References")]
    [SerializeField]
    private Image[] powers;
    [SerializeField]
    private Animator powersAnimator;
    [SerializeField]
    private Text eventQuestion;
    [SerializeField]
    private EventCard animatedEventCard;
    [SerializeField]
    private GameObject eventInfoButton;
    [SerializeField]
    private GameObject explanatoryText;
    [SerializeField]
    private Text leftChoice;
    [SerializeField]
    private Text rightChoice;
    [SerializeField]
    private Image divergenceIndicator;
    [SerializeField]
    private Image alignmentIndicator;
    [SerializeField]
    private Text alignmentText;
    [SerializeField]
    private GameObject pauseButton;

    [Header("Other")]
    [SerializeField]
    private GameObject pauseMenu;
    [SerializeField]
    private GameObject tutorialScreen;
    [SerializeField]
    private GameObject gameOver;
    [SerializeField]
    private Text endingsSeen;
    [SerializeField]
    private GameObject errorScreen;
    [SerializeField]
    private Text errorMessage;

    #endregion
    /// <summary>
    /// Keyed by event id, with 'l' or 'r' for the side chosen. Add throws on a duplicate id, so an
    /// event must never be recorded twice.
    /// </summary>
    private Dictionary<int, char> completedEventsAndChoices = new Dictionary<int, char>();
    private int monthsInPower;
    /// <summary>
    /// Placeholder date; Start replaces it with the collection's initial month and year once the
    /// save loads.
    /// </summary>
    private int currentMonth = 12;
    private int currentYear = 1653;

    // For events
    private Event currentEvent;
    private List<Event> currentYearEvents = new List<Event>();
    private List<Event> randomEvents = new List<Event>();

    private bool didGameLoadSuccessfully = true;
    private bool isParliamentAssembled;
    private bool isGamePaused;
    private int gameEndings;
    /// <summary>
    /// The choice buttons' text doubles as state: these two values mark that an outcome is already
    /// showing, so the next press continues or ends instead of choosing.
    /// </summary>
    private const string CONTINUE_TEXT = "Continue";
    private const string END_TEXT = "End";


    /// <summary>
    /// A failed load reaches ShowError and clears didGameLoadSuccessfully, which skips CheckSave and
    /// loading the events, as there are none to check the save against.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Make sure parliament button doesn't work until it's unlocked
        powers[3].gameObject.GetComponentInParent<EventTrigger>().enabled = false;

        // Load in events if save file wasn't corrupted
        if (didGameLoadSuccessfully == true)
        {
            CheckSave();

            //Load Date and info of the initial event
            currentYear = eventCollection.initialYear;
            currentMonth = eventCollection.initialMonth;
            currentYearEvents = eventCollection.GetAllEventsForYear(currentYear);
            randomEvents = eventCollection.GetAllRandomEvents();
            DisplayEvent(eventCollection.FindEvent(eventCollection.initialEvent));
            DisplayDate();
            // Captured right after the first DisplayDate so it holds the starting date; while that
            // text is active, Update ignores input.
            initialMonthAndYearText.text = currentMonthAndYearText.text;
            gameEndings = eventCollection.GetNumberOfEndings();

            // If first time playing, show game tutorial. Otherwise show normal game
            choices.SetActive(saveGame.gameFTUEDone);
            pauseButton.SetActive(saveGame.gameFTUEDone);
            tutorialScreen.SetActive(!saveGame.gameFTUEDone);
        }
    }

    void Update()
    {

        // Keyboard input is ignored while the card animation or the starting date overlay is on
        // screen, so a key press cannot land in the middle of a transition.
        if (animatedEventCard.gameObject.activeSelf == false && initialMonthAndYearText.gameObject.activeSelf == false)
        {
            // Pressing left or right triggers the responses
            if (choices.activeSelf && Input.GetButtonDown("Horizontal"))
            {
                // GetButtonDown fires on either direction, so the axis sign picks the side;
                // negative is left.
                if (Input.GetAxis("Horizontal") < 0)
                {
                    MakeChoiceAboutEvent(true);
                }
                else
                {
                    MakeChoiceAboutEvent(false);
                }
            }

            // Pause Game
            if (Input.GetButtonDown("Pause"))
            {
                PauseGame();
            }

            // Toggle event details popup
            if (pauseMenu.activeSelf == false && Input.GetButtonDown("Information"))
            {
                ShowEventInfo();
            }
        }
    }

    // Makes the choice
    public void MakeChoiceAboutEvent(bool isLeftChoice)
    {
        eventSystem.SetSelectedGameObject(null);

        // Ignores presses until the previous card animation ends, so one event cannot be answered
        // twice.
        if (animatedEventCard.gameObject.activeSelf == true)
        {
            return;
        }

        Audio.Instance.PlaySFX(0, true);

        // Get what choice was made
        Choice currentChoice = isLeftChoice ? currentEvent.leftChoice : currentEvent.rightChoice;

        // First press on an event: apply its effects. A second press, once the buttons read
        // Continue or End, goes to the else branch.
        if (leftChoice.text != CONTINUE_TEXT && leftChoice.text != END_TEXT)
        {
            // A choice with no outcome text moves straight to the next month in this same call.
            bool isDateChange = string.IsNullOrEmpty(currentChoice.choiceOutcomeText) == true;

            // Only display an outcome if there is one.
            if (isDateChange == false)
            {
                animator.SetInteger("State", 2);

                // Show outcome
                mainEventCard.eventOutcome.text = currentChoice.choiceOutcomeText;

                // Update interface based on if the choice will take the game to an ending or not
                if (currentChoice.isChoiceGameEnding == false)
                {
                    leftChoice.text = CONTINUE_TEXT;
                    rightChoice.text = CONTINUE_TEXT;
                }
                else
                {
                    leftChoice.text = END_TEXT;
                    rightChoice.text = END_TEXT;
                }
            }

            // Show divergence
            if (currentEvent.year != 0)
            {
                divergenceIndicator.color = currentChoice.isChoiceHistorical == true ? Color.gray : Color.white;
                alignmentIndicator.color = currentChoice.isChoiceHistorical == false ? Color.gray : Color.white;
                alignmentText.gameObject.SetActive(true);
                alignmentText.text = currentChoice.isChoiceHistorical == true ? "History followed" : "History altered";
            }
            // Assemble Parliament
            if (currentChoice.assembleParliament == true && isParliamentAssembled == false)
            {
                // Parliament always starts at half strength each time it is assembled.
                powers[3].fillAmount = 0.5f;
                // Allow Parliament button to work
                powers[3].gameObject.GetComponentInParent<EventTrigger>().enabled = true;
                powersAnimator.SetBool("Show", true);
                isParliamentAssembled = true;
            }

            // Dissolve Parliament
            if (currentChoice.dissolveParliament == true && isParliamentAssembled == true)
            {
                powersAnimator.SetBool("Show", false);

                // Make Parliament button not work until it is reassembled
                powers[3].gameObject.GetComponentInParent<EventTrigger>().enabled = false;
                isParliamentAssembled = false;
            }

            // Change power influences
            powers[0].fillAmount += currentChoice.faithAffect;
            powers[1].fillAmount += currentChoice.populaceAffect;
            powers[2].fillAmount += currentChoice.militaryAffect;
            // Parliament's effect is skipped while it is dissolved, and the bar keeps its last
            // value.
            if (isParliamentAssembled == true)
            {
                powers[3].fillAmount += currentChoice.parliamentAffect;
            }

            // Keep track of events and choices made so that future events can refer to this in their prerequisites
            if (randomEvents.Contains(currentEvent) == false)
            {
                completedEventsAndChoices.Add(currentEvent.id, isLeftChoice == true ? 'l' : 'r');
            }

            // Increase date if no outcome present
            if (isDateChange == true)
            {
                ContinueGame(isLeftChoice);
            }
        }
        else
        {
            // Continue if the player has pressed the continue button. Player can always continue if the choice didn't have an outcome.
            if (leftChoice.text == CONTINUE_TEXT || string.IsNullOrEmpty(currentChoice.choiceOutcomeText))
            {
                ContinueGame(isLeftChoice);
            }
            // End the game if the player is ending the game
            else
            {
                gameOver.SetActive(true);
                choices.SetActive(false);
                pauseButton.SetActive(false);
                // endingsSeen keeps each ending id once, so the "Seen X/Y" count holds distinct
                // endings.
                if (saveGame.endingsSeen.Contains(currentEvent.id) == false)
                {
                    saveGame.endingsSeen.Add(currentEvent.id);
                }
                SaveToFile(saveGame, (Application.dataPath + "/Save.data"));
                endingsSeen.text = "Seen " + saveGame.endingsSeen.Count + "/" + gameEndings + " outcomes.";
                StartCoroutine(AnimateEventCard(isLeftChoice));
                Audio.Instance.PlaySFX(1, false);
                OnCurrentGameStateChanged?.Invoke(GameState.GAMEOVER);
            }
        }
    }

    // Changes the date
    public void ContinueGame(bool left)
    {
        // The animation copies the card before DisplayEvent below replaces it, so the outgoing
        // card is the one animated.
        StartCoroutine(AnimateEventCard(left));
        Audio.Instance.PlaySFX(1, false);
        UpdateDate();
        animator.SetInteger("State", 0);

        // Check that no powers are at climax at this point
        for (int i = 0; i < powers.Length; i++)
        {
            // The first bar at or below 0.01 or at 1 ends the game; the lower bound absorbs float
            // error near zero. Bars are checked in index order, so the lowest index wins ties.
            if (powers[i].fillAmount <= 0.01f || powers[i].fillAmount >= 1f)
            {
                powers[i].color = Color.magenta;
                DisplayEvent(eventCollection.FindPowerImbalanceEnding(i, powers[i].fillAmount <= 0.01f));
                return;
            }
        }

        // No power imbalances. We will now try to find the next event
        Event nextEvent = FindNextEvent();

        // No event qualifies, so the game cannot go on
        if (nextEvent == null)
        {
            ShowError("No event can follow. Please check the event data file.");
            return;
        }

        DisplayEvent(nextEvent);
    }

    /// <summary>
    /// Toggles pause. Ignored during the card animation so it cannot interrupt the transition, and
    /// on the game over and error screens.
    /// </summary>
    public void PauseGame()
    {
        # region Prevent game from being paused at applicable times

        // Don't pause the game if the animated event card is showing
        if (animatedEventCard.gameObject.activeSelf == true)
        {
            return;
        }

        // Don't pause the game once it has ended or failed to load
        if (gameOver.activeSelf == true || errorScreen.activeSelf == true)
        {
            return;
        }
        # endregion Prevent game from being paused at applicable times

        Audio.Instance.PlaySFX(0, true);

        // Hide explanatory text
        if (explanatoryText.activeSelf == true)
        {
            explanatoryText.SetActive(false);
        }

        // Toggle visibility of pause menu
        pauseMenu.SetActive(!this.isGamePaused);

        // Toggle visibility of choice buttons
        if (animator.GetInteger("State") != 1)
        {
            // Uses the value before the flip below: buttons show when unpausing and hide when
            // pausing.
            choices.SetActive(this.isGamePaused);
        }

        // Change paused state
        this.isGamePaused = !this.isGamePaused;
        OnCurrentGameStateChanged?.Invoke(this.isGamePaused ? GameState.PAUSED : GameState.PLAYING);

        // When you change game paused state, the EventSystem remembers what button you had previously highlighted. 
        // I want the game to highlight nothing when the state changes, so I do this.
        eventSystem.SetSelectedGameObject(null);
    }

    // Animates an event card that translates and scales, creating the illusion that the card being clicked gets clicked and takes the player to the next event.
    IEnumerator AnimateEventCard(bool left)
    {
        // Copy the currently displayed event card's data and the elements I want to animate
        animatedEventCard.Copy(mainEventCard);

        // Activate the animated card
        animatedEventCard.gameObject.SetActive(true);

        // Play the animation (2 graphs exist, one for each choice). Wait a moment and then stop playing.
        animatedEventCard.animator.SetInteger("State", left == true ? 1 : 2);
        // This delay must cover the animation clip; the card's active flag gates input for the
        // whole time.
        yield return new WaitForSeconds(0.8f);
        animatedEventCard.animator.SetInteger("State", 0);
        animatedEventCard.gameObject.SetActive(false);
        divergenceIndicator.color = Color.gray;
        alignmentIndicator.color = Color.gray;
        alignmentText.gameObject.SetActive(false);
    }

    /**
	 * Callback after loading the game finishes with an error!
	 * 
	 * We want to display an error message.
	 * 
	 * errorMessageText	string the error message to display on screen
	 * 
	 * Returns None
	 */
    protected override void ShowError(string errorMessageText)
    {
        errorScreen.SetActive(true);
        choices.SetActive(false);
        pauseButton.SetActive(false);
        didGameLoadSuccessfully = false;
        errorMessage.text = errorMessageText;
    }

    // Moves date forward by a month, and shifts the year if it is over
    public void UpdateDate()
    {
        // Counts every month advanced, and the label switches between singular and plural at
        // exactly 1.
        monthsInPower++;
        currentMonth++;

        // Increase the year
        if (currentMonth > 12)
        {
            currentMonth = 1;
            currentYear++;

            // Get all the events associated with this year
            currentYearEvents = eventCollection.GetAllEventsForYear(currentYear);
        }

        // Update the date UI
        DisplayDate();
    }

    // Changes on screen display of the date
    private void DisplayDate()
    {
        // Updates number of Months in Power
        monthsText.text = monthsInPower + (monthsInPower != 1 ? " months in power" : " month in power");

        // Converts from int to month String and sets current date display.
        currentMonthAndYearText.text = ConvertMonth(currentMonth);
        // ConvertMonth's text must end with its own separator, since the year is appended
        // directly.
        currentMonthAndYearText.text += currentYear;
    }

    // Updates current event currently on screen
    private void DisplayEvent(Event thisEvent)
    {
        // Cleared first so a character card with the override set shows no leftover name or
        // detail.
        eventName.text = "";
        eventDetail.text = "";

        // Clear outcome
        mainEventCard.eventOutcome.text = "";

        // Update character aspect of card
        if (characterCollection.FindCharacter(thisEvent.eventCharacterId) != null)
        {
            DisplayCharacter(characterCollection.FindCharacter(thisEvent.eventCharacterId));
            mainEventCard.displayedCharacter.SetActive(true);
            mainEventCard.eventHalfShadow.SetActive(true);
        }
        // If no character is found, show the real event instead
        else
        {
            eventName.text = thisEvent.name;
            eventDetail.text = thisEvent.details;
            mainEventCard.displayedCharacter.SetActive(false);
            mainEventCard.eventHalfShadow.SetActive(false);
        }

        // Show event details even on a character card if appropriate
        if (thisEvent.overrideEventDataWithCharacterData == false)
        {
            eventName.text = thisEvent.name;
            eventDetail.text = thisEvent.details;
        }

        // Displays informative text if there is any
        if (string.IsNullOrEmpty(thisEvent.information) == false)
        {
            mainEventCard.eventOutcome.text = thisEvent.information;
        }

        // Hides the event info button if there is no info.
        if (mainEventCard.eventOutcome.text == "" && eventInfoButton.activeSelf == true)
        {
            eventInfoButton.SetActive(false);
        }
        else if (mainEventCard.eventOutcome.text != "" && eventInfoButton.activeSelf == false)
        {
            eventInfoButton.SetActive(true);
        }

        // Display the rest of the event data
        eventQuestion.text = thisEvent.question;
        leftChoice.text = thisEvent.leftChoice.choiceText;
        rightChoice.text = thisEvent.rightChoice.choiceText;
        // background indexes eventBackgrounds directly and must be within its length.
        mainEventCard.eventBackground.sprite = this.eventBackgrounds[thisEvent.background];
        mainEventCard.eventBackground.color = thisEvent.backgroundColour.ConvertTo();

        // Keep track on what event is being displayed
        currentEvent = thisEvent;
    }

    
    /// <summary>
    /// Order of preference: an unplayed event for this exact month, then any unplayed month-0 event
    /// of the year, then a random event. Returns null when none qualifies.
    /// </summary>
    public Event FindNextEvent()
    {
            // Check to see if there is any event this year with the same month. Ones with month 0 are just historical events.
            for (int i = 0; i < currentYearEvents.Count; i++)
            {
                if (currentYearEvents[i].month == currentMonth && completedEventsAndChoices.ContainsKey(currentYearEvents[i].id) == false
                    && currentYearEvents[i].PrerequisitesMet(completedEventsAndChoices) == true)
                {
                    return currentYearEvents[i];
                }
            }

            // Check for random events in this year that can happen any time this year assuming the prerequisites have been met
            for (int i = 0; i < currentYearEvents.Count; i++)
            {
                if (currentYearEvents[i].month == 0 && completedEventsAndChoices.ContainsKey(currentYearEvents[i].id) == false
                    && currentYearEvents[i].PrerequisitesMet(completedEventsAndChoices) == true)
                {
                    return currentYearEvents[i];

                }
            }

            // Now check for a random event outside of the year that will get triggered only if the prerequisites have been met.
            // Null when there are no random events; the loop below is then skipped.
            Event randomEvent = randomEvents.Count > 0 ? randomEvents[UnityEngine.Random.Range(0, randomEvents.Count)] : null;

            // Keep track of which random events have been looked at
            List<Event> lookedAtRandomEvents  = new List<Event>();

            // Go until no random events left. If we run out of random events, then we are in an impossible situation to proceed.
            while (lookedAtRandomEvents.Count < randomEvents.Count)
            {
                // Check prerequisites
                if (currentEvent != randomEvent && lookedAtRandomEvents.Contains(randomEvent) == false
                    && randomEvent.PrerequisitesMet(completedEventsAndChoices) == true)
                {
                    // Return the event if found
                    return randomEvent;
                }
                // Check what events I have looked at
                else
                {
                   // Keeps track of looked at events to make sure I don't use the same event twice
                    if (lookedAtRandomEvents.Contains(randomEvent) == false)
                    {
                        lookedAtRandomEvents.Add(randomEvent);
                    }
                    // Select new event
                    randomEvent = randomEvents[UnityEngine.Random.Range(0, randomEvents.Count)];
                }
            }

            return null;
    }
}
