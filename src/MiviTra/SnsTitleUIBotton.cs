/*
 * Parameterless public handlers for buttons. They show achievements, open share pages on two
 * social services with a fixed invitation text, play the button sound, or open the terms page.
 */
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// SNSボタンの動作
    /// </summary>
    public class SnsTitleUIBotton : MonoBehaviour
    {

        /// <summary>
        /// Achievement表示Button
        /// </summary>
        public void AchievementBotton()
        {
            AchievementManager.Instance.ShowAchievementsUI();
        }
        /// <summary>
        /// LINE Button
        /// </summary>
        public void LineBotton()
        {
            string text = "エドマキ国で流行の超爽快バトル「かこだま」を遊んでみよう！\n[Android]https://store.example/android\n[iOS]https://store.example/ios\n";
            // The message contains line breaks and Japanese text, so it is URL-escaped before
            // being appended as the query value.
            Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(text));
        }
        /// <summary>
        /// Tweet Twitter
        /// </summary>
        public void TwitterBotton()
        {
            var shareMessage = "エドマキ国で流行の超爽快バトル「かこだま」を遊んでみよう！\n[Android]https://store.example/android\n[iOS]https://store.example/ios\n#かこだま #kakodama";

            // Escaping turns each # into %23, so the hashtags stay inside the text value instead
            // of starting a URL fragment.
            Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(shareMessage));
        }
        /// <summary>
        /// ボタン効果音
        /// </summary>
        public void OnEnterButtonSound()
        {
            SoundManager.Instance.PlaySE("SE002");
        }
        /// <summary>
        ///利用規約ページへ遷移
        /// </summary>
        public void GotoNoticeURL()
        {
            Application.OpenURL("http://terms.example/terms_mobile/");
        }
    }
}
