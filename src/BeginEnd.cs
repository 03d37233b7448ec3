/*
 * An ending trigger. When an unhurt player enters, it reveals the house, plays the wind-down clip,
 * destroys every Obstacle-tagged object and starts fading the first Light found toward
 * newLightColor.
 */
using UnityEngine;

public class BeginEnd : MonoBehaviour
{
    [SerializeField] private GameObject House;

    private Color oldLightColor;
    [SerializeField] private Color newLightColor;

    [SerializeField] private AudioClip WindDown;

    private bool active = false;
    private float t;
    
    private Light sun;
    private void Start()
    {
        sun = FindObjectOfType<Light>();
        oldLightColor = sun.color;
    }

    private void Update()
    {
        if (active)
        {
            sun.color = Color.Lerp(oldLightColor, newLightColor, t);
            // t grows by 0.29 per second, so the fade completes after about 3.4 seconds.
            // Color.Lerp clamps t, so the light then holds newLightColor.
            t += Time.deltaTime * 0.29f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !other.GetComponent<PlayerMove>().Hurt)
        {
            House.SetActive(true);
            active = true;
            GetComponent<AudioSource>().clip = WindDown;
            GetComponent<AudioSource>().Play();
            foreach (var obj in GameObject.FindGameObjectsWithTag("Obstacle")) Destroy(obj);
        }
    }
}
