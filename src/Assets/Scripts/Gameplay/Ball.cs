/*
 * Gives each ball a type tag, a lock flag and an outline child, and plays a pop sound on
 * ball-to-ball contact. The sound gate is isPlayAudio. It starts true and is cleared 0.5 s after
 * Start. The first ball collision after that may play a sound, and it then sets the gate for good.
 * So each ball gets at most one sound chance.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{

    public Target type;

    public bool isLockBall;

    private bool outLineIsActive;

    public bool OutLineIsActive { get => outLineIsActive; set => outLineIsActive = value; }

    public GameObject GetOutLine { get => outLine; }

    private GameObject outLine;

    private bool isPlayAudio = true;

    private AudioClip[] audioClips = new AudioClip[3];
    void Start()
    {
        // Needs a direct child named "OutLine", or this throws.
        outLine = transform.Find("OutLine").gameObject;
        for (int i = 0; i < 3; i++)
        {
            audioClips[i] = Resources.Load<AudioClip>("Audio/matchable_pop_0" + (i + 1));
        }
        Invoke("EnableAudio", 0.5f);
    }

    private void EnableAudio()
    {
        isPlayAudio = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (isPlayAudio == false && collision.gameObject.GetComponent<Ball>())
        {
            // Random.Range on ints excludes the upper bound, so this is a 1-in-3 chance, and the
            // clip index is 0, 1 or 2.
            if (Random.Range(0, 3) == 0)
            {
                GameManager.gameManager.PlaySound(audioClips[Random.Range(0, 3)]);
            }
            // Set even when no sound played, so a ball never gets a second roll.
            isPlayAudio = true;
        }
    }
}
