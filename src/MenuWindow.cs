/*
 * Draws a box sized to fit one 30-pixel button per element, three giving a height of 140. Clicking
 * an unlocked element's button requests its level.
 */
using UnityEngine;

[System.Serializable]
public class MenuElement
{
	public string label;
	public int level;
	public bool locked;
	
	public void Locked (bool state)
	{
		locked = state;
	}
}

[System.Serializable]
public class MenuWindow : MonoBehaviour
{
	public MenuElement[] Elements;
	
	void OnGUI ()
	{
		GUI.Box (new Rect (200, 100, 200, 50 + Elements.Length * 30), "MENU");
		
		for (var i=0; i < Elements.Length; i++)
		{
			// A locked element is shown as locked and loads nothing.
			var text = Elements[i].locked ? Elements[i].label + " (LOCKED)" : Elements[i].label;
			
			if (GUI.Button (new Rect (225, 130 + i*30, 150, 30), text) && !Elements[i].locked)
				Application.LoadLevel(Elements[i].level);
		}
	}
}
