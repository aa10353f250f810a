// Stand-in for the Unity engine's event system (UnityEngine.EventSystems), not the engine itself: it keeps the
// selected object and a trigger's enabled state, in plain .NET. It holds only the members that the scripts call.
namespace UnityEngine.EventSystems;

public class EventSystem : Behaviour
{
	public GameObject currentSelectedGameObject { get; private set; }

	public void SetSelectedGameObject(GameObject selected)
	{
		currentSelectedGameObject = selected;
	}
}

public class EventTrigger : Behaviour
{
}
