using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// Turns held UI buttons into wave parameters for the player. Pointer down and up handlers set
/// touch flags; each Update calls Touch on the matching WaveSettings while that control is enabled,
/// then copies amplitude, dx and phase into the PlayerController and refreshes the percentage
/// labels every updateTextPerFrame frames. Game start resets the settings and re-enables input;
/// game over only disables input, so the values then ease back to their defaults.
/// </summary>
public class ControlController : MonoBehaviour 
{
    public int updateTextPerFrame = 1;

    public GameController gameController;

    public Text amplitudeUIText;
    public Text phaseUIText;

    private PlayerController playerController;

    public WaveSettings amplitude;
    public WaveSettings dx;
    public WaveSettings phase;

    private bool isAmplitudeTouch;
    private bool isDxTouch;
    private bool isPhaseTouch;

    private int updateCount;

    private bool isAmplitudeEnabled = true;
    private bool isPhaseEnabled = true; 
    private bool isDxEnabled = true; 

    void Update()
    {
        if (isAmplitudeTouch && isAmplitudeEnabled)
        {
            amplitude.Touch();            
        }

        if (isDxTouch && isDxEnabled)
        {
            dx.Touch();
        }

        if (isPhaseTouch && isPhaseEnabled)
        {
            phase.Touch();
        }

        UpdateControllers();

        // updateTextPerFrame must be at least 1; with 3 the labels change on frames 0, 3, 6 and so
        // on.
        if (updateCount % updateTextPerFrame == 0)
        {
            UpdateUIText();
        }
        updateCount++;      
    }

    void Start()
    {
        playerController = gameController.controllers.playerController;
        Reset();
    }

    public void DisableControls()
    {
        isAmplitudeEnabled = false;
        isPhaseEnabled = false;
        isDxEnabled = false;
    }

    public void EnableControls()
    {
        isAmplitudeEnabled = true;
        isPhaseEnabled = true;
        isDxEnabled = true;
    }

    public void Reset()
    {
        isAmplitudeTouch = false;
        isDxTouch = false;
        isPhaseTouch = false;
        isAmplitudeEnabled = true;
        isPhaseEnabled = true;
        isDxEnabled = true;
        amplitude.Init();
        dx.Init();
        phase.Init();
        UpdateControllers();
    }

    public void OnGameStart()
    {
        Reset();
        EnableControls();
    }

    public void OnGameOver()
    {
        DisableControls();
    }

    public void OnAmplitudeDown()
    {
        isAmplitudeTouch = true;
    }

    public void OnAmplitudeUp()
    {
        isAmplitudeTouch = false;
    }

    public void PhaseDown()
    {
        // One button drives both phase and dx together.
        isPhaseTouch = true;
        isDxTouch = true;
    }

    public void PhaseUp()
    {
        isPhaseTouch = false;
        isDxTouch = false;
    }
    

    /// <summary>
    /// Reading Current also lets each setting ease back toward its default when not touched, so
    /// this runs every frame even without input.
    /// </summary>
    private void UpdateControllers()
    {
        playerController.amplitude = amplitude.Current;
        playerController.dx = dx.Current;
        playerController.phase = phase.Current;
    }

    private void UpdateUIText()
    {
        amplitudeUIText.text = String.Format("{0:0}%", amplitude.inPercent);
        phaseUIText.text     = String.Format("{0:0}%", phase.inPercent);
    }
}
