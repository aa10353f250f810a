// Stand-in for the Unity engine's UI controls (UnityEngine.UI), not the engine itself: each control keeps the state
// that the scripts set and read, in plain .NET; nothing is drawn. It holds only the members that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI;

public class Graphic : Behaviour
{
	public Color color = Color.white;
}

public class Text : Graphic
{
	public string text = "";
}

public class Image : Graphic
{
	private float fill = 1f;

	public Sprite sprite;

	//Held between 0 and 1, as the engine does.
	public float fillAmount
	{
		get { return fill; }
		set { fill = Math.Clamp(value, 0f, 1f); }
	}
}

public class Selectable : Behaviour
{
	public bool interactable = true;
}

public class Button : Selectable
{
}

public class InputField : Selectable
{
	public string text = "";
}

public class Toggle : Selectable
{
	public bool isOn;
}

public class Slider : Selectable
{
	//The listeners that a change of the value calls, as the engine's event does.
	public class SliderEvent
	{
		private Action<float> listeners;

		public void AddListener(Action<float> listener)
		{
			listeners += listener;
		}

		public void Invoke(float value)
		{
			listeners?.Invoke(value);
		}
	}

	private float current;

	public SliderEvent onValueChanged = new SliderEvent();

	//Calls the listeners when the value changes.
	public float value
	{
		get { return current; }
		set
		{
			if (value == current)
				return;

			current = value;
			onValueChanged.Invoke(value);
		}
	}
}

public class Dropdown : Selectable
{
	public class OptionData
	{
		public string text;

		public OptionData(string text)
		{
			this.text = text;
		}
	}

	private int selected;

	public List<OptionData> options = new List<OptionData>();
	public Text captionText = new Text();

	//Held within the options; the caption shows a new value, as the engine does.
	public int value
	{
		get { return selected; }
		set
		{
			int clamped = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));

			if (clamped == selected)
				return;

			selected = clamped;
			captionText.text = options.Count > 0 ? options[clamped].text : "";
		}
	}

	public void ClearOptions()
	{
		options.Clear();
		selected = 0;
		captionText.text = "";
	}
}
