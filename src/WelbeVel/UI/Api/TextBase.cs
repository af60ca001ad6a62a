/*
 * Concrete text base that caches the required Text component on Awake. Callers can replace its
 * string through SetText or reach it through TextComponent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common.Api;

namespace WelbeVel.UI.Api
{
    /// <summary>
    /// Base class for handling universal logic between all text.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextBase : UIComponent, IText
    {
        #region Delegates
        public event Action<string> OnValueChangedEvent;
        #endregion

        #region Field Declarations
        protected Text _text;
        #endregion

        #region Properties

        public Text TextComponent
        {
            get { return _text; }
        }

        #endregion

        #region Unity Methods

        /// <summary>
        /// Overrides must call base.Awake(), because SetText uses _text without a null check.
        /// </summary>
        protected virtual void Awake()
        {
            _text = GetComponent<Text>();
        }

        #endregion

        #region Class Methods

        public virtual void SetText(string text)
        {
            _text.text = text;
        }

        #endregion
    }
}
