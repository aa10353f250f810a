using System;
using System.Collections.Generic;

[Serializable]
public class EventCollection
{
	public int initialYear;
	public int initialMonth;

	public int initialEvent;

	public int churchHighEndingEvent;
	public int churchLowEndingEvent;

	public int populaceHighEndingEvent;
	public int populaceLowEndingEvent;

	public int armyHighEndingEvent;
	public int armyLowEndingEvent;

	public int parliamentHighEndingEvent;
	public int parliamentLowEndingEvent;

	public List<Event> events = new List<Event>();

	//Find how many game endings are in the file.
	public int GetNumberOfEndings()
	{
		int endings = 0;
		for (int i = 0; i < events.Count; i++)
		{
			// An event with either side ending counts as one ending, so the total-ending check is
			// already covered by the other two.
			if (events[i].IsTotalEnding() || events[i].leftChoice.isChoiceGameEnding || events[i].rightChoice.isChoiceGameEnding)
				endings++;
		}

		return endings;
	}

	//Check whether an event id is one of the power imbalance endings.
	public bool IsPowerEnding(int eventId)
	{
		if (churchHighEndingEvent == eventId || churchLowEndingEvent == eventId || populaceHighEndingEvent == eventId || populaceLowEndingEvent == eventId
			|| armyHighEndingEvent == eventId || armyLowEndingEvent == eventId || parliamentHighEndingEvent == eventId || parliamentLowEndingEvent == eventId)
			return true;
		else
			return false;
	}

	//Find an event by its id.
	public Event FindEvent(int eventId)
	{
		for (int i = 0; i < events.Count; i++)
		{
			if (eventId == events[i].id)
				return events[i];
		}

		return null;
	}

	//Find the list iterator of an event by its id.
	public int FindEventIterator(int eventId, int excludedEventId = -1000, bool excludeTotalEndings = false)
	{
		int exclusions = 0;
		for (int i = 0; i < events.Count; i++)
		{
			if (excludedEventId == events[i].id || (excludeTotalEndings && events[i].leftChoice.isChoiceGameEnding && events[i].rightChoice.isChoiceGameEnding))
				exclusions++;

			if (eventId == events[i].id)
				return i - exclusions;
		}

		return -1;
	}

	//Find an ID from a list iterator.
	public int FindEventID(int iterator, int excludedEventId = -1000, bool excludeTotalEndings = false)
	{
		int exclusions = 0;
		for (int i = 0; i < events.Count; i++)
		{
			// Inverse of FindEventIterator. It returns the first event whose adjusted position
			// reaches iterator, or -1000 if none does.
			if (excludedEventId == events[i].id || (excludeTotalEndings && events[i].leftChoice.isChoiceGameEnding && events[i].rightChoice.isChoiceGameEnding))
				exclusions++;

			if (i - exclusions >= iterator)
				return events[i].id;
		}

		return -1000;
	}

	//Find an event ending by its power imbalance and whether its low or high.
	public Event FindPowerImbalanceEnding(int power, bool low)
	{
		// Power order: 0 church, 1 populace, 2 army, 3 parliament; anything else returns null.
		switch (power)
		{
			case 0:
				if (low)
					return FindEvent(churchLowEndingEvent);
				else
					return FindEvent(churchHighEndingEvent);
			case 1:
				if (low)
					return FindEvent(populaceLowEndingEvent);
				else
					return FindEvent(populaceHighEndingEvent);
			case 2:
				if (low)
					return FindEvent(armyLowEndingEvent);
				else
					return FindEvent(armyHighEndingEvent);
			case 3:
				if (low)
					return FindEvent(parliamentLowEndingEvent);
				else
					return FindEvent(parliamentHighEndingEvent);
			default:
				return null;
		}
	}

	//Get a list of all the events for the provided year.
	public List<Event> GetAllEventsForYear(int year)
	{
		List<Event> eventsForYear = new();

		for (int i = 0; i < events.Count; i++)
		{
			if (events[i].year == year)
				eventsForYear.Add(events[i]);
		}

		return eventsForYear;
	}

	//Get a list of all "random" events.
	public List<Event> GetAllRandomEvents()
	{
		List<Event> randomEvents = new();

		for (int i = 0; i < events.Count; i++)
		{
			// Year 0 and month 0 together mark an undated, random event.
			if (events[i].year == 0 && events[i].month == 0 && !events[i].excludeFromLists)
				randomEvents.Add(events[i]);
		}

		return randomEvents;
	}
}
