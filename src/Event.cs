using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Event : IComparable<Event>
{
	public int id = -1;

	//Information of the event.
	public string name = "";
	public string details = "";
	public string information = "";
	public string question = "";

	//The choices the player can make.
	public Choice leftChoice = new Choice();
	public Choice rightChoice = new Choice();

	//What dates the event happens.
	public int year;
	public int month;

	//Whether this event shows up in any display lists.
	public bool excludeFromLists;

	//The character in the event, if any.
	public int eventCharacterId = -1000;
	public bool overrideEventDataWithCharacterData = true;

	//The events required to be completed before this event will appear.
	public PrerequisiteEvent[] prerequisiteEvents = new PrerequisiteEvent[0];

	//The appearance of the event.
	public int background;
	public Colour backgroundColour = new Colour(1.0f, 1.0f, 1.0f);

	//The sound that the event card pops up with.
	public int eventSound = -1;

	public Event(int identification)
	{
		id = identification;
		prerequisiteEvents = new PrerequisiteEvent[0];
	}

	//Whether the event is a total ending.
	public bool IsTotalEnding()
	{
		return leftChoice.isChoiceGameEnding && rightChoice.isChoiceGameEnding;
	}

	/// <summary>
	/// completedEvents maps event id to the chosen side, e.g. 'l'. Null entries in the array are
	/// skipped.
	/// </summary>
	public bool PrerequisitesMet(Dictionary<int, char> completedEvents)
	{
		for (int i = 0; i < prerequisiteEvents.Length; i++)
		{
			if (prerequisiteEvents[i] != null && !completedEvents.ContainsKey(prerequisiteEvents[i].eventId))
			{
				//One of our prerequisite events wasn't even completed.
				return false;
			}

			// Safe to index because the check above has already returned when the key is missing.
			if (prerequisiteEvents[i] != null && prerequisiteEvents[i].choiceMatters && completedEvents[prerequisiteEvents[i].eventId] != prerequisiteEvents[i].choice)
			{
				//One of our prerequisite events wasn't completed with the correct choice.
				return false;
			}
		}

		//Either our prerequisite events are exactly as we need them to be or there weren't any to begin with.
		return true;
	}

	//Used to sort events in ascending order by date.
	public int CompareTo(Event other)
	{
		// Orders by year, then month; events with the same year and month compare equal.
		if (year < other.year)
			return -1;

		if (year > other.year)
			return 1;

		if (month < other.month)
			return -1;

		if (month > other.month)
			return 1;

		return 0;
	}
}
