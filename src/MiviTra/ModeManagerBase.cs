/*
 * Holds the round machinery shared by mode managers: scene references and timer fields that the
 * subclass fills, plus per-frame checks that the subclass calls during play. PlayTimer counts
 * Seconds down and triggers ViewGuide and TimeOut. CheckBlockAll triggers RecoverCheck when the
 * block holder has no blocks left, and CheckBall triggers RingOut when the player ball leaves the
 * field. These hooks are virtual with empty or minimal bodies here, so the subclass decides what
 * each event does. Combo is shared and drives the combo effect and sounds.
 */
using System;
using System.Linq;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MiviTra
{
    public abstract class ModeManagerBase
    {
        protected float Minutes;
        /// <summary>
        /// Remaining time in seconds, counted down by PlayTimer; 20 is only the starting value
        /// before a subclass sets it.
        /// </summary>
        protected float Seconds =20;
        protected float Miliseconds;
        /// <summary>
        /// Countdown threshold in whole seconds: when the rounded-up time equals it, PlayTimer
        /// fires ViewGuide once.
        /// </summary>
        protected float GuideTime;
        /// <summary>
        /// Set once the guide has fired, so ViewGuide runs at most once until a subclass clears
        /// this flag.
        /// </summary>
        protected bool IsSiren = false;
        

        protected Text Timer;

        protected Text CountDown;

        
        protected Animator UiGame;
        protected StageManager StageManager;
        
        protected Animator KakoisanAnim;
        protected GameObject KakoBasePostion;
        protected Animator KakoisanOpeningAnim;
        protected GameObject DamegeEffectPrefab;
        protected GameObject RingOutEffectPrefab;
        
        protected Walls2D Walls2D;


        protected GameObject ComboAnimator;
        
        
        protected KakoisanHP KakoisanHp;
        
        protected SceneChanger SceneChanger;

        protected GameObject GameOverPanel;
        
        protected GameObject AoriPanel;
        
        protected GameObject ReadyToStartPanel;
        
        protected GameObject BlockHolder;

        protected void CheckBlockAll()
        {
            // Children() looks only at direct children, and an empty holder also counts as
            // cleared.
            if(!BlockHolder.Children().Any(x=>x.tag =="Block01" || x.tag == "Bomb" ))
            {
                RecoverCheck();
            }       
        }

        protected virtual void RecoverCheck()
        {
            
        }


        protected void CheckBall()
        {
            var playerBall = GameObject.FindWithTag("Player");

            if (playerBall == null)
            {
                return;
            }

            // The field is the square from -40 to 40 on x and y. z is ignored, and exactly 40
            // still counts as inside.
            if (playerBall.transform.position.x > 40 || playerBall.transform.position.x < -40 ||
                playerBall.transform.position.y > 40 || playerBall.transform.position.y < -40)
            {
                var ballSpriteRenderer = playerBall.GetComponent<SpriteRenderer>();
                // Sprite and trail are hidden before RingOut so the lost ball is not seen while it
                // waits to be reset.
                ballSpriteRenderer.enabled = false;
                var trailRenderer  = playerBall.GetComponent<TrailRenderer>();
                trailRenderer.enabled = false;
                RingOut(playerBall.transform.position);
            }

            
        }

        protected void SecondBallKillAll()
        {
            // FindGameObjectsWithTag returns only active objects, and each object it finds must
            // carry a SecondBall component.
            var secondBalls = GameObject.FindGameObjectsWithTag("SecondBall"); 
            foreach (var secondBall in secondBalls)
            {
                var second = secondBall.GetComponent<SecondBall>();
                second.KillMe();
            }
        }
        
        

        protected virtual void RingOut(Vector3 position)
        {
        
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE015");
        }

        protected void TimePenalty(int sec)
        {
            // When time left is at or below the penalty, it becomes 0, e.g. 3 seconds with a
            // 5-second penalty. The next PlayTimer call then reaches 0 and calls TimeOut.
            if (Seconds <= sec)
            {
                Seconds = 0;
            }
            else if (Seconds >= sec)
            {
                Seconds -= sec;
                // Only the subtracting path rechecks the guide time.
                CheckGuideTime();
            }

        }

        private void CheckGuideTime()
        {
            if (Seconds < GuideTime)
            {
                if (IsSiren)
                {
                    return;
                }
                else
                {
                    // If a penalty skipped past GuideTime before the siren fired, the threshold
                    // moves just below the current time so the guide still triggers. For example,
                    // GuideTime 30 and 32 seconds minus 5 gives 27, so GuideTime becomes 26.
                    GuideTime = Seconds - 1;
                }
            }
        }

        /// <summary>
        /// サイレン
        /// </summary>
        /// <param name="viewTime"></param>
        protected virtual void ViewGuide(int viewTime)
        {
            StageManager.BallViewGude();
        }

        protected void PlayTimer()
        {
            
            Seconds -= Time.deltaTime;
            // The shown value is rounded up, e.g. 9.2 seconds left displays 10.
            int second = (int)Math.Ceiling(Seconds);
            // With GuideTime 30 this matches for Seconds in (29, 30]. Once (int)Seconds falls
            // below 30 the countdown hides again, so the guide number shows for about one second.
            if (second == (int) GuideTime)
            {
                if (!IsSiren)
                {
                    IsSiren = true;
                    ViewGuide(second);
                }
                CountDown.enabled = true;
                CountDown.text = second.ToString();
               
            }
            else
            {
                if ((int)Seconds < (int)GuideTime)
                {
                    CountDown.enabled = false;
                }
            }
            
            // Below 10 seconds the countdown always shows, overriding the hide above.
            if (Seconds < 10)
            {
                CountDown.enabled = true;
                CountDown.text = second.ToString();
            }

            // The fields are zeroed before TimeOut is called; Timer.text below still shows the
            // value rounded before zeroing.
            if (Seconds <= 0)
            {
                Minutes = 0;
                Seconds = 0;
                Miliseconds = 0;
                CountDown.enabled = false;
                TimeOut();
            }
            
         
            
            Timer.text = second.ToString();
        }

        protected virtual void  TimeOut()
        {
        }
        
        protected virtual void  InvokeAtack(int combo,Vector3 postion)
        {
        }

        protected virtual void  Combo()
        {
            
            // The count is kept in ResultManager; the effect and sounds start once it passes 1.
            SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo++;

            if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo > 1)
            {
                var combEffector = ComboAnimator.GetComponent<ComboEffector>();
                combEffector.ComboEffect(SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo);
                // Counts 2 to 9 each have their own sound, and 10 and above share the last one.
                if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 2)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE020");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 3)
                {
                   
                  SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE021");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 4)
                {
                   
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE022");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 5)
                {
                   
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE023");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 6)
                {
                   
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE024");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 7)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE025");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 8)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE026");
                }
                else if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo == 9)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE027");
                }
                else
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayComboSE("SE028");
                }
            }

        }
    }
}
