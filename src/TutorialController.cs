/*
 * Runs a three-stage tutorial whose steps, numbered 0 to 7, each show their own canvas, and hides
 * other objects while it runs. Each frame, Update polls the amplitude and phase percentages and
 * calls NextStep once a step's condition holds. NextStep hides the old canvas, lets OnStageChanged
 * raise the stage, and shows the next canvas. In the third stage, EnemyReachZeroline finishes step
 * 6 by counting enemies, and a timer ends step 7. PlayerPrefs keys remember whether the tutorial
 * is disabled and whether to resume at the third stage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{   
    public bool isActive = true;
    public GameController gameController;
    public Settings settings;
    public Canvas tutorialRoot;
    public Text instructions;
    public Text stage;
    public Canvas[] tutorialsSteps;
    public GameObject[] hideDuringTutorial;
    private int currentStep;
    private int currentStage = 1;
    private int maxStages = 3;
    /// <summary>
    /// Time.time when the current step began, read by the timed steps 2, 5 and 7.
    /// </summary>
    private float stepStartedAt;
    private float timeDelayCounter; // for press and release
    /// <summary>
    /// Template for the instructions text, taken from instructions.text in InitParams;
    /// UpdateStageUI fills in its {enemy} tag.
    /// </summary>
    private string stage3StartText;

    [Serializable]
    public struct Settings
    {
        public int enemyToAvoid;
        public float pressTimeDelay;
        public float releaseTimeDelay;
        public float stageSwitchTime;
    }


    public void NextStep()
    {
        // Analytics receive the step being left, before currentStep is increased.
        gameController.controllers.gameAnalyticsController.OnTutorialStep(currentStep, tutorialsSteps.Length);
        tutorialsSteps[currentStep].gameObject.SetActive(false);

        OnStageChanged(currentStep, currentStep + 1);

        currentStep++;
        stepStartedAt = Time.time;
        timeDelayCounter = 0f;
        if (currentStep >= tutorialsSteps.Length)
        {
        }
        else
        {
            tutorialsSteps[currentStep].gameObject.SetActive(true);
        }
    }


    void Start()
    {
        // The tutorial stays off once DontShowTutorial has stored 1 under tutorial.disable.
        this.isActive = PlayerPrefs.GetInt("tutorial.disable", 0) == 0;
        HideAll();
    }


    public void DontShowTutorial()
    {
        PlayerPrefs.SetInt("tutorial.disable", 1);
        PlayerPrefs.SetInt("tutorial.isContinue", 0);
    }

    public void ShowMeTutorial()
    {
        PlayerPrefs.SetInt("tutorial.disable", 0);
        PlayerPrefs.SetInt("tutorial.isContinue", 0);
    }

    public bool IsActive()
    {
        return isActive;
    }

    public bool IsIngame()
    {
        return currentStage > 2;
    }

    public void StartTutorial()
    {
        // A stored tutorial.isContinue of 1, set when the third stage begins, resumes there
        // instead of at the first step.
        if (PlayerPrefs.GetInt("tutorial.isContinue") == 1)
        {
            InitParams(false);
        }
        else
        {
            InitParams(true);
        }

        // Objects in hideDuringTutorial are shown only when the tutorial is inactive.
        ManipulateGameObjects(!isActive);
    }


    public void InitParams(bool startFromBeginning)
    {
        if (startFromBeginning)
        {
            currentStep = 0;
            currentStage = 1;
        }
        else
        {
            gameController.controllers.generatorController.StartGenerator();
            // Resuming skips to step 6 in stage 3 and starts the generator here, because
            // OnStageChanged only starts it when a step advances into step 6.
            currentStep = 6;
            currentStage = 3;
        }

        stage3StartText = instructions.text;
        stepStartedAt = Time.time;
        tutorialRoot.gameObject.SetActive(true);
        tutorialsSteps[currentStep].gameObject.SetActive(true);

        UpdateStageUI();
    }


    public void EnemyReachZeroline()
    {
        if (currentStage != 3)
            return;
        // Example: with enemyToAvoid at 3, the third enemy brings it to 0 and moves the tutorial
        // from step 6 to step 7. Later calls take it below 0 and do not advance again.
        settings.enemyToAvoid--;
        if (settings.enemyToAvoid == 0)
        {
            NextStep();
        }

        UpdateStageUI();
    }

    void Update()
    {
        if (!gameController.IsInGame())
            return;


        if (!isActive)
            return;

        // PRESS + BUTTON
        if (currentStep == 0)
        {
            float prec = gameController.controllers.controlController.amplitude.inPercent;
            // Example: with pressTimeDelay at 1 and 60 frames per second, just over a second of
            // frames at or above 90 percent is needed. A single frame below 90 resets the count.
            if (prec >= 90f)
            {
                timeDelayCounter += 1f * Time.deltaTime;
                if ( timeDelayCounter > settings.pressTimeDelay )
                {
                    NextStep();
                }
            }
            else
            {
                timeDelayCounter = 0f;
            }
        }


        // RELEASE + BUTTON
        else if (currentStep == 1)
        {
            float prec = gameController.controllers.controlController.amplitude.inPercent;
            if (prec < 10f)
            {
                timeDelayCounter += 1f * Time.deltaTime;
                if (timeDelayCounter > settings.releaseTimeDelay)
                {
                    NextStep();
                }
            }
            else
            {
                timeDelayCounter = 0f;
            }
        }


        // PASSING
        else if (currentStep == 2)
        {
            // Passing steps advance once stageSwitchTime seconds have gone by since the step
            // began, whatever the input.
            if (Time.time-stepStartedAt > settings.stageSwitchTime)
            {
                NextStep();
            }
        }




        // PRESS + PHASE
        else if (currentStep == 3)
        {
            float prec = gameController.controllers.controlController.phase.inPercent;
            if (prec > 90f)
            {
                timeDelayCounter += 1f * Time.deltaTime;
                if (timeDelayCounter > settings.pressTimeDelay)
                {
                    NextStep();
                }
            }
            else
            {
                timeDelayCounter = 0f;
            }
        }


        // RELEASE + PHASE
        else if (currentStep == 4)
        {
            float prec = gameController.controllers.controlController.phase.inPercent;
            if (prec < 10f)
            {
                timeDelayCounter += 1f * Time.deltaTime;
                if (timeDelayCounter > settings.releaseTimeDelay)
                {
                    NextStep();
                }
            }
            else
            {
                timeDelayCounter = 0f;
            }
        }


        // PASSING
        else if (currentStep == 5)
        {
            if (Time.time - stepStartedAt > settings.stageSwitchTime)
            {
                NextStep();
            }
        }



        // FINAL STAGE
        else if (currentStep == 7)
        {
            // The tutorial closes itself here. It is switched off, stored as disabled with resume
            // cleared, and the hidden objects come back.
            if (Time.time - stepStartedAt > settings.stageSwitchTime)
            {
                HideAll();
                isActive = false;
                DontShowTutorial();
                ManipulateGameObjects(true);
            }
        }
    }


    void HideAll()
    {
        tutorialRoot.gameObject.SetActive(false);
        for (int i = 0; i < tutorialsSteps.Length; i++)
        {
            tutorialsSteps[i].gameObject.SetActive(false);
        }
    }


    void ManipulateGameObjects(bool isActive)
    {
        for (int i =0; i< hideDuringTutorial.Length; i++)
        {
            hideDuringTutorial[i].SetActive(isActive);
        }
    }


    void UpdateStageUI()
    {
        // Example: stage 2 shows as "2/3".
        stage.text = String.Format("{0}/{1}", currentStage, maxStages);

        string txt = stage3StartText;
        Common.ReplaceTag(ref txt, "{enemy}", settings.enemyToAvoid.ToString());
        instructions.text = txt;
    }


    void OnStageChanged(int cur, int next)
    {
        // Leaving step 2 or 5 ends a stage. So steps 0 to 2 are stage 1, steps 3 to 5 are stage 2,
        // and steps 6 and 7 are stage 3.
        if (cur == 2 || cur == 5)
        {
            currentStage++;
            UpdateStageUI();
        }

        // Entering step 6 starts enemy generation and stores the resume flag, so a later
        // StartTutorial continues at stage 3.
        if (next == 6)
        {
            gameController.controllers.generatorController.StartGenerator();
            PlayerPrefs.SetInt("tutorial.isContinue", 1);
        }
    }
}
