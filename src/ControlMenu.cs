using UnityEngine;
using AgentDestruct;

public class ControlMenu : MonoBehaviour
{
	/// The display texture.
	public Texture2D background = null;
	
	/// Whether to display the menu.
	public bool display = false;
	
	/// The GUI font.
	public Font font = null;
	
	/// The available controller scenes.
	public ControllerScene[] controllers = null;
	
	/// The GameObjects to not destroy on load.
	public Transform[] destroyOnLoad = null;
	
	/// The "Launch Sequence" element.
	public GameObject launchIntro = null;
	
	public GameObject orbEmitter;
}
