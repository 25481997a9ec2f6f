using UnityEngine;
using System;
/// <summary>
/// Shows the mean frames per second over each updateInterval: red below 10, yellow below 30, green
/// otherwise.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval

    private int frames = 0; // Frames drawn over the interval

    private float timeleft; // Left time for current interval

    private Color currentColor = Color.yellow;
        
    private string fpsText;

    void Start()
    {
        if (!GetComponent<GUIText>())
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Dividing timeScale by the scaled deltaTime gives the real-time rate. With timeScale 0.5
        // and deltaTime 0.01, the real frame takes 0.02 s and counts as 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            fpsText = System.String.Format("{0:F2} FPS", fps);


            if (fps < 10)
                currentColor = Color.red;
            else if (fps < 30)
                currentColor = Color.yellow;
            else
                currentColor = Color.green;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;

        }
    }
    void OnGUI()
    {
        GUI.color = currentColor;
        GUI.Label(new Rect(150, 0, 100, 50), fpsText);
    }
}
