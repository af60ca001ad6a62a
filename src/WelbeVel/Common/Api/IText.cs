/*
 * A UI text whose string can be replaced. TextBase implements it.
 */
using System;
using UnityEngine.UI;

namespace WelbeVel.Common.Api
{
    public interface IText
    {
        event Action<string> OnValueChangedEvent;

        Text TextComponent { get; }

        void SetText(string text);
    }
}
