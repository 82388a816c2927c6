/*
 * Loads the scene named Test asynchronously when the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Test2 : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SceneManager.LoadSceneAsync("Test");
        });
    }
}
