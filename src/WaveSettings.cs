/*
 * A value that rises toward maxValue while held and eases back to defaultValue after release.
 * Touch, called once per frame while held, moves it by touchValue per second with a clamp at
 * maxValue and records the touch time; reading Current holds the value for delayBeforeFade
 * seconds, then slides it linearly from the last touched value to the default. maxValue may lie
 * below defaultValue, in which case every direction is mirrored.
 */
using UnityEngine;

using System;

[Serializable]
public class WaveSettings
{
    public float defaultValue;
    public float maxValue;
    public float timeToReturnInDefault;

    public float touchValue;

    public float delayBeforeFade;

    /// <summary>
    /// Distance from the default as a percentage of the full range; maxValue must differ from
    /// defaultValue.
    /// </summary>
    [HideInInspector] public float inPercent;

    private float startValue_;
    private float currentValue_;

    private bool isUpdateComplete;

    private float touchTime_;

    public void Init()
    {
        currentValue_= defaultValue;
        startValue_ = defaultValue;
        isUpdateComplete = true;
    }

    /// <summary>
    /// Reading this updates the value as a side effect.
    /// </summary>
    public float Current
    {
        get
        {
            Update();
            return currentValue_;
        }
    }

    private void Update()
    {
        UpdatePercent();

        float currentTime = Time.time;
        if (currentTime - touchTime_ < delayBeforeFade )
        {
            isUpdateComplete = true;
            return;
        }

        if (maxValue > defaultValue)
        {
            float movementDelta = (maxValue - defaultValue) / timeToReturnInDefault;
            // Return speed is the full range over timeToReturnInDefault, so a partial value takes
            // proportionally less time: default 0, max 10, time 2 give 5 per second, and from 6
            // the return takes 1.2 seconds.
            float maxTime = (startValue_ - defaultValue) / movementDelta;

            float currentDeltaTime = Time.time - touchTime_ - delayBeforeFade;
            if (currentDeltaTime >= maxTime)
            {
                currentValue_ = defaultValue;
                isUpdateComplete = true;
                return;
            }
            // Continuing that example, 0.6 seconds into the return gives 6 + (0 − 6) × 0.5 = 3,
            // shown as 30%.
            currentValue_ = startValue_ + (defaultValue - startValue_)*(currentDeltaTime / maxTime);
        }
        else
        {
            float movementDelta = (defaultValue - maxValue) / timeToReturnInDefault;
            float maxTime = (defaultValue - startValue_) / movementDelta;

            float currentDeltaTime = Time.time - touchTime_ - delayBeforeFade;
            if (currentDeltaTime >= maxTime)
            {
                currentValue_ = defaultValue;
                isUpdateComplete = true;
                return;
            }
            currentValue_ = startValue_ + (defaultValue - startValue_) * (currentDeltaTime / maxTime);
        }

        isUpdateComplete = false;      

    }

    public bool IsUpdateComplete()
    {
        return isUpdateComplete;
    }

    public void Touch()
    {
        if (maxValue > defaultValue)
        {
            float v = currentValue_ + touchValue * Time.deltaTime;
            if (v > maxValue)
            {
                currentValue_ = maxValue;
            }
            else
            {
                currentValue_ = v;
            }
        }
        else
        {
            float v = currentValue_ - touchValue * Time.deltaTime;
            if (maxValue > v)
            {
                currentValue_ = maxValue;
            }
            else
            {
                currentValue_ = v;
            }
        } 

        startValue_ = currentValue_;
        touchTime_ = Time.time;
        UpdatePercent();
    }

    private void UpdatePercent()
    {
        inPercent = Mathf.Abs(defaultValue - currentValue_) / Mathf.Abs(maxValue - defaultValue);
        inPercent *= 100;
    }
}
