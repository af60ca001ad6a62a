/*
 * Root of the UI bases. It tracks an on/off state, mirrors it onto the component's enabled flag
 * and announces each change through OnStateChanged.
 */
using System;
using UnityEngine;
using WelbeVel.Common.Api;

namespace WelbeVel.UI.Api
{
    /// <summary>
    /// The parent class for all UI components.
    /// </summary>
    public abstract class UIComponent : MonoBehaviour, ITogglable
    {
        public event Action<bool> OnStateChanged;

        protected bool _state;

        public bool State
        {
            get { return _state; }
        }

        public virtual void SetState(bool state)
        {
            _state = state;
            // Setting enabled makes Unity call OnEnable or OnDisable, which is how subclasses
            // attach or drop their listeners.
            enabled = _state;

            if(OnStateChanged != null)
                OnStateChanged(_state);
        }

        public virtual void Toggle()
        {
            // _state starts false and only SetState changes it, so the first Toggle on a fresh
            // component enables it even if it is already enabled.
            SetState(!_state);
        }
    }
}
