/*
 * Btn spawns MusicBk only once, guarded by the static isHave flag, and keeps it across scene loads
 * with DontDestroyOnLoad. It then loads the Test scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Test4 : MonoBehaviour
{
    public GameObject MusicBk;

    public static bool isHave;
    
    GameObject clone;

    public void Btn() {
        if (!isHave) {
             clone = Instantiate(MusicBk);
            isHave = true;
            DontDestroyOnLoad(clone);
        }


        SceneManager.LoadSceneAsync("Test");
    }

}
