/*
 * Moves between scenes by build index, by name or to the menu scene, reloads the active scene, or
 * quits the application. Two methods check that the target scene can be loaded and log an error
 * instead of loading when it cannot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadLevel(int i)
    {
        SceneManager.LoadScene(i);
    }

    public void NextLevel()
    {
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        // The next index must be below the scene count. With 3 scenes and active index 2, 3 > 3 is
        // false and only an error is logged.
        if(SceneManager.sceneCountInBuildSettings > (currentSceneIndex + 1))
        {
            SceneManager.LoadScene(currentSceneIndex + 1);
        }
        else
        {
            Debug.LogError("Error in LevelManager.NextLevel, you are at the last scene and try to load a next one, check the build settings");
        }
    }

    public void Reload()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadScene(string name)
    {
        // An unknown name is caught here, so LoadScene is never called with it.
        if(Application.CanStreamedLevelBeLoaded(name))
        {
            SceneManager.LoadScene(name);
        }
        else
        {
            Debug.LogError("There is no scene named " + name);
        }
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("MenuBasique");
    }    

    public void Quit()
    {
        Application.Quit();
    }
}
