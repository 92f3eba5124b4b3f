/*
 * Writes one of two fixed Japanese lines into the serialized Text: a thank-you for a purchase for
 * Thinks and a not-enough-ryo line for NoMoney. Any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MiviTra
{
    /// <summary>
    /// The shop keeper. Talk shows one line in its speech text.
    /// </summary>
    public class TenchoBot : MonoBehaviour
    {
        public enum Serif
        {
            Thinks,
            NoMoney
        }

        [SerializeField]
        private Text serifText;

        public void Talk(Serif serif)
        {
            switch (serif)
            {
                case Serif.Thinks:
                    serifText.text = "まいどあり！";
                    break;
                case Serif.NoMoney:
                    serifText.text = "両が足りねぇな";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
