/*
 * Shows the frame rate in a GUIText every updateInterval seconds, along with a running average
 * sampled every four seconds. It also draws controls for the SC_ShadowCutoutIE on the
 * MainCamera-tagged object: an on/off button, a quality grid and a darkness slider. Both the
 * averaging coroutine and the Update counters read the shared fps field.
 */
using UnityEngine;
using System.Collections;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private int count;
    private float avgFps;
    private float accum;
    private int frames;
    private float timeleft;
    private float fps;

    public int selGridInt =1;
    public float selSlider;
    private string[] selStrings = new string[] {"Effect", "Effect + Stencil"};

    private bool effectOn = true;
    private bool started;
    private SC_ShadowCutoutIE shadowCutout;

    public void Start()
	{
		// Without a GUIText the component disables itself, so Update and OnGUI stop running.
		if (!guiText)
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}

        timeleft = updateInterval;

        StartCoroutine("AverageFPS");
        started = true;
	}

    // Start launches the averaging the first time; each later enable launches it again.
    public void OnEnable()
    {
        if (started)
            StartCoroutine("AverageFPS");
    }

    public void Update()
    {
        timeleft -= Time.deltaTime;
        // Summing timeScale/deltaTime over the frames and dividing by the frame count gives the
        // mean per-frame rate; a zero deltaTime still counts as a frame but adds nothing.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS \n {1:F2} Average", fps,avgFps);
            guiText.material.color = Color.green;
            guiText.text = format;

            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
    IEnumerator AverageFPS()
    {
        while (true)
        {
            yield return new WaitForSeconds(4);
            count++;
            // Incremental mean of the sampled values: count 3, previous average 50, fps 59 gives
            // (59 + 100) / 3 = 53.
            avgFps = ((fps + (avgFps) * (count - 1))/count);
        }
    }

    public void OnDisable()
    {
        StopCoroutine("AverageFPS");
    }

    public void OnGUI()
    {
      if(null == shadowCutout)
      {
        shadowCutout = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SC_ShadowCutoutIE>();
      }
      if(null != shadowCutout)
      {
        // Only one button is drawn per frame, chosen by effectOn, and a click flips both the flag
        // and the component's enabled state.
        if(!effectOn && GUI.Button(new Rect(25,200, 100, 30), "Enable Effect"))
        {
          effectOn = !effectOn;
          shadowCutout.enabled = true;
        }
        else if(effectOn && GUI.Button(new Rect(25,200, 100, 30), "Disable Effect"))
        {
          effectOn = !effectOn;
          shadowCutout.enabled = false;
        }

        // The grid index 0 or 1 goes straight into qualityLevel, which decides the shader and
        // whether the stencil map is drawn.
        shadowCutout.qualityLevel = selGridInt = GUI.SelectionGrid (new Rect (25,100, 120, 65), selGridInt, selStrings, 1);
        // The slider runs from 1 at its left end to 0 at its right end.
        shadowCutout.m_BackgroundDarkness = selSlider = GUI.HorizontalSlider (new Rect (25, 180, 100, 70), selSlider, 1.0F, 0.0F);
      }
    }
    
}
