/*
 * Abstract toggle base that caches the required Toggle. While enabled, each change of isOn goes
 * first to the subclass's OnValueChanged and then to OnValueChangedEvent subscribers. Enabling and
 * disabling, including through UIComponent.SetState, is what attaches and detaches these
 * listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common.Api;

namespace WelbeVel.UI.Api
{
    /// <summary>
    /// Base class for handling universal logic between all toggles.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public abstract class ToggleBase : UIComponent, IToggle
    {
        #region Delegates
        public event Action<bool> OnValueChangedEvent;
        #endregion

        #region Field Declarations
        protected Toggle _toggle;
        #endregion

        #region Properties

        public Toggle ToggleComponent
        {
            get { return _toggle; }
        }

        #endregion

        #region Unity Methods

        protected virtual void Awake()
        {
            _toggle = GetComponent<Toggle>();
        }

        protected virtual void OnEnable()
        {
            // Registration order sets call order, so the subclass reacts before outside
            // subscribers are told.
            _toggle.onValueChanged.AddListener(OnValueChanged);
            _toggle.onValueChanged.AddListener(ValueChanged);
        }

        protected virtual void OnDisable()
        {
            // Changes to isOn while the component is disabled reach neither the subclass nor the
            // event.
            _toggle.onValueChanged.RemoveListener(OnValueChanged);
            _toggle.onValueChanged.RemoveListener(ValueChanged);
        }

        #endregion

        #region Helper methods

        private void ValueChanged(bool isOn)
        {
            if(OnValueChangedEvent != null)
                OnValueChangedEvent(isOn);
        }

        /// <summary>
        /// Receives the new isOn value on every change while the component is enabled.
        /// </summary>
        protected abstract void OnValueChanged(bool isOn);
        #endregion
    }
}
