/*
 * Plays a scrolling credits sequence: PlayAnimation swaps the main screen and menu for the credits
 * and starts a timer, Update moves the credits upward at SPEED units per second while they are
 * shown, and StopPlaying (reached when the timer ends or called early) cancels any pending timer,
 * returns the credits to their start height and restores the menus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Credits : MonoBehaviour
{
    [SerializeField]
    private GameObject mainScreenStuff;
    [SerializeField]
    private GameObject hamburgerMenu;
    [SerializeField]
    private GameObject credits;

    private const float SPEED = 35f;
    private const float CREDITS_LENGTH = 37f;
    private const float STARTING_POSITION = -417f;

    private Coroutine waitCoroutine;
    

    public void PlayAnimation()
    {
        mainScreenStuff.SetActive(false);

        hamburgerMenu.SetActive(false);

        credits.SetActive(true);

        waitCoroutine = StartCoroutine(Wait());
    }

    private void Update()
    {
        if (credits.activeSelf == true)
        {
            credits.transform.position += Vector3.up * Time.deltaTime * SPEED;
        }
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(CREDITS_LENGTH);
        // Cleared before StopPlaying runs so that StopPlaying does not try to stop the coroutine
        // that is calling it.
        waitCoroutine = null;
        StopPlaying();
    }

    public void StopPlaying()
    {
        if (waitCoroutine != null)
        {
            StopCoroutine(waitCoroutine);
            waitCoroutine = null;
        }

        credits.transform.localPosition = new Vector3(0f, STARTING_POSITION, 0f);

        mainScreenStuff.SetActive(true);

        hamburgerMenu.SetActive(true);

        credits.SetActive(false);
    }
}
