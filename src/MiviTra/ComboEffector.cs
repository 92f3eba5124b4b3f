using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Shows the combo text under the object tagged ComboAnim. The text reads the combo count
    /// itself and removes itself when its animation ends.
    /// </summary>
    public class ComboEffector : MonoBehaviour
    {
        private GameObject _comboTextPrefab;

        public void Awake()
        {
            _comboTextPrefab = (GameObject)Resources.Load("Prefabs/UI/ComboTextNew");
        }

        public void ComboEffect(int combo)
        {
            var comboText = Instantiate(_comboTextPrefab);
            comboText.transform.SetParent(transform, false);
        }
    }
}
