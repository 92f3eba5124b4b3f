/*
 * Builds a dialog from the Prefabs/UI/Dialog resource and reports the user's choice through UniRx
 * subjects that are created on first request. DoModal instantiates the prefab under a parent,
 * fills caption and message, and chooses between the framed dialog panel and a sliding popup.
 * Start runs after that and activates the button row for the mode, wiring its buttons to OnOk,
 * OnCancel, OnYes or OnNo. The dialog does not close on a choice: callers call Dispose, which
 * slides a popup away before destroying it and destroys a framed dialog at once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;

namespace MiviTra
{
    public class Dialog : MonoBehaviour, IDisposable
    {
        private static UnityEngine.Object _dialogResource = null;

        [SerializeField]
        private GameObject PopupPanel;
        [SerializeField]
        private GameObject DialogPanel;
        [SerializeField]
        private GameObject HeaderPanel;
        [SerializeField]
        private GameObject BodyPanel;
        [SerializeField]
        private GameObject FooterPanel;
        [SerializeField]
        private UnityEngine.UI.Text Caption;
        [SerializeField]
        private UnityEngine.UI.Text Message;
        [SerializeField]
        private UnityEngine.UI.Text PopupMessage;
        [SerializeField]
        private GameObject OkOnlyPanel;
        [SerializeField]
        private GameObject OkCancelPanel;
        [SerializeField]
        private GameObject YesNoPanel;

        /// <summary>
        /// Popup shows the sliding panel instead of the framed dialog and treats any click or new
        /// touch as OK; Start sends it to the default case, so the OK-only row is wired as well.
        /// </summary>
        public enum Mode
        {
            OkOnly,
            OkCancel,
            YesNo,
            Popup
        }

        [NonSerialized]
        private Mode mode;
        /// <summary>
        /// Anchored Y of the popup panel before it slides in; Dispose slides it back to this value.
        /// </summary>
        [NonSerialized]
        private float popupStartY;

        private static UnityEngine.Object dialogResource
        {
            get
            {
                // Loads only while the cache is null; if the load itself returns null, the next
                // access tries again.
                return _dialogResource ?? (_dialogResource = Resources.Load("Prefabs/UI/Dialog"));
            }
        }
        /// <summary>
        /// Runs to completion before Unity calls Start on the new dialog. Callers subscribe to the
        /// returned dialog's observables; a choice made before anyone subscribes is dropped.
        /// </summary>
        public static Dialog DoModal(string title, string message, Dialog.Mode mode = Mode.OkOnly, GameObject parent = null)
        {
            GameObject clone = UnityEngine.Object.Instantiate(dialogResource) as GameObject;

            parent = parent ?? GameObject.FindGameObjectWithTag("CanvasRoot");
            // With no parent given, the object tagged CanvasRoot is used; passing false keeps the
            // prefab's local layout rather than its world position.
            clone.transform.SetParent(parent.transform, false);

            Dialog dialog = clone.GetComponent<Dialog>();
            // A null or empty title hides both the caption's parent object and the header panel.
            if (string.IsNullOrEmpty(title))
            {
                dialog.Caption.transform.parent.gameObject.SetActive(false);
                dialog.HeaderPanel.SetActive(false);
            }
            else
            {
                dialog.Caption.text = title;
            }

            dialog.mode = mode;
            if (dialog.mode == Mode.Popup)
            {
                // Makes the dialog root's own Image fully transparent, so the popup has no tinted
                // backdrop.
                dialog.GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0);
                dialog.DialogPanel.SetActive(false);
                dialog.PopupPanel.SetActive(true);
                dialog.PopupMessage.text = message;
                dialog.popupStartY = dialog.PopupPanel.GetComponent<RectTransform>().anchoredPosition.y;
                // Slides to anchored Y -115 over 0.25 seconds.
                dialog.PopupPanel.GetComponent<RectTransform>().DOAnchorPosY(-115f, 0.25f);

                // On every Update, a left mouse press or a newly begun touch anywhere counts as
                // OK; AddTo ends the subscription when the dialog is destroyed.
                dialog.UpdateAsObservable().Where(_ => Input.GetMouseButtonDown(0) || Input.touches.Any(x => x.phase == TouchPhase.Began)).Subscribe(_ => dialog.OnOk(Unit.Default)).AddTo(dialog);
            }
            else
            {
                dialog.DialogPanel.SetActive(true);
                dialog.PopupPanel.SetActive(false);
                dialog.Message.text = message;
            }

            return dialog;
        }

        public void Dispose()
        {
            if (this.mode == Mode.Popup)
            {
                // Images and texts fade out over 0.25 s while the slide back takes 0.5 s, so the
                // panel is already invisible for the second half of the move.
                this.PopupPanel.transform.GetComponentsInChildren<UnityEngine.UI.Image>().ForEach(x =>
                {
                    x.DOFade(0f, 0.25f);
                });

                this.PopupPanel.transform.GetComponentsInChildren<UnityEngine.UI.Text>().ForEach(x =>
                {
                    x.DOFade(0f, 0.25f);
                });

                // Slides back to where the popup slid in from.
                this.PopupPanel.GetComponent<RectTransform>().DOAnchorPosY(this.popupStartY, 0.5f).OnComplete(() =>
                {
                    // Destruction waits until the slide back has completed.
                    this.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(this.gameObject);
                });
            }
            else
            {
                this.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }

        private void Start()
        {
            // mode is already set here, because Start only runs after DoModal has returned.
            switch (this.mode)
            {
                case Mode.OkCancel:
                    this.OkCancelPanel.SetActive(true);
                    // Buttons are found by child name, so each row needs children with exactly
                    // these names; AddTo drops the click subscriptions when the dialog is
                    // destroyed.
                    this.OkCancelPanel.transform.FindChild("OK").GetComponent<UnityEngine.UI.Button>().OnClickAsObservable().Subscribe(OnOk).AddTo(this);
                    this.OkCancelPanel.transform.FindChild("Cancel").GetComponent<UnityEngine.UI.Button>().OnClickAsObservable().Subscribe(OnCancel).AddTo(this);
                    break;
                case Mode.YesNo:
                    this.YesNoPanel.SetActive(true);
                    this.YesNoPanel.transform.FindChild("Yes").GetComponent<UnityEngine.UI.Button>().OnClickAsObservable().Subscribe(OnYes).AddTo(this);
                    this.YesNoPanel.transform.FindChild("No").GetComponent<UnityEngine.UI.Button>().OnClickAsObservable().Subscribe(OnNo).AddTo(this);
                    break;
                case Mode.OkOnly:
                default:
                    this.OkOnlyPanel.SetActive(true);
                    this.OkOnlyPanel.transform.FindChild("OK").GetComponent<UnityEngine.UI.Button>().OnClickAsObservable().Subscribe(OnOk).AddTo(this);
                    break;
            }
        }

        /// <summary>
        /// Created only by OnOkAsObservable; while it is null, OnOk does nothing, not even the
        /// sound.
        /// </summary>
        private UniRx.Subject<Unit> onOk;
        public void OnOk(Unit ok)
        {
            if (this.onOk != null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE002");
                this.onOk.OnNext(ok);
            }
        }
        public UniRx.IObservable<Unit> OnOkAsObservable()
        {
            // Every call returns the same subject, so several subscribers share one stream.
            return this.onOk = this.onOk ?? new Subject<Unit>();
        }

        /// <summary>
        /// Cancel, Yes and No follow the same pattern; Cancel and No play SE003, while OK and Yes
        /// play SE002.
        /// </summary>
        private UniRx.Subject<Unit> onCancel;
        public void OnCancel(Unit cancel)
        {
            if (this.onCancel != null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE003");
                this.onCancel.OnNext(cancel);
            }
        }
        public UniRx.IObservable<Unit> OnCancelAsObservable()
        {
            return this.onCancel = this.onCancel ?? new Subject<Unit>();
        }

        private UniRx.Subject<Unit> onYes;
        public void OnYes(Unit yes)
        {
            if (this.onYes != null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE002");
                this.onYes.OnNext(yes);
            }
        }
        public UniRx.IObservable<Unit> OnYesAsObservable()
        {
            return this.onYes = this.onYes ?? new Subject<Unit>();
        }

        private UniRx.Subject<Unit> onNo;
        public void OnNo(Unit no)
        {
            if (this.onNo != null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE003");
                this.onNo.OnNext(no);
            }
        }
        public UniRx.IObservable<Unit> OnNoAsObservable()
        {
            return this.onNo = this.onNo ?? new Subject<Unit>();
        }
     
    }
}
