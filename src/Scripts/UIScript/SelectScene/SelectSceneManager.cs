/*
 * Attaches one shared handler to every child button under Canvas/BG/LevelList. The handler parses
 * the clicked button's name as the level, e.g. "7" gives 7, stores it in GameData.CurrentLevel and
 * loads GameScene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectSceneManager : MonoBehaviour
{
    Transform _LevelList;
    void Start()
    {
        _LevelList = transform.Find("Canvas/BG/LevelList");
        for(int i=0;i<_LevelList.childCount;i++)
        {
            _LevelList.GetChild(i).GetComponent<Button>().onClick.AddListener(OnClickEnterLevelBtn);
        }
    }

    void OnClickEnterLevelBtn()
    {
        Transform currentLevel = EventSystem.current.currentSelectedGameObject.transform;
        if (currentLevel != null)
        {
            // A non-numeric button name makes int.Parse throw.
            GameData.gameData.CurrentLevel = int.Parse(currentLevel.name);
            SceneManager.LoadSceneAsync("GameScene");
        }
    }
}
