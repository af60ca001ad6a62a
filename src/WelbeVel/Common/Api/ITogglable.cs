/*
 * Something with an on/off state that can be set or flipped and that announces each change.
 * UIComponent implements it.
 */
using System;

namespace WelbeVel.Common.Api
{
    public interface ITogglable
    {
        event Action<bool> OnStateChanged;

        bool State { get; }

        void SetState(bool state);

        void Toggle();
    }
}
