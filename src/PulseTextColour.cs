/*
 * Continuously swings a UI Text's colour back and forth between startColour and pulseColour.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseTextColour : MonoBehaviour
{
    [SerializeField]
    protected Color startColour = Color.magenta;
    [SerializeField]
    protected Color pulseColour = Color.red;

    [SerializeField]
    protected float pulseTime = 5.0f;

    private Text _text;
    // Use this for initialization
    void Start ()
    {
        _text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // PingPong bounces Time.time * pulseTime between 0 and 1. With pulseTime 5, one sweep from
        // start to pulse colour takes 0.2 seconds, and a full cycle takes 0.4 seconds.
        Color newColor = Color.Lerp(startColour, pulseColour,
                                    Mathf.PingPong(Time.time * pulseTime, 1.0f));

        _text.color = newColor;
    }
}
