/*
 * Counts frames until more than a quarter second has passed, then sets fps to frames divided by
 * elapsed time. Subtracting one window from dt carries the leftover time into the next window.
 */
using UnityEngine;
public class FPSDisplay : MonoBehaviour
{
    public UnityEngine.UI.Text fpsLabel;
    private float frameCount = 0;
    private float dt = 0;
    private float fps = 0;
    private float updateRate = 4;

    void Update()
    {
        frameCount++;
        dt += Time.deltaTime;
        if (dt > 1.0 / updateRate)
        {
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0F / updateRate;
        }
        if (fpsLabel)
        {
            fpsLabel.text = ("FPS: " + (int)fps);
        }
    }
}
