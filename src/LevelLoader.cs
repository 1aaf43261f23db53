using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// In the editor nothing is loaded, so scenes there must be opened by hand; in builds both scenes
/// are added to the current one.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // If not editor, load UI + Main world together
        if(!Application.isEditor)
        {
            // Additive loading keeps the loader's scene alive alongside the UI and world scenes.
            SceneManager.LoadScene("UI", LoadSceneMode.Additive);
            SceneManager.LoadScene("MainWorld_Scripting", LoadSceneMode.Additive);
        }
    }

    // Update is called once per frame
    void Update ()
    {
    
    }
}
