/*
 * Abstract image base that caches the required Image component in Awake. Subclasses and callers
 * can then reach it through ImageComponent or swap its sprite with SetSprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common.Api;

namespace WelbeVel.UI.Api
{
    /// <summary>
    /// Base class for handling universal logic between all images.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public abstract class ImageBase : UIComponent, IImage
    {
        #region Delegates
        public event Action<string> OnValueChangedEvent;
        #endregion

        #region Field Declarations
        protected Image _image;
        #endregion

        #region Properties

        public Image ImageComponent
        {
            get { return _image; }
        }

        #endregion

        #region Unity Methods

        /// <summary>
        /// Overrides must call base.Awake(), since SetSprite and ImageComponent rely on the _image
        /// stored here.
        /// </summary>
        protected virtual void Awake()
        {
            _image = GetComponent<Image>();
        }

        #endregion

        #region Class Methods

        public virtual void SetSprite(Sprite sprite)
        {
            _image.sprite = sprite;
        }

        #endregion
    }
}
