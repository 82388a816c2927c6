/*
 * Starts an anonymous login, loads StartScene in the background with activation held back, and
 * eases the slider toward the load progress. Once the slider is nearly full, the scene is allowed
 * to activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ProgressLoad : MonoBehaviour {
	

    protected Slider loadingSlider;
	protected AsyncOperation asy;
	protected float progress = 0.0f;
    float speed = 2f;

    private void Awake() {
       loadingSlider = GetComponent<Slider>();
    }

    // Use this for initialization
    void Start () {
		
        GameManager.gameManager.WeChatAnonymousLogin();
        StartCoroutine (AsyncLoadingScene());
		
	}
	
	// Update is called once per frame
	void Update () {

        // asy is assigned before the first Update, because StartCoroutine runs the coroutine up to
        // its first yield immediately. With activation off, Unity stops progress at 0.9, so that
        // value is treated as done.
        progress = asy.progress;
        if(progress >= 0.9f) {
            progress = 1.0f;
        }

        if(progress != loadingSlider.value) {
           
            // Each frame the slider covers speed × deltaTime of the remaining gap, about 3% at 2 ×
            // 0.016, and snaps to the target once within 0.01.
            loadingSlider.value = Mathf.Lerp(loadingSlider.value, progress, speed * Time.deltaTime);
            if (Mathf.Abs(loadingSlider.value - progress) < 0.01f) {
                loadingSlider.value = progress;
            }

        }

        // Activation waits on the slider rather than on the load, so the bar reaches full before
        // the scene switches.
        if (loadingSlider.value >= 0.99f) {
            asy.allowSceneActivation = true;

        }
    }

    IEnumerator AsyncLoadingScene() {

        asy = SceneManager.LoadSceneAsync("StartScene");
        asy.allowSceneActivation = false;
        yield return asy;
    }

}
