/*
 * Holds references to one card's UI parts (a background, shadow and dim overlays, outcome text and
 * a layered character) so that Copy can reproduce another card's visible state on this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventCard : MonoBehaviour
{
    public Animator animator;     

    // Event card data
    public Image eventBackground;
    public GameObject eventHalfShadow;
    public GameObject eventDim;
    public Text eventOutcome;

    // Character on event card
    public GameObject displayedCharacter;
    public Image characterBody;
    public Image characterHead;
    public Image characterHair;
    public Image characterBeard;
    public Image characterHat;
    public Image characterClothes;
    public Image characterEyes;

    private void Awake()
    {
        // Attach animator to this object if it is NOT already connected.
        if (!animator)
        {
            // Falls back to the Animator on this same object only when none was assigned in the
            // Inspector.
            animator = GetComponent<Animator>();
        }
    }

    // Copy the data of another event card
    public void Copy(EventCard cardToCopy)
    {
        // Copy mirrors which parts are shown as well as their sprites and colors; the body copies
        // only its color, so its sprite stays whatever this card already had.
        displayedCharacter.SetActive(cardToCopy.displayedCharacter.activeSelf);

        characterHead.sprite = cardToCopy.characterHead.sprite;
        characterHead.color = cardToCopy.characterHead.color;

        characterBody.color = cardToCopy.characterBody.color;

        characterBeard.sprite = cardToCopy.characterBeard.sprite;
        characterBeard.color = cardToCopy.characterBeard.color;

        characterHat.sprite = cardToCopy.characterHat.sprite;
        characterHat.color = cardToCopy.characterHat.color;

        characterEyes.sprite = cardToCopy.characterEyes.sprite;
        characterEyes.color = cardToCopy.characterEyes.color;

        characterHair.sprite = cardToCopy.characterHair.sprite;
        characterHair.color = cardToCopy.characterHair.color;

        characterClothes.sprite = cardToCopy.characterClothes.sprite;
        characterClothes.color = cardToCopy.characterClothes.color;

        eventOutcome.text = cardToCopy.eventOutcome.text;
        eventOutcome.color = cardToCopy.eventOutcome.color;

        eventHalfShadow.SetActive(cardToCopy.eventHalfShadow.activeSelf);
        // The shadow and dim are held as GameObjects, so their Image color is reached through
        // GetComponent on both cards, and each of those objects must carry an Image.
        eventHalfShadow.GetComponent<Image>().color = cardToCopy.eventHalfShadow.GetComponent<Image>().color;

        eventDim.SetActive(cardToCopy.eventDim.activeSelf);
        eventDim.GetComponent<Image>().color = cardToCopy.eventDim.GetComponent<Image>().color;

        eventBackground.sprite = cardToCopy.eventBackground.sprite;
        eventBackground.color = cardToCopy.eventBackground.color;
    }
}
