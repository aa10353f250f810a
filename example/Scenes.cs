// The engine's part of the scenes: in Unity the engine reads a scene file and wires each script's serialized
// references; here each scene is built from the real scripts, every reference filled with a new object named after
// its field, and the values that the scene files would hold are set after.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	//Builds scene 0 main menu, 1 game, 2 character editor or 3 event editor; every scene has its Audio and buttons.
	public static void Build(int index)
	{
		Add<Audio>();
		Add<UIButton>();

		switch (index)
		{
			case 0: BuildMainMenu(); break;
			case 1: BuildGame(); break;
			case 2: BuildCharacterEditor(); break;
			case 3: BuildEventEditor(); break;
		}
	}

	static void BuildMainMenu()
	{
		Credits credits = Add<Credits>();
		GameObject roll = (GameObject)Get(credits, "credits");
		roll.transform.localPosition = new Vector3(0f, -417f, 0f);
		roll.SetActive(false);

		Options options = Add<Options>();
		Fill(options, "display", "Fullscreen", "Windowed Fullscreen", "Windowed");
		Fill(options, "quality", "Very Low", "Low", "Medium", "High", "Very High", "Ultra");
		options.gameObject.SetActive(false);
	}

	static void BuildGame()
	{
		Game game = Add<Game>();

		// The bars start half full; parliament's sits under the button whose trigger Game turns on and off.
		Image[] powers = (Image[])Get(game, "powers");
		foreach (Image power in powers)
			power.fillAmount = 0.5f;
		Hold(powers[3], "parliamentButton").AddComponent<EventTrigger>();

		EventCard animatedEventCard = (EventCard)Get(game, "animatedEventCard");
		Card(animatedEventCard);
		animatedEventCard.gameObject.SetActive(false);
		foreach (string hidden in new[] { "pauseMenu", "gameOver", "errorScreen" })
			((GameObject)Get(game, hidden)).SetActive(false);

		Animate(game, ((Text)Get(game, "initialMonthAndYearText")).gameObject);
	}

	static void BuildCharacterEditor()
	{
		EditorCharacter editor = Add<EditorCharacter>();
		Set(editor, "skinColours", Colours(0.96f, 0.8f, 0.69f, 0.87f, 0.67f, 0.52f, 0.55f, 0.38f, 0.26f));
		Set(editor, "hairColours", Colours(0.2f, 0.15f, 0.1f, 0.55f, 0.35f, 0.15f, 0.85f, 0.75f, 0.5f, 0.5f, 0.5f, 0.5f));
		Set(editor, "hatColours", Colours(0.1f, 0.1f, 0.1f, 0.4f, 0.2f, 0.1f, 0.2f, 0.25f, 0.45f));
		Set(editor, "eyeColours", Colours(0.3f, 0.5f, 0.8f, 0.35f, 0.25f, 0.15f, 0.3f, 0.55f, 0.3f));

		// Each colour button sits under its own object, which SetupColourButtons hides.
		foreach (Image button in (List<Image>)Get(editor, "colourButtons"))
			Hold(button, button.name + " holder");

		Editor(editor, "characterInfo");
	}

	static void BuildEventEditor()
	{
		EditorEvent editor = Add<EditorEvent>();
		string[] months = Enumerable.Range(1, 12).Select(m => CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m) + " ").ToArray();
		Fill(editor, "eventEditorMonth", months.Prepend("None").ToArray());
		Fill(editor, "initialMonthDropdown", months);
		Set(editor, "backgroundColours", Colours(1f, 1f, 1f, 0.9f, 0.85f, 0.7f, 0.75f, 0.8f, 0.9f));

		foreach (Text button in (Text[])Get(editor, "eventEditorPrereqButton"))
			button.text = "Left";

		// Each effect slider shows its number beside it when its value changes.
		foreach (EditorChoice choice in new[] { "eventLeftChoice", "eventRightChoice" }.Select(side => (EditorChoice)Get(editor, side)))
		{
			foreach (string effect in new[] { "effectOnChurch", "effectOnPopulace", "effectOnMilitary", "effectOnParliament" })
				((Slider)Get(choice, effect)).onValueChanged.AddListener(value => choice.UpdateEffectValues());
		}

		Editor(editor, "eventEditorInfo");
	}

	//What both editors' scenes hold: the name and detail input fields stand on the card in place of its texts, which
	//Common leaves alone when unset; the information is edited only while the info view is open, closed at first.
	static void Editor(CommonEditor editor, string info)
	{
		Set(editor, "eventName", null);
		Set(editor, "eventDetail", null);
		((InputField)Get(editor, info)).interactable = false;
		((GameObject)Get(editor, "menu")).SetActive(false);
		Animate(editor, null);
	}

	//Adds a script on its own object, with each serialized reference filled; the screens' scripts get an Animator.
	static T Add<T>() where T : MonoBehaviour
	{
		GameObject gameObject = new GameObject(typeof(T).Name);

		if (typeof(Common).IsAssignableFrom(typeof(T)))
			gameObject.AddComponent<Animator>();

		T script = gameObject.AddComponent<T>();
		Wire(script);
		return script;
	}

	//The fields that the engine fills from the scene: public ones and those marked SerializeField.
	public static IEnumerable<FieldInfo> Serialized(MonoBehaviour script)
	{
		for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(FIELDS))
			{
				if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
					yield return field;
			}
		}
	}

	static void Wire(MonoBehaviour script)
	{
		foreach (FieldInfo field in Serialized(script))
		{
			object value = Make(field.FieldType, field.Name, script.transform);

			if (value != null)
				field.SetValue(script, value);
		}
	}

	//A new engine object named after its field, or null for a field of another type.
	static object Make(Type type, string name, Transform parent)
	{
		Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;

		if (element != null)
		{
			if (!typeof(UnityEngine.Object).IsAssignableFrom(element))
				return null;

			int count = name switch { "powers" or "effectValues" => 4, "colourButtons" => 5, "eventEditorPrereqDropdown" or "eventEditorPrereqButton" => 2, _ => 3 };
			IList list = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);

			for (int i = 0; i < count; i++)
			{
				object item = Make(element, name + "[" + i + "]", parent);

				if (type.IsArray)
					list[i] = item;
				else
					list.Add(item);
			}

			return list;
		}

		// Blank placeholders stand for the art and the music.
		if (type == typeof(Sprite))
			return new Sprite { name = name };
		if (type == typeof(AudioClip))
			return new AudioClip { name = name, length = name.StartsWith("sound") ? 1f : 12f };
		if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			return null;

		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;

		if (type == typeof(GameObject))
			return gameObject;

		Component component = gameObject.AddComponent(type);

		if (component is MonoBehaviour script)
			Wire(script);

		return component;
	}

	//Puts a new object between a component and its parent.
	static GameObject Hold(Component child, string name)
	{
		GameObject holder = new GameObject(name);
		holder.transform.parent = child.transform.parent;
		child.transform.parent = holder.transform;
		return holder;
	}

	//An event card's shadow and dim are images, and the character's parts are drawn on the character.
	static void Card(EventCard card)
	{
		card.eventHalfShadow.AddComponent<Image>();
		card.eventDim.AddComponent<Image>();

		foreach (Image part in new[] { card.characterBody, card.characterHead, card.characterHair, card.characterBeard, card.characterHat, card.characterClothes, card.characterEyes })
			part.transform.parent = card.displayedCharacter.transform;
	}

	//The scene's animation clips: the outcome text shows while State is 1 or 2, and the intro hides itself.
	static void Animate(Common screen, GameObject intro)
	{
		Card((EventCard)Get(screen, "mainEventCard"));
		SceneAnimation animation = screen.gameObject.AddComponent<SceneAnimation>();
		animation.animator = screen.GetComponent<Animator>();
		animation.outcome = ((EventCard)Get(screen, "mainEventCard")).eventOutcome;
		animation.intro = intro;
	}

	static List<Color> Colours(params float[] rgb)
	{
		return Enumerable.Range(0, rgb.Length / 3).Select(i => new Color(rgb[3 * i], rgb[3 * i + 1], rgb[3 * i + 2])).ToList();
	}

	static void Fill(object script, string field, params string[] labels)
	{
		Dropdown dropdown = (Dropdown)Get(script, field);
		dropdown.options.AddRange(labels.Select(l => new Dropdown.OptionData(l)));
		dropdown.captionText.text = labels[0];
	}

	static FieldInfo FieldOf(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, FIELDS);

			if (field != null)
				return field;
		}

		return null;
	}

	//Reads a field of any access, or a public property such as gameObject; null where there is none.
	public static object Get(object target, string name)
	{
		FieldInfo field = FieldOf(target.GetType(), name);
		return field != null ? field.GetValue(target) : target.GetType().GetProperty(name)?.GetValue(target);
	}

	public static void Set(object target, string name, object value)
	{
		FieldOf(target.GetType(), name).SetValue(target, value);
	}
}

/// <summary>
/// Plays the part of the scene's animation clips, which Common.ShowEventInfo reads back through the outcome text's
/// alpha: shown while the Animator's State is 1 or 2, hidden in State 0; and the starting date overlay, during which
/// Game ignores keys, hides itself after a moment, as the intro does.
/// </summary>
public class SceneAnimation : MonoBehaviour
{
	public Animator animator;
	public Text outcome;
	public GameObject intro;
	private float introLeft = 2f;

	private void Update()
	{
		outcome.color = new Color(outcome.color.r, outcome.color.g, outcome.color.b, animator.GetInteger("State") == 0 ? 0f : 1f);

		if (intro != null && (introLeft -= Time.deltaTime) <= 0f)
			intro.SetActive(false);
	}
}
