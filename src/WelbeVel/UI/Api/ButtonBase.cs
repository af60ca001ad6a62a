/*
 * Abstract button base that caches the required Button. While enabled, it hooks the subclass's
 * OnClick and then the raising of OnClickedEvent to the button's click. Click runs the same
 * sequence from code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common.Api;

namespace WelbeVel.UI.Api
{
    /// <summary>
    /// Base class for handling universal logic and data related to buttons.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class ButtonBase : UIComponent, IButton
    {
        #region Delegates

        public event Action OnClickedEvent;
        #endregion

        #region Field Declarations
        protected Button _button;
        #endregion

        #region Properties

        public Button ButtonComponent
        {
            get { return _button; }
        }

        #endregion

        #region Class Methods

        public void Click()
        {
            OnClick();
            // Same order as the listeners added in OnEnable: the subclass action runs first, then
            // the event.
            Clicked();
        }

        protected abstract void OnClick();

        #endregion

        #region Unity Methods

        /// <summary>
        /// Subclasses overriding this must call base, or _button stays null when OnEnable adds
        /// listeners.
        /// </summary>
        protected virtual void Awake()
        {
            _button = GetComponent<Button>();
        }

        protected virtual void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
            _button.onClick.AddListener(Clicked);
        }

        protected virtual void OnDisable()
        {
            // Removing the listeners on disable keeps each re-enable from adding a second copy of
            // each one.
            _button.onClick.RemoveListener(OnClick);
            _button.onClick.RemoveListener(Clicked);
        }

        #endregion

        #region Helper Methods

        private void Clicked()
        {
            if(OnClickedEvent != null)
                OnClickedEvent();
        }

        #endregion
    }
}
