/*
 * Restores each level entry's lock state from saved PlayerPrefs at startup and resets the time
 * scale to 1, while releasing the O key wipes every saved preference.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelComplete : MonoBehaviour
{
    public MenuWindow levelWindow;

    public virtual void Start()
    {
        // Only indices with a saved key are touched; for example, a stored LockedLevel3 of 2 calls
        // LockLevel(3, 2).
        for (int x = 0; x < levelWindow.Elements.Length; x++)
            if (PlayerPrefs.HasKey("LockedLevel" + x.ToString()))
                LockLevel(x, PlayerPrefs.GetInt("LockedLevel" + x.ToString()));
        Time.timeScale = 1;
    }

    public virtual void Update()
    {
        if (Input.GetKeyUp(KeyCode.O))
            PlayerPrefs.DeleteAll();
    }

    public virtual void LockLevel(int index, int state)
    {
        // A missing window or out-of-range index is ignored; any state above zero passes true,
        // zero or negative passes false.
        if (levelWindow && levelWindow.Elements.Length > index)
            if (state > 0)
                levelWindow.Elements[index].Locked(true);
            else
                levelWindow.Elements[index].Locked(false);
    }

    public virtual void Main()
    {
    }
}
