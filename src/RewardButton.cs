/*
 * Shows a cooldown for a rewarded button of type money or life, draining imgFill as time runs out
 * and letting it be watched again at zero. Start restores the remaining time from GameProfile,
 * Reset starts a full cooldown, and Update counts down each frame and writes the remaining time
 * back to GameProfile about once a second. The life type only counts while lives are below
 * lifeMax. Nothing happens unless timer is set.
 */
using UnityEngine;
using UnityEngine.UI;


public class RewardButton : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every RewardButton; whichever instance sets it last decides its
    /// value.
    /// </summary>
    public static bool canWatch = false;

    public bool showMax;

    public bool timer;
    public Image imgMain;
    public Image imgFill;
    public Text text;
    public Button button; 

    /// <summary>
    /// True while the countdown in Update is running.
    /// </summary>
    bool timerCooldown = false;
    float timerCur = 0;
    float timerMax = 0;
    /// <summary>
    /// Accumulates frame time; when it reaches timerSaveMax (one second) the remaining cooldown is
    /// written to GameProfile and it restarts at 0.
    /// </summary>
    float timerSaveCur = 0;
	public enum TypeReward
	{
		money,
		life
	}
	public TypeReward currentTypeReward;

    float timerSaveMax = 1;

    private void Start()
    {
        if (timer)
        {
            switch (currentTypeReward)
            {
                case TypeReward.money:
                    timerMax = GameProfile.instance.rewardMoneyTimeCooldown;
                    timerCur = GameProfile.instance.rewardMoneyTimeCur;
                    if (timerCur > 0)
                    {
                        // A positive stored time means a cooldown was still running, so it resumes
                        // and the fill catches pointer raycasts, blocking clicks on what lies
                        // behind it.
                        timerCooldown = true;
                        canWatch = false;
                        imgFill.raycastTarget = true;
                    }
                    else
                    {
                        canWatch = true;
                        imgFill.raycastTarget = false;
                    }
                    break;
                case TypeReward.life:
					// The life cooldown only runs while lives are below the maximum; at full life
					// the bar shows full and the button is blocked.
					if (GameProfile.instance.life < GameProfile.instance.lifeMax)
					{
						timerMax = GameProfile.instance.rewardLifeTimeCooldown;
						timerCur = GameProfile.instance.rewardLifeTimeCur;
						if (timerCur > 0)
						{
							timerCooldown = true;
							canWatch = false;
							imgFill.raycastTarget = true;
						}
						else
						{
							canWatch = true;
							imgFill.raycastTarget = false;
						}
					}
					else
					{
						timerMax = GameProfile.instance.rewardLifeTimeCooldown;
						// Setting timerCur to timerMax makes Fill show a full bar (fillAmount 1).
						timerCur = timerMax;
						Fill();
						canWatch = false;
						imgFill.raycastTarget = true;
					}


                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// сбрасывает счетчик, нужно вызывать после показа рекламы
    /// </summary>
    public void Reset()
    {
        if (timer)
        {
            switch (currentTypeReward)
            {
                case TypeReward.money:
                    timerMax = GameProfile.instance.rewardMoneyTimeCooldown;
                    timerCur = timerMax;
                    timerCooldown = true;
                    break;
                case TypeReward.life:
                    timerMax = GameProfile.instance.rewardLifeTimeCooldown;
                    timerCur = timerMax;
                    Fill();
					// At full life the fill is reset, and the countdown starts in Update once a
					// life is lost.
					if (GameProfile.instance.life < GameProfile.instance.lifeMax)
					{
						timerCooldown = true;
					}

                    break;
                default:
                    break;
            }
            // Both types end blocked; Update clears the block once timerCur reaches 0.
            canWatch = false;
            imgFill.raycastTarget = true;
        }
    }
    private void Update()
    {
        if (timer)
        {
            // A life lost while the life cooldown waits at full lives starts it.
            if (!timerCooldown && currentTypeReward == TypeReward.life && GameProfile.instance.life < GameProfile.instance.lifeMax)
            {
                timerCooldown = true;
            }
            if (timerCooldown)
            {
                // Saving runs at most about once per timerSaveMax seconds rather than every frame.
                if (timerSaveCur < timerSaveMax)
                    timerSaveCur +=  Time.deltaTime;
                else
                {
                    timerSaveCur = 0;
                    switch (currentTypeReward)
                    {
                        case TypeReward.money:
                            GameProfile.instance.rewardMoneyTimeCur = timerCur;

                            break;
                        case TypeReward.life:
							// When lives are back at the maximum, the countdown stops and the
							// stored time is reset to a full cooldown, so the next lost life waits
							// the whole period.
							if (GameProfile.instance.life >= GameProfile.instance.lifeMax)
							{
								timerCur = timerMax;
								timerCooldown = false;
							}
                            GameProfile.instance.rewardLifeTimeCur = timerCur;

                            break;
                        default:
                            break;
                    }
                }
                if (timerCur > 0)
                {
                    // timerCur can drop slightly below 0 on the last frame; the else branch then
                    // sets it back to 0.
                    timerCur -=  Time.deltaTime;
                    Fill();
                }
                else
                {
                    timerCur = 0;
                    // timerCooldown stays true here, so this branch repeats each frame and the
                    // zero keeps being saved.
                    canWatch = true;
                    imgFill.raycastTarget = false;
                }
            }
        }
    }
    void Fill()
    {
        if (imgFill)
        {
            // Fill is remaining over total time, clamped to 0..1; for example, 45 of 60 seconds
            // gives 0.75.
            imgFill.fillAmount = Mathf.Clamp01(timerCur / timerMax);
        }
    }
}
