/*
 * Lets the player pick a car and a body colour with IMGUI buttons, showing the chosen car and
 * saving both picks to PlayerPrefs; the back button loads scene 0.
 */
using UnityEngine;

[System.Serializable]
public class CustomizableCar
{
	public string name;
	public GameObject car;
	public MeshRenderer body;
	/// <summary>
	/// Read by colour button index, so each car needs a texture at every index used in
	/// Garage.colors.
	/// </summary>
	public Texture[] colorTextures;
}

[System.Serializable]
public class Garage : MonoBehaviour {

	public Texture[] colors;
	public CustomizableCar[] cars;
	public int currentCar;
	public GUISkin skin;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	void OnGUI ()
	{
		if (skin)
			GUI.skin = skin;
		
		GUI.Box (new Rect(30, 30, 30 + colors.Length * 30, 50 + (cars.Length + 5 ) * 30), "CUSTOMIZE CAR:");
		
		GUI.Label (new Rect (45, 60, 150, 30), "CHOOSE CAR:");
		
		for (var i=0; i < cars.Length; i++)
		{
			if (GUI.Button (new Rect (45, 90 + i*30, 150, 30), cars[i].name))
			{
				// Hides the current car before currentCar changes, so the old car disappears when
				// the new one is shown.
				cars[currentCar].car.SetActive(false);
				currentCar = i;
				cars[currentCar].car.SetActive(true);
				PlayerPrefs.SetInt("CurrentCar", currentCar);
			}
		}
		
		GUI.Label (new Rect (45, 80 + (cars.Length + 2 ) * 30, 150, 30), "CHOOSE COLOR:");
		
		for (var i=0; i < colors.Length; i++)
		{
			if (GUI.Button (new Rect (45 + i*30, 80 + (cars.Length + 3) * 30, 30, 50), colors[i]))
			{
				cars[currentCar].body.material.mainTexture = cars[currentCar].colorTextures[i];
				PlayerPrefs.SetInt("CurrentColor", i);
			}
		}
		
		if (GUI.Button(new Rect(30, Screen.height - 60, 30 + colors.Length * 30, 50), "< BACK"))
			Application.LoadLevel(0);
	}
}
