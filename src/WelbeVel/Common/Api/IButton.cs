/*
 * A clickable UI element: its Button, a click from code and the event raised on each click.
 * ButtonBase implements it.
 */
using System;
using UnityEngine.UI;

namespace WelbeVel.Common.Api
{
    public interface IButton
    {
        event Action OnClickedEvent;

        Button ButtonComponent { get; }

        void Click();
    }
}
