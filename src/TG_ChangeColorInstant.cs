/*
 * Makes the Text and Image on this object blink: after startDelay seconds both get colorStart,
 * then they swap between colorEnd and colorStart every delay seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ChangeColorInstant : MonoBehaviour
{

    Text text;
    Image image;
    public Color colorStart;
    public Color colorEnd;

    public float delay;
    public float startDelay;

	// Use this for initialization
	void Start ()
    {
        text = GetComponent<Text>();
        image = GetComponent<Image>();
        Invoke("ChangeColorToStart", startDelay);
	}

    void ChangeColorToStart()
    {
        // Either component may be missing, and only the ones present are recolored.
        if (text)
        {
            text.color = colorStart;
        }
        if (image)
        {
            image.color = colorStart;
        }
        // The two methods schedule each other by name, so the loop keeps going; with delay 0.5 the
        // color changes twice a second.
        Invoke("ChangeColorToEnd", delay);
    }

    void ChangeColorToEnd()
    {
        if (text)
        {
            text.color = colorEnd;
        }
        if (image)
        {
            image.color = colorEnd;
        }
        Invoke("ChangeColorToStart", delay);
    }

    // Update is called once per frame
    void Update ()
    {

	}
}
