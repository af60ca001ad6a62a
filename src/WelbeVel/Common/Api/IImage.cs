/*
 * A UI image whose sprite can be swapped. ImageBase implements it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Common.Api
{
    public interface IImage
    {
        event Action<string> OnValueChangedEvent;

        Image ImageComponent { get; }

        void SetSprite(Sprite sprite);
    }
}
