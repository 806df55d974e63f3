// Stand-in for the scene loader asset's bl_SceneLoader (global namespace): loads the scene by
// name through SceneManager (no loading screen).
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string scene) => SceneManager.LoadScene(scene);
}
