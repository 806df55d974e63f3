/*
 * When enabled in the Demo or Level1 scene, spawns the Warning object from the ItemPool pool at
 * (0, 4).
 */
using UnityEngine;
using PathologicalGames;
public class UpdateWarning : MonoBehaviour
{
    public GameObject Warning;
    private void OnEnable()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Demo" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level1")
        {
            PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(0, 4), Quaternion.identity);
        }

    }


    
}
