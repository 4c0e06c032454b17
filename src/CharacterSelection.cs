/*
 * Draws six immediate-mode buttons, one per character, in two rows of three around the screen
 * centre. A press instantiates the prefab from characters whose name matches the label, keeps it
 * across scene loads, and loads EndlessScene.
 */
using UnityEngine;

public class CharacterSelection : MonoBehaviour
{
    public GameObject[] characters;
    
    void OnGUI()
    {
        // The integer division happens first. At 800x600 this gives w 200, h 150, x1 300 and y1
        // 225, so the columns start at 90, 300 and 510, the upper row at y 145 and the lower row
        // at y 305.
        float w = Screen.width / 4;
        float h = Screen.height / 4;
        float x1 = Screen.width / 2 - w / 2;
        float y1 = Screen.height / 2 - h / 2;
        float padding = 10;

        // The else-if chain handles at most one press per OnGUI pass.
        if (GUI.Button(new Rect(x1 - w - padding, y1 + h / 2 + padding/2, w, h), "GG Bond"))
        {
            InitCharacter("GGBond");
        }
        else if (GUI.Button(new Rect(x1, y1 + h / 2 + padding/2, w, h), "Bobe"))
        {
            InitCharacter("Bobe");
        }
        else if (GUI.Button(new Rect(x1 + w + padding, y1 + h / 2 + padding/2, w, h), "Feifei"))
        {
            InitCharacter("Feifei");
        }
        else if (GUI.Button(new Rect(x1 - w - padding, y1 - h / 2 - padding/2, w, h), "Slowpoke"))
        {
            InitCharacter("Slowpoke");
        }
        else if (GUI.Button(new Rect(x1, y1 - h / 2 - padding/2, w, h), "StrongPig"))
        {
            InitCharacter("StrongPig");
        }
        else if (GUI.Button(new Rect(x1 + w + padding, y1 - h / 2 - padding/2, w, h), "Teacher"))
        {
            InitCharacter("Teacher");
        }
    }

    void InitCharacter(string name)
    {
        foreach (GameObject character in characters)
        {
            // Matching is by exact name; with no match nothing is created and the scene stays.
            if (character.name == name)
            {
                GameObject player = (GameObject)Instantiate(character);
                // The player would otherwise be destroyed by the LoadLevel that follows.
                DontDestroyOnLoad(player);
                Application.LoadLevel("EndlessScene");
                return;
            }
        }
    }
}
