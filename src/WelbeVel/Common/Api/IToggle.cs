/*
 * A UI toggle that announces each change of its value. ToggleBase implements it.
 */
using System;
using UnityEngine.UI;

namespace WelbeVel.Common.Api
{
    public interface IToggle
    {
        event Action<bool> OnValueChangedEvent;

        Toggle ToggleComponent { get; }
    }
}
